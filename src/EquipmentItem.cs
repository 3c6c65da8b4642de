/*
 * Shows one equipment slot in the shop. Refresh sets the button state and price from the owned and
 * in-use part lists and the coin total. A click in state 0 or 1 plays a sound and runs a press
 * animation, then reports the item, its price and the current state to onClick. The touch flag is
 * static, so only one press animation runs across all slots at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipmentItem : MonoBehaviour
{
	public Image coin;
	public Text coinValue;
	public StateButtonManager buttonManager;
	public RocketItem rocketItem;
	private RectTransform _transform;
	private static bool _isTouchAble = true;
	public delegate void OnEquipmentItemClick(EquipmentItem item,int price,int state);
	public OnEquipmentItemClick onClick;
	private void Awake(){
		_transform = GetComponent<RectTransform>();
		buttonManager.onStateButtonClick = _onStateButtonClick;
	}

	/// <summary>
	/// The result is state 1 if owned, 2 if in use (checked after 1, so it overrides it), and 3 if
	/// not owned and either costlier than hasCoin or more than one id past the highest owned id of
	/// the same type; otherwise it stays 0. For example, owning Body 1 and 2 leaves Body 3 open and
	/// Body 4 at 3.
	/// </summary>
	public void Refresh(List<RocketItemInfo> usingRocketItems,List<RocketItemInfo> hasRocketItems , int hasCoin){
		_transform.localScale = new Vector3(1 , 1 , 1);
		buttonManager.setState(0);
		coinValue.text = rocketItem.price.ToString();
		//获取最大id
		int maxOwnedId = 0;
		for (int i = 0;i < hasRocketItems.Count;i++){
			if (hasRocketItems[i].itemType == rocketItem.itemType)
				if (hasRocketItems[i].id > maxOwnedId)
					maxOwnedId = hasRocketItems[i].id;

		}
		bool hasEqiupment = false;
		if (_isIn(hasRocketItems , rocketItem)){
			buttonManager.setState(1);
			coin.gameObject.SetActive(false);
			hasEqiupment = true;
		}
		else{
			coin.gameObject.SetActive(true);
		}
		if (_isIn(usingRocketItems , rocketItem)){
			buttonManager.setState(2);
		}

		if (!hasEqiupment){
			if (rocketItem.price > hasCoin || rocketItem.itemId > maxOwnedId + 1)
				buttonManager.setState(3);
		}

	}

	private void _onStateButtonClick(StateButtonManager manager){
		if (!_isTouchAble)
			return;
		// States 2 and 3 ignore clicks entirely.
		if (manager.getState() == 0 || manager.getState() == 1){
			SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/collision");
			StartCoroutine(_scaleAnimationAndClick(manager));
		}
	}

	IEnumerator _scaleAnimationAndClick(StateButtonManager manager){
		_isTouchAble = false;
		Vector3 scale = _transform.localScale;
		Vector3 toScale = scale * 0.8f;
		float runTime = 0;
		while(_transform.localScale != toScale){
			yield return null;
			runTime += Time.deltaTime;
			_transform.localScale = Vector3.Lerp(scale , toScale , runTime / 0.06f);
		}

		runTime = 0;
		while(_transform.localScale != scale){
			yield return null;
			runTime += Time.deltaTime;
			_transform.localScale = Vector3.Lerp(toScale , scale , runTime / 0.06f);
		}
		// The state is read after the animation, so onClick sees the state at that moment.
		if (onClick != null)
			onClick(this , (int)rocketItem.price , manager.getState());
		_isTouchAble = true;
	}

	/// <summary>
	/// An item matches only when both the id and the type are equal.
	/// </summary>
	private bool _isIn(List<RocketItemInfo> items,RocketItem item)
	{
		for (int i = 0;i < items.Count;i++){
			RocketItemInfo info = items[i];
			if (info.id == item.itemId && info.itemType == item.itemType)
				return true;
		}
		return false;
	}
}
