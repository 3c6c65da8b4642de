/*
 * Streams level content around the camera as a 3x3 grid of square zones. The camera manager calls
 * UpdatePosition every frame with a position. When the nearest zone changes, zones outside the new
 * 3x3 block are dropped from the list and destroyed one per frame, and missing zones are
 * instantiated and filled by a coroutine that spreads item creation over several frames. What each
 * zone receives depends on its height as a fraction of Rocket.FlyTop: for example, thunder clouds
 * and cloud layers go below half height, and space backdrops and stones go above it. Prizes are
 * drawn from probability bands, and spawned objects are usually registered with their zone through
 * AddHoldGameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreatorManager : MonoBehaviour {
	public GameObject creatorZonePrefab;
	public GameObject preloadPrefab;
	public GameObject[] airShipGroups;
	public GameObject[] prizePrefabs;

	public GameObject[] airShipsPrefabs;
	public GameObject thunderCloudPrefab;

	public GameObject acceleratorPrefab;

	public GameObject[] spacePrefabs;
	public GameObject[] stonesPrefabs;

	public GameObject holePrefab;

	public GameObject closeCloudsPrefab;
	public GameObject farCloudsPrefab;

	public GameObject testAdPrefab;

	public Transform middleView;
	public Transform closeView;
	public Transform farView;

	private int _getDiamondCount = 0;
	private int _getGivePrizeCount = 0;

	public TechItemInfo _willGetTechInfo;
	public RocketItemInfo _willGetRocketItemInfo;

	private int _hasCoin;

	private static CreatorManager _shareManager = null;
	public static CreatorManager ShareManager {
		get {
			return _shareManager;
		}
	}
	
	/// <summary>
	/// Zone side length, truncated to an int; row and column indices are multiplied by it to give
	/// world positions.
	/// </summary>
	private int _zoneSize = (int)CreateZone.width;
	/// <summary>
	/// Last centre row/col. Starting at int.MaxValue makes the first UpdatePosition call see a
	/// change and build the whole grid.
	/// </summary>
	private Vector2 _centerZoneRowCol = new Vector2(int.MaxValue, int.MaxValue);
	/// <summary>
	/// Live zones. A zone leaves this list before its GameObject is destroyed, so lookups ignore
	/// zones that are waiting to be destroyed.
	/// </summary>
	private List<CreateZone> _createZones = new List<CreateZone>();

	/// <summary>
	/// Resets the static prize creation counters so each scene load starts from zero; _createPrizes
	/// reads them to limit diamonds and give prizes.
	/// </summary>
	void Awake() {
		_shareManager = this;

		GivePrize.ShowCreateCount = 0;
		DiamondPrize.ShowCreateCount = 0;
	}

	// Use this for initialization
	void Start() {
		_hasCoin = GameDataManager.ShareManager.getCoin();
		Debug.Log (_hasCoin);

		// Start runs after every Awake in the scene, so the camera manager's ShareManager is
		// already set here. From now on the camera drives zone streaming.
		GameCameraManager.ShareManager.onPositionUpdate = UpdatePosition;

		_willGetTechInfo = GameDataManager.ShareManager.getCanUpdateTech (); 
		_willGetRocketItemInfo = GameDataManager.ShareManager.getCanUpdateRocketItem();
		Debug.Log (_willGetRocketItemInfo.itemType);
	}

	void OnDestroy() {
		_shareManager = null;
	}
	
	public void  UpdatePosition (Vector3 p) {
		// Rounds to the nearest zone centre, symmetrically around zero. With zone size 10: y=14
		// gives (14+5)/10=1.9, so row 1; y=16 gives 2.1, so row 2; y=-14 gives -1.9, so row -1,
		// because the int cast truncates toward zero.
		int flag = p.y > 0 ? 1 : -1;
		int row = (int)((p.y + flag * _zoneSize / 2f) / _zoneSize);
		flag = p.x > 0 ? 1 : - 1;
		int col = (int)((p.x + flag * _zoneSize / 2f) / _zoneSize);

		if (_centerZoneRowCol.x != row || _centerZoneRowCol.y != col) {
			// The 3x3 block of rows and columns centred on the camera's zone; any listed zone
			// outside it is unloaded.
			Vector2[] rowCols = new Vector2[]{
				new Vector2(row + 1, col - 1),
				new Vector2(row + 1, col),
				new Vector2(row + 1, col + 1),

				new Vector2(row, col - 1),
				new Vector2(row, col),
				new Vector2(row, col + 1),

				new Vector2(row - 1, col - 1),
				new Vector2(row - 1, col),
				new Vector2(row - 1, col + 1)
			};

			List<CreateZone> removeZones = new List<CreateZone>();
			for (int i = 0; i < _createZones.Count; i++) {
				CreateZone zone = _createZones[i];
				if (!_isInPoints (rowCols, zone.row, zone.col)) {
					removeZones.Add(zone);
				}
			}
			// Zones are unlisted at once but destroyed by a coroutine, one per frame, to spread
			// the cost.
			for (int i = 0; i < removeZones.Count; i++) {
				CreateZone zone = removeZones[i];
				_createZones.Remove(zone);
				zone.onDestroyZone = _onRemoveZone;
			}
			if (removeZones.Count > 0) {
				StartCoroutine(_removeZones(removeZones));
			}

			_centerZoneRowCol.x = row;
			_centerZoneRowCol.y = col;

			for (int i = 0; i < rowCols.Length; i++) {
				int r = (int)rowCols[i].x;
				int c = (int)rowCols[i].y;
				if (!_isInCreatorZones(r, c)) {
					// Zone (r, c) sits at x = c*size and y = r*size, so rows are vertical and
					// columns horizontal.
					Vector3 pos = new Vector3(c * _zoneSize, r * _zoneSize, 0);
					GameObject obj = Object.Instantiate(creatorZonePrefab, pos, Quaternion.identity) as GameObject;
					obj.transform.parent = transform;
					CreateZone z = obj.GetComponent<CreateZone>();
					z.row = r;
					z.col = c;
					_createZones.Add(z);
					_onNewZoneCreate(z);
				}
			}
		}
	}

	private void _onNewZoneCreate(CreateZone zone) {
		// Rows below 2 stay empty.
		if (zone.row < 2) {
			return;
		}
		StartCoroutine(_create(zone));
	}

	/// <summary>
	/// Yields between steps so one zone's content is built over several frames. The zone != null
	/// checks matter because the zone can be destroyed between frames; Unity's overloaded null test
	/// then reports it as null.
	/// </summary>
	IEnumerator _create(CreateZone zone) {
		bool hasCreated = false;
		// From row 5 upward, every fifth row below half of FlyTop gets one of the first four
		// airShipGroups. Such a zone skips the accelerator, airships, hole, thunder clouds and
		// prizes.
		if (zone.row >= 3 && zone.row % 5 == 0) {
			if (zone.transform.position.y < 0.5f * Rocket.FlyTop) {
				hasCreated = true;
				int index = UnityEngine.Random.Range(0, 4);
				GameObject ships = Object.Instantiate(airShipGroups[index]);
				ships.transform.position = zone.transform.position;
				ships.transform.parent = middleView;
				zone.AddHoldGameObject(ships);

			}
		}
		yield return null;
		if (!hasCreated) {
			_createAccelerator (zone);
			yield return null;
			_createAirShip (zone);
			yield return null;
			// Holes only appear between 50% and 90% of FlyTop.
			if (zone != null) {
				if (zone.transform.position.y > 0.5f * Rocket.FlyTop) {

					if (zone.transform.position.y < 0.9f * Rocket.FlyTop) {
						_createHole (zone);
					}
				}
			}
			yield return null;
			if (zone != null) {
				if (zone.transform.position.y < 0.5f * Rocket.FlyTop) {
					_createThunderCloud (zone);
				}
			}
			_createPrizes (zone);
		}
		yield return null;

		// Backdrops, stones and clouds are added whether or not an airship group was placed.
		_createSpace (zone);
		yield return null;
		_createStones (zone);
		yield return null;
		if (zone != null) {
			if (zone.transform.position.y < 0.5f * Rocket.FlyTop) {
				GameObject closeClouds = Object.Instantiate(closeCloudsPrefab);
				closeClouds.transform.position = zone.transform.position;
				closeClouds.transform.parent = closeView;
				zone.AddHoldGameObject(closeClouds);
				
			}
		}
		yield return null;
		yield return null;
		if (zone != null) {
			if (zone.transform.position.y < 0.5f * Rocket.FlyTop) {
				GameObject farClouds = Object.Instantiate(farCloudsPrefab);
				farClouds.transform.position = zone.transform.position;
				farClouds.transform.parent = farView;
				zone.AddHoldGameObject(farClouds);
				
			}
		}
		yield return new WaitForSeconds(0.01f);
	}

	private void _onRemoveZone(CreateZone zone) {
	}

	/// <summary>
	/// Each destroy comes after a yield, so the first zone is destroyed on the frame after removal
	/// starts.
	/// </summary>
	IEnumerator _removeZones(List<CreateZone> zones) {
		int i = 0;
		while (i < zones.Count) {
			yield return null;
			Object.Destroy(zones[i].gameObject);
			i ++;
		}
	}

	/// <summary>
	/// Zones below half of FlyTop get nothing. Zones between 50% and 70% get spacePrefabs[0], and
	/// zones above 70% get spacePrefabs[1], parented to farView.
	/// </summary>
	private void _createSpace(CreateZone zone) {
		if (zone == null) {
			return;
		}
		if (zone.transform.position.y > Rocket.FlyTop * 0.5f) {
			if (zone.transform.position.y < Rocket.FlyTop * 0.7f) {
				GameObject obj1 = Object.Instantiate(spacePrefabs[0]);
				obj1.transform.position = zone.transform.position;
				obj1.transform.parent = farView;
				zone.AddHoldGameObject(obj1);

				return;
			}
		}

		if (zone.transform.position.y > Rocket.FlyTop * 0.7f) {
			GameObject obj2 = Object.Instantiate(spacePrefabs[1]);
			obj2.transform.position = zone.transform.position;
			obj2.transform.parent = farView;
			zone.AddHoldGameObject(obj2);
		}


	}

	/// <summary>
	/// Uses the same height bands as _createSpace, but with stonesPrefabs and middleView.
	/// </summary>
	private void _createStones(CreateZone zone) {
		if (zone == null) {
			return;
		}
		if (zone.transform.position.y > Rocket.FlyTop * 0.5f) {
			if (zone.transform.position.y < Rocket.FlyTop * 0.7f) {
				GameObject obj1 = Object.Instantiate(stonesPrefabs[0]);
				obj1.transform.position = zone.transform.position;
				obj1.transform.parent = middleView;
				zone.AddHoldGameObject(obj1);
			    
				return;
			}
		}
		
		if (zone.transform.position.y > Rocket.FlyTop * 0.7f) {
			GameObject obj2 = Object.Instantiate(stonesPrefabs[1]);
			obj2.transform.position = zone.transform.position;
			obj2.transform.parent = middleView;
			zone.AddHoldGameObject(obj2);
		}

	}

	private bool _isInPoints(Vector2[] points, int row, int col) {
		for (int i = 0; i < points.Length; i++) {
			if (points[i].x == row && points[i].y == col) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// After each centre change the list holds only zones of the current 3x3 block, so at most nine
	/// entries are scanned.
	/// </summary>
	private bool _isInCreatorZones(int row, int col) {
		for (int i = 0; i < _createZones.Count; i++) {
			CreateZone z = _createZones[i];
			if (z.row == row && z.col == col) {
				return true;
			}
		}
		return false;
	}

	private void _createAirShip(CreateZone zone) {
		if (zone == null) {
			return;
		}
		//num of airShips
		int num = 13 - 10 * (int)(zone.transform.position.y / Rocket.FlyTop);

		float width = zone.itemWidth();
		GameObject[] prefabs = null;
		// The lowest band draws from three airship kinds; higher bands draw from four.
		if (zone.transform.position.y < Rocket.FlyTop * 0.1f) {
			num = 10;
			prefabs = new GameObject[3];
			prefabs[0] = airShipsPrefabs[0];
			prefabs[1] = airShipsPrefabs[1];
			prefabs[2] = airShipsPrefabs[2];
		}
		else if (zone.transform.position.y < Rocket.FlyTop * 0.5f) {
			prefabs = new GameObject[4];
			prefabs[0] = airShipsPrefabs[0];
			prefabs[1] = airShipsPrefabs[1];
			prefabs[2] = airShipsPrefabs[2];
			prefabs[3] = airShipsPrefabs[3];
		}
		else {
			num = 5;
			prefabs = new GameObject[4];
			prefabs[0] = airShipsPrefabs[0];
			prefabs[1] = airShipsPrefabs[1];
			prefabs[2] = airShipsPrefabs[2];
			prefabs[3] = airShipsPrefabs[3];
		}

		// Stops early once the zone has no free item slot. Each airship is a preload placeholder,
		// offset by up to 30% of a slot width on each axis, with a randomly chosen loadPrefab and
		// detectCameraDistance 30.
		for (int i = 0; i < num && zone.getEmptyItemCount() > 0; i++) {
			GameObject obj = GameObject.Instantiate(preloadPrefab);
			Vector3 pos = zone.getRandomItemPosition(true);
			pos.x += UnityEngine.Random.Range(-0.3f*width, 0.3f*width);
			pos.y += UnityEngine.Random.Range(-0.3f*width, 0.3f*width);
			obj.transform.position = pos;
			PreLoadManager m = obj.GetComponent<PreLoadManager>();
			obj.transform.SetParent(middleView);
			zone.AddHoldGameObject(obj);
			//random
			m.detectCameraDistance = 30;
			m.loadPrefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)];
		}

	} 

	private void _createAccelerator(CreateZone zone) {
		if (zone == null) {
			return;
		}

		// Places one accelerator on a random slot. The early return needs the zone to have no
		// empty slot.
		if (zone.getEmptyItemCount() == 0 && UnityEngine.Random.Range(0.5f, 1.0f) > 0.5) {
			return;
		}

		GameObject obj = Object.Instantiate(acceleratorPrefab);
		obj.transform.position = zone.getRandomItemPosition(true);
		obj.transform.SetParent(middleView.transform);
		zone.AddHoldGameObject(obj);
	}

	private void _createThunderCloud(CreateZone zone) {
		if (zone == null) {
			return;
		}
		// Places up to three clouds, or fewer if slots run out.
		for (int i = 0; i < 3 && zone.getEmptyItemCount() > 0; i++) {
			GameObject obj = Object.Instantiate(thunderCloudPrefab);
			obj.transform.position = zone.getRandomItemPosition(true);
			obj.transform.SetParent(middleView.transform);
			zone.AddHoldGameObject(obj);
		}
	}

	private void _createHole(CreateZone zone) {
		if (zone == null) {
			return;
		}
		for (int i = 0; i < 1 && zone.getEmptyItemCount() > 0; i++) {
			GameObject obj = Object.Instantiate(holePrefab);
			Hole hole = obj.GetComponent<Hole>();
			// Holes below 60% of FlyTop get typeFlag 2. Every hole records its zone's row and
			// column.
			if (zone.transform.position.y < Rocket.FlyTop * 0.6f) {
				hole.typeFlag = 2;
			}
			hole.row = zone.row;
			hole.col = zone.col;
			obj.transform.position = zone.getRandomItemPosition(true);
			obj.transform.SetParent(middleView.transform);
			zone.AddHoldGameObject(obj);
		}
	}

	private void _createPrizes(CreateZone zone) {
		if (zone == null) {
			return;
		}

		//25 -> 4
		int num = (int)(25 - 21 * (zone.transform.position.y / Rocket.FlyTop));

		float width = zone.itemWidth();
		for (int i = 0; i < num && zone.getEmptyItemCount() > 0; i++) {
			GameObject obj = GameObject.Instantiate(preloadPrefab);
			Vector3 pos = zone.getRandomItemPosition(true);
			pos.x += UnityEngine.Random.Range(-0.3f*width, 0.3f*width);
			pos.y += UnityEngine.Random.Range(-0.3f*width, 0.3f*width);
			obj.transform.position = pos;
			// Prizes are parented to the zone rather than middleView and are not added to its hold
			// list. They go away with the zone, because destroying a GameObject destroys its
			// children.
			obj.transform.SetParent(zone.transform);
			PreLoadManager m = obj.GetComponent<PreLoadManager>();
			//random
			float ran = UnityEngine.Random.Range(0.0f, 1.0f);

			//金币
			GameObject p = prizePrefabs[0];
			if (_isIn(ran, 0.0f, 0.4f)) {
				p = prizePrefabs[0];
			}
			else if(_isIn(ran, 0.4f, 0.8f)) {
				p = prizePrefabs[2];
			}
			else if(_isIn(ran, 0.8f, 0.81f)) {
				p = prizePrefabs[1];
			}
			else if(_isIn(ran, 0.81f, 0.82f)) {
				p = prizePrefabs[5];
			}
			else if(_isIn(ran, 0.83f, 0.835f)) {
				p = prizePrefabs[6];
			}
			else if(_isIn(ran, 0.835f, 0.845f)) {
				p = prizePrefabs[3];
			}
			else if(_isIn(ran, 0.845f, 0.85f)) {
				p = prizePrefabs[4];
			}
			else if(_isIn(ran, 0.85f, 0.88f) && DiamondPrize.ShowCreateCount <= 2) {
				if (zone.transform.position.y > Rocket.FlyTop/2) {
					p = prizePrefabs[7];
					_getDiamondCount ++ ;
				}
			}
			else if (_isIn(ran, 0.99f, 0.998f)) {
				p = prizePrefabs[8];
			}
			else if (_hasCoin >= 500 && _isIn(ran, 0.9f, 0.92f) && GivePrize.ShowCreateCount == 0) {
				if (_willGetTechInfo.id > 0 || _willGetRocketItemInfo.id > 0) {
					if (zone.transform.position.y > Rocket.FlyTop/2) {
						p = prizePrefabs[9];
					}
				}
			}

			m.loadPrefab = p;
		}
	}

	private bool _isIn(float value, float inStart, float inEnd) {
		if (value >= inStart && value <= inEnd) {
			return true;
		}
		return false;
	}
}
