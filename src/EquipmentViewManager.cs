/*
 * Switches among a set of equipment panels with matching tab buttons, and pushes the player's coin
 * count and rocket item lists into every panel. Awake publishes the instance through ShareManager
 * and routes every tab button's click to _onSelect. Start refreshes the panels and then opens the
 * first tab. Views and buttons are paired by array index.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentViewManager : MonoBehaviour
{
	public EquipmentView[] equipmentViews;

	public StateButtonManager[] equipmentTabButtons;

	private static EquipmentViewManager _shareManager = null;
	public static EquipmentViewManager ShareManager
	{
		get { return _shareManager; }
	}

	void Awake()
	{
		_shareManager = this;

		for (int i = 0; i < equipmentTabButtons.Length; ++i) {
			equipmentTabButtons[i].onStateButtonClick = this._onSelect;
		}
	}

	void OnDestroy()
	{
		_shareManager = null;
	}

	/// <summary>
	/// The chosen tab's button gets sprite state 1 and the others state 0. The loop runs over
	/// equipmentViews but also indexes equipmentTabButtons, so the button array needs at least as
	/// many entries.
	/// </summary>
	void _selectTab(int index)
	{
		for (int i = 0; i < equipmentViews.Length; ++i) {
			if (i == index) {
				equipmentViews[i].gameObject.SetActive(true);
				equipmentTabButtons[i].setState(1);
			} else {
				equipmentViews[i].gameObject.SetActive(false);
				equipmentTabButtons[i].setState(0);
			}
		}
	}

	void Start()
	{
		this.Refresh ();
		this._selectTab (0);
	}
	
	/// <summary>
	/// If the clicked button is not in the array, index stays 0 and the first tab opens.
	/// </summary>
	void _onSelect(StateButtonManager manager)
	{
		int index = 0;
		for (int i = 0; i < equipmentTabButtons.Length; ++i) {
			if (manager == equipmentTabButtons[i]) {
				index = i;
				break;
			}
		}

		SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/click");
		this._selectTab (index);
	}

	/// <summary>
	/// Coins, equipped items and owned items are read once, and the same lists go to every panel.
	/// </summary>
	public void Refresh()
	{
		int coin = GameDataManager.ShareManager.getCoin();
		List<RocketItemInfo> usingItem = GameDataManager.ShareManager.getUsingRocktItems();
		List<RocketItemInfo> hasItem = GameDataManager.ShareManager.getHasRocketItems();

		for (int i = 0; i < equipmentViews.Length; ++i) {
			equipmentViews[i].Refresh(usingItem, hasItem, coin);
		}
	}
}
