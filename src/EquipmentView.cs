/*
 * Hands each EquipmentItem's click to a coroutine that, a frame later, buys and equips the item
 * (state 0) or equips an already owned one (state 1), then resets the rocket display and refreshes
 * the center layer; Refresh pushes equipped, owned and coin data to every item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipmentView : MonoBehaviour {

	public EquipmentItem[] items;

	// Use this for initialization
	void Awake () {
		for (int i = 0; i < items.Length; i++) {
			// Every slot of items must be set, or this throws.
			items[i].onClick = _onClick;
		}
	}
	
	private void _onClick(EquipmentItem item, int price, int state) {
		StartCoroutine (_onclick (item, price, state));	
	}

	private IEnumerator _onclick(EquipmentItem item, int price, int state)
	{
		yield return null;
		// States other than 0 and 1 change no data but still reset and refresh.
		if(state == 0){
			RocketItemInfo info = new RocketItemInfo ();
			info.id = item.rocketItem.itemId;
			info.itemType = item.rocketItem.itemType;
			GameDataManager.ShareManager.AddRocketItem (info);
			GameDataManager.ShareManager.UsingRocketItem(info);
			GameDataManager.ShareManager.payCoin(price);
			DeliverManager.ShareManager.SendMsg(Msg.BuyEquipment, info.itemType.ToString() + "/" + price.ToString());
		} else if(state == 1){
			RocketItemInfo info = new RocketItemInfo ();
			info.id = item.rocketItem.itemId;
			info.itemType = item.rocketItem.itemType;
			GameDataManager.ShareManager.UsingRocketItem (info);
		}
		DisplayRocket.ShareRocket.Reset ();
		RocketCenterLayerManager.ShareManager.Refresh ();
	}

	public void Refresh(List<RocketItemInfo> usingRocketItems, List<RocketItemInfo> hasRocketItems, int hasCoin) {
		for (int i = 0; i < items.Length; i++) {
			items[i].Refresh(usingRocketItems, hasRocketItems, hasCoin);
		}
	}
}
