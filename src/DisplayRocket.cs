/*
 * Builds a display copy of the player's rocket from saved data and totals its stats. Awake
 * registers the instance as ShareRocket and clears any children placed under Main. Reset removes
 * the current parts, instantiates one prefab per entry from getUsingRocktItems under Main and
 * refreshes the info view if one exists. mass, oil, OilCost, force and angleVelocity each sum one
 * field across the parts and truncate the result to int.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayRocket : MonoBehaviour
{
	private static DisplayRocket _shareRocket = null;
	public static DisplayRocket ShareRocket{
		get{return _shareRocket;}
	}
	private Transform _mainTransform;
	void Awake(){
		_shareRocket = this;
		_mainTransform = transform.FindChild("Main");
		// Children are gathered into a list first, so the destroy loop does not walk the hierarchy
		// it is changing.
		List<GameObject> temp = new List<GameObject>();
		for (int i = 0;i < _mainTransform.childCount;i++){
			temp.Add(_mainTransform.GetChild(i).gameObject);
		}
		for (int i = 0;i < temp.Count;i++){
			Destroy(temp[i]);
		}
	}
	
	void Start(){
		Reset();
	}
	void OnDestroy(){
		_shareRocket = null;
	}
	
	private List<RocketItem> _rocketItems = new List<RocketItem>();
	public void Reset(){
		// Each pass removes index 0, so the loop ends when the list is empty.
		while(_rocketItems.Count != 0){
			_removeRocketItem(_rocketItems[0]);
		}
		_rocketItems.Clear();
		List<RocketItemInfo> infos = GameDataManager.ShareManager.getUsingRocktItems();
		for (int i = 0;i < infos.Count;i++){
			_addRocketItem(infos[i].itemType , infos[i].id);
		}
		if (RocketInfoViewManager.ShareManager != null)
			RocketInfoViewManager.ShareManager.Refresh();
	}

	public int mass(){
		float m = 0;
		for (int i = 0;i < _rocketItems.Count;i++){
			m += _rocketItems[i].mass;
		}
		// The sum is truncated toward zero; for example, 2.6 + 3.7 = 6.3 returns 6.
		return (int)m;
	}

	public int oil(){
		float oil = 0;
		for (int i = 0;i < _rocketItems.Count;i++){
			oil += _rocketItems[i].oil;
		}
		return (int)oil;
	}

	public int OilCost(){
		float oilv = 0;
		for (int i = 0;i < _rocketItems.Count;i++){
			oilv += _rocketItems[i].oilCost;
		}
		return (int)oilv;
	}

	public int force(){
		float f = 0;
		for (int i = 0;i < _rocketItems.Count;i++){
			f += _rocketItems[i].force;
		}
		return (int)f;
	}

	public int angleVelocity(){
		float a = 0;
		for (int i = 0;i < _rocketItems.Count;i++){
			a += _rocketItems[i].angleVelocity;
		}
		return (int)a;
	}

	private RocketItem _addRocketItem(RocketItemType itemType , int itemId){
		// The path uses the lowercased type and the id; for example, Body with id 2 loads
		// Prefabs/RocketItems/rocket_body_2.
		GameObject obj = Instantiate(Resources.Load("Prefabs/RocketItems/rocket_" + itemType.ToString().ToLower() + "_" + itemId)) as GameObject;
		RocketItem item = obj.GetComponent<RocketItem>();
		obj.transform.parent = _mainTransform;
		// The part's offset places it relative to Main, and scale and rotation are reset after
		// reparenting.
		item.transform.localPosition = new Vector3(item.offset.x,item.offset.y,0);
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localEulerAngles = new Vector3(0,0,0);
		_rocketItems.Add(item);
		return item;
	}

	private void _removeRocketItem(RocketItem item){
		if (!_rocketItems.Contains(item))
			Debug.LogError("Remove RocketItem Error");
		_rocketItems.Remove(item);
		Destroy(item.gameObject);
	}
}
