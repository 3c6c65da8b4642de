/*
 * Stores player progress in two places. Settings and records go in PlayerPrefs, while owned and
 * equipped rocket items, tech levels, coins and diamonds go in a SQLite file. Awake publishes the
 * instance and runs InitDB, so on iOS and Android game.db is copied into place before any query
 * runs. Every query uses the one cached connection from _connectDB and runs through _executeSql,
 * and callers close each reader. Start pushes the saved audio switches to SimpleAudioManager, and
 * OnDestroy closes the connection.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.IO;
using System.Data;

public class GameDataManager : MonoBehaviour {
	
	public enum ControlType{
		Rotate,
		Gravity
	}
	
	private static GameDataManager _shareManager = null;
	public static GameDataManager ShareManager{
		get{return _shareManager;}
	}
	
 	/// <summary>
 	/// This single connection is shared by every query and is rebuilt by _connectDB only when it is
 	/// missing or not open.
 	/// </summary>
 	private SqliteConnection _dbConnection = null;

	
	void Awake()
	{
		Application.targetFrameRate = 60;//For move Screen  FPS
		_shareManager = this;
		
		InitDB();
	}
	
	
	void Start()
	{
		this.setMusicState(isMusicOpen());
		this.setSoundState(isSoundOpen());
	}
	
	void OnDestroy()
	{
		_shareManager = null;
		if(_dbConnection != null && _dbConnection.State == ConnectionState.Open)
		{
			_dbConnection.Close();
		}
	}
	
	public bool hasShowUIHelp(){
		// The key defaults to 0, meaning not shown; SetHasShowUIHelp sets it to 1 and nothing here
		// clears it.
		int value = PlayerPrefs.GetInt("ShowUIHelp",0);
		return value == 0 ? false : true;
	}
	
	public int getMaxHeight(){
		return PlayerPrefs.GetInt("MaxHeight",0);
	}
	
	public void resetMaxHeight()
	{
		PlayerPrefs.SetInt("MaxHeight",0);
	}
	
	public void setMaxHeight(int height)
	{
		int maxHeight = getMaxHeight();
		Debug.Log("Max height "+height);
		// Only a strictly higher value is stored: with 120 saved, 120 or 90 leaves it unchanged,
		// while 150 replaces it.
		if(height > maxHeight)
		{
			PlayerPrefs.SetInt("MaxHeight",height);
		}
	}
	
	public void SetHasShowUIHelp(){
		PlayerPrefs.SetInt("ShowUIHelp",1);
	}
	
	public ControlType getControlType()
	{
		// A stored 0 means Rotate and any other value means Gravity, so an unset key gives Rotate.
		int type = PlayerPrefs.GetInt("ControlType",0);
		return type == 0 ? ControlType.Rotate : ControlType.Gravity;
	}
	
	public void SetControlType(ControlType t)
	{
		int type = t == ControlType.Rotate ? 0 : 1;
		PlayerPrefs.SetInt("ControlType",type);
	}

	public bool isMusicOpen()
	{
		// Defaults to 1, so music is on until switched off; any stored value other than 1 reads as
		// off.
		int value = PlayerPrefs.GetInt("Music",1);
		return value == 1 ? true : false;
	}
	
	public bool isSoundOpen()
	{
		int value = PlayerPrefs.GetInt("Sound",1);
		return value == 1 ? true : false;
	}
	
	/// <summary>
	/// The choice is saved first, then the volume is set to 0 or 1 only when a SimpleAudioManager
	/// exists.
	/// </summary>
	public void setMusicState(bool isOpen)
	{
		if(isOpen)
		{
			PlayerPrefs.SetInt("Music",1);
			if(SimpleAudioManager.ShareManager != null)
			{
				SimpleAudioManager.ShareManager.SetVolumeMusic(1f);
			}
		}else{
			PlayerPrefs.SetInt("Music",0);
			if(SimpleAudioManager.ShareManager != null)
			{
				SimpleAudioManager.ShareManager.SetVolumeMusic(0f);
			}
		}
	}
	
	public void setSoundState(bool isOpen)
	{
		if(isOpen)
		{
			PlayerPrefs.SetInt("Sound",1);
			if(SimpleAudioManager.ShareManager != null)
			{
				SimpleAudioManager.ShareManager.SetVolumeSound(1f);
			}
		}else{
			PlayerPrefs.SetInt("Sound",0);
			if(SimpleAudioManager.ShareManager != null)
			{
				SimpleAudioManager.ShareManager.SetVolumeSound(0f);
			}
		}
	}
	
	/// <summary>
	/// Runs only on iOS and Android, and copies game.db from streaming assets into
	/// persistentDataPath only when no copy exists yet, so later runs keep their saved data.
	/// </summary>
	public static void InitDB()
	{
		//--------ios-----------
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			string destSqliteDB_path = Application.persistentDataPath+"/game.db";//Target sqlite database path
			if(!File.Exists(destSqliteDB_path))
			{
				string srcSqliteDB_path = "file://" + Application.streamingAssetsPath  +"/game.db";

				// The loop below busy-waits until the read finishes, holding the calling frame,
				// before the bytes are written out.
				WWW loadDB = new WWW(srcSqliteDB_path);
				while(!loadDB.isDone);
				File.WriteAllBytes(destSqliteDB_path,loadDB.bytes);
			}
			
		}
		//--------android-----------
		else if(Application.platform == RuntimePlatform.Android)
		{
			string destSqliteDB_path = Application.persistentDataPath+"/game.db";//Target sqlite database path
			if(!File.Exists(destSqliteDB_path))
			{
				print("File is not exitst");
				string srcSqliteDB_path = Application.streamingAssetsPath  +"/game.db";
				print(srcSqliteDB_path);
				// Streaming assets lie inside the compressed package, which only WWW can read.
				WWW loadDB = new WWW(srcSqliteDB_path);
				while(!loadDB.isDone);
				File.WriteAllBytes(destSqliteDB_path,loadDB.bytes);
				if(!File.Exists(destSqliteDB_path))
				{
					print("Copy erro");
				}else{
					print("Copy success");
				}
			}
			
		}
	}
	
	private SqliteConnection _connectDB() 
	{
		if(_dbConnection != null && _dbConnection.State == ConnectionState.Open){
			return _dbConnection;
		}
		Debug.Log(">>>>>>>>>>>>>> Create a New Connect");
		string conn = "data source="+"game.db";  
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			conn = "URI=file:"+Application.persistentDataPath+"/game.db";//iPhone		
	    }else if(Application.platform == RuntimePlatform.Android){
			conn = "URI=file:"+Application.persistentDataPath+"/game.db";//Android = .apk size + file size
		}

		SqliteConnection dbConnection = new SqliteConnection(conn);  
		// The connection is cached before Open, so if Open throws, the field holds a connection
		// that is not open and the next call builds a fresh one.
		_dbConnection = dbConnection;
		dbConnection.Open(); //Open connection to the database  
		return dbConnection;
	}
	
	/// <summary>
	/// Every statement, including inserts, deletes and updates, runs through ExecuteReader, and the
	/// open reader is returned for the caller to Close.
	/// </summary>
	private SqliteDataReader _executeSql(string sql,SqliteConnection connection,params object[] args)
	{
		SqliteCommand dbCommand = connection.CreateCommand(); // create empty command  
	    dbCommand.CommandText = sql;// fill the command  
		for(int i=0;i<args.Length;i++)
		{
			// Arguments bind by position, args[0] to @p0 and args[1] to @p1, so placeholders in
			// the SQL must follow that numbering.
			dbCommand.Parameters.AddWithValue("@p"+i,args[i]);
		}
	    SqliteDataReader dataReader = dbCommand.ExecuteReader(); // execute command which returns a reader
		return dataReader;
	}

	
	public List<RocketItemInfo> getHasRocketItems()
	{
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from HasItems";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		
		List<RocketItemInfo> items = new List<RocketItemInfo>();
		while(reader.Read())
		{
			RocketItemInfo info = new RocketItemInfo();
			info.id = reader.GetInt16(reader.GetOrdinal("id"));
			info.itemType = RocketItem.getByName(reader.GetString(reader.GetOrdinal("type")));
			items.Add(info);
		}
		reader.Close();
		return items;
	}
	
	public List<RocketItemInfo> getUsingRocktItems()
	{
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from UsingItems";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		
		List<RocketItemInfo> items = new List<RocketItemInfo>();
		while(reader.Read())
		{
			RocketItemInfo info = new RocketItemInfo();
			info.id = reader.GetInt16(reader.GetOrdinal("id"));
			info.itemType = RocketItem.getByName(reader.GetString(reader.GetOrdinal("type")));
			items.Add(info);
		}
		reader.Close();
		return items;
	}
	
	public void AddRocketItem(RocketItemInfo itemInfo)
	{
		SqliteConnection connection = _connectDB();
		string sqliteStr = "insert into HasItems (id,type) values (@p0,@p1)";
		
		print(sqliteStr);
		
		
		// The type is stored as its ToString name, which the readers turn back into a type with
		// RocketItem.getByName.
		SqliteDataReader reader = _executeSql(sqliteStr,connection,itemInfo.id,itemInfo.itemType.ToString());
		reader.Close();
	}
	
	/// <summary>
	/// Makes itemInfo the only UsingItems entry of its type by deleting every row with the same
	/// itemType, then inserting it. For example, rows (2, A) and (5, B) plus item (4, A) become (5,
	/// B) and (4, A).
	/// </summary>
	public void UsingRocketItem(RocketItemInfo itemInfo)
	{
		//Remove All
		SqliteConnection connection = null;
		List<RocketItemInfo> itemInfos = getUsingRocktItems();
		for(int i=0;i<itemInfos.Count;i++)
		{
			if(itemInfos[i].itemType == itemInfo.itemType)
			{
				connection = _connectDB();
				string sqliteStr = "delete from UsingItems where id=@p0 and type=@p1"; 
				_executeSql(sqliteStr,connection,itemInfos[i].id,itemInfos[i].itemType.ToString()).Close();
			}
			
		}
		if(connection == null)
		{
			connection = _connectDB();
		}
		string sqliteStr1 = "insert into UsingItems (id,type) values (@p0,@p1)";
		
		SqliteDataReader reader = _executeSql(sqliteStr1,connection,itemInfo.id,itemInfo.itemType.ToString());
		reader.Close();
	}
	
	public List<TechItemInfo> getTechItemInfos()
	{
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from TechItems order by id";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		
		List<TechItemInfo> items = new List<TechItemInfo>();
		while(reader.Read())
		{
			TechItemInfo info = new TechItemInfo();
			info.id = reader.GetInt16(reader.GetOrdinal("id"));
			info.level = reader.GetInt16(reader.GetOrdinal("level"));
			info.perLevelUp = reader.GetFloat(reader.GetOrdinal("perLevelUp"));
			items.Add(info);
		}
		reader.Close();
		return items;
	}

	/// <summary>
	/// Reads the current level and writes back that level plus one. If itemId has no row, level
	/// stays 0 and the update matches nothing.
	/// </summary>
	public void levelUpTechItem(int itemId)
	{
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from TechItems where id=@p0";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection,itemId);
		
		int level = 0;
		while(reader.Read())
		{
			level = reader.GetInt16(reader.GetOrdinal("level"))+1;
		}
		reader.Close();
		
		sqliteStr = "update TechItems set level=@p0 where id=@p1";
		reader = _executeSql(sqliteStr,connection,level,itemId);
		reader.Close();
	}
	
	/// <summary>
	/// gameData is treated as one row: with several rows, the last one read wins, and with none, 0
	/// is returned.
	/// </summary>
	public int getCoin(){
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from gameData";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		
		int value = 0;
		while(reader.Read())
		{
			value = reader.GetInt32(reader.GetOrdinal("coin"));
			
		}
		reader.Close();
		return value;
	}
	
	public int getDiamond(){
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from gameData";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		
		int value = 0;
		while(reader.Read())
		{
			value = reader.GetInt32(reader.GetOrdinal("diamond"));			
		}
		reader.Close();
		return value;
	}
	
	/// <summary>
	/// Subtracts the amount from the stored coins and clamps at zero, so 50 coins paying 80 leaves
	/// 0, not -30. Only rowid 1 is written.
	/// </summary>
	public void payCoin(int value){
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from gameData";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		int coin = 0;
		while(reader.Read())
		{
			coin = reader.GetInt32(reader.GetOrdinal("coin"));
		}
		reader.Close();
		coin -= value;
		coin = coin < 0 ? 0 : coin;
		sqliteStr = "update gameData set coin=@p0 where rowid=1";
		reader = _executeSql(sqliteStr,connection,coin);
		reader.Close();
	}
	
	/// <summary>
	/// Uses the same read, clamp and write as payCoin, but on the diamond column.
	/// </summary>
	public void payDiamond(int value){
		SqliteConnection connection = _connectDB();
		string sqliteStr = "select* from gameData";
		
		SqliteDataReader reader = _executeSql(sqliteStr,connection);
		int coin = 0;
		while(reader.Read())
		{
			coin = reader.GetInt32(reader.GetOrdinal("diamond"));
		}
		reader.Close();
		coin -= value;
		coin = coin < 0 ? 0 : coin;
		sqliteStr = "update gameData set diamond=@p0 where rowid=1";
		reader = _executeSql(sqliteStr,connection,coin);
		reader.Close();
	}
	
	/// <summary>
	/// Returns the first tech item in id order whose level is below 10, or a new TechItemInfo with
	/// id -1 when none is.
	/// </summary>
	public TechItemInfo getCanUpdateTech(){
		List<TechItemInfo> list = getTechItemInfos();
		for(int i=0;i<list.Count;i++)
		{
			if(list[i].level < 10){
				return list[i];
			}
		}
		return new TechItemInfo(){id=-1};
	}
	
	public RocketItemInfo getCanUpdateRocketItem(){
		List<RocketItemInfo> hasItems = getHasRocketItems();
		RocketItemInfo result = new RocketItemInfo();//Not fount
		result.id = -1;
		// With 43 or more owned items, it returns id -1 without scanning.
		if(hasItems.Count >= 43){
			return result;
		}
		for(int j=0;j<hasItems.Count;j++)
		{
			// Because i starts at 7, any non-Robot item with id 7 or less matches at once, so the
			// result is the last such item in table order, or id -1 if there is none.
			for(int i=7;i>=0;i--){
				if(hasItems[j].itemType != RocketItemType.Robot){
					if(hasItems[j].id <= i)
					{
						result = hasItems[j];
						break;
					}
				}
			}
		}
		return result;
	}
}
