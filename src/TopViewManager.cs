/*
 * Top bar that shows the player's coins and diamonds, zero-padded to five digits. It reads both
 * values from the game data on Start and on each Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopViewManager : MonoBehaviour
{
	public Text coinValue;
	public Text diamondValue;

	private static TopViewManager _shareManager = null;
	public static TopViewManager ShareManager {
		get { return _shareManager;}
	}

	void Awake()
	{
		_shareManager = this;
	}
	
	void OnDestroy()
	{
		_shareManager = null;
	}

	void Start()
	{
		this.Refresh ();
	}

	public void Refresh()
	{
		int coin = GameDataManager.ShareManager.getCoin ();
		int diamond = GameDataManager.ShareManager.getDiamond ();

		coinValue.text = this._getString (coin, 5);
		diamondValue.text = this._getString (diamond, 5);
	}

	/// <summary>
	/// Left-pads with zeros up to length: 42 with length 5 gives 00042, while 123456 already has
	/// more digits and is shown unpadded.
	/// </summary>
	string _getString(int value, int length)
	{
		string str = string.Empty;

		for (int i = 0; i < length-value.ToString().Length; ++i) {
			str += "0";
		}

		str += value.ToString ();

		return str;
	}
}
