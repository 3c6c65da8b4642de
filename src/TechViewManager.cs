/*
 * Owns the list of tech items. Start numbers them from 1, wires their click callback and fills
 * them from the game data's tech infos and the current coin count, pairing infos[i] with
 * techItems[i]. A click levels the item up, charges its price, reports the purchase and refreshes
 * the whole rocket center layer, which in turn calls Refresh here.
 */
using UnityEngine;
using System.Collections.Generic;

public class TechViewManager : MonoBehaviour
{
	public TechViewItem[] techItems;

	private static TechViewManager _shareManager = null;
	public static TechViewManager ShareManager {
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

	public void ShowRandomTechItemHelpText()
	{
		// The int overload excludes the upper bound, so any item index can be picked.
		int index = Random.Range(0, techItems.Length);
		techItems[index].onClickItemIcon ();
	}

	void Start()
	{		
		List<TechItemInfo> infos = GameDataManager.ShareManager.getTechItemInfos ();
		int coin = GameDataManager.ShareManager.getCoin ();
		for (int i = 0; i < techItems.Length; ++i) {
			techItems[i].onTechItemClick = this._onTechItemClick;
			techItems[i].id = i + 1;
			techItems[i].Refresh(infos[i], coin);
		}
	}

	void _onTechItemClick(TechViewItem item, int price)
	{
		GameDataManager.ShareManager.levelUpTechItem (item.id);
		GameDataManager.ShareManager.payCoin (price);
		// The message body is the id and price joined by a slash; for example, item 2 at 300 coins
		// gives 2/300.
		DeliverManager.ShareManager.SendMsg (Msg.BuyTech, item.id.ToString() + '/' + price.ToString()); 
		RocketCenterLayerManager.ShareManager.Refresh ();
	}

	public void Refresh()
	{
		int coin = GameDataManager.ShareManager.getCoin ();
		List<TechItemInfo> infos = GameDataManager.ShareManager.getTechItemInfos ();
		for (int i = 0; i < techItems.Length; ++i) {
			techItems[i].Refresh(infos[i], coin);
		}
	}
}
