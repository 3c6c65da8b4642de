/*
 * One upgradable tech entry. Refresh shows its level, the next upgrade price of (level + 1) * 100
 * coins and a button state. A click on the upgrade button animates the item and then hands the
 * item and price to onTechItemClick. Tapping the icon opens a help bubble beside the item. Button
 * state 0 is the only clickable one; state 1 marks the top level of 10, and state 2 marks too few
 * coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TechViewItem : MonoBehaviour
{
	public int id;

	public Image coinIcon;
	public Text coinValue;
	public Image maxIcon;
	public Image levelIcon;
	public Text levelValue;

	public StateButtonManager levelUpButtonManager;

	public string helpTextTitle;
	public string helpTextText;

	public delegate void OnTechItemClick(TechViewItem item, int price);

	public OnTechItemClick onTechItemClick;

	private RectTransform _transform;

	/// <summary>
	/// Level from the last Refresh; the price sent on a click is derived from it.
	/// </summary>
	private int _level;

	void Awake()
	{
		_transform = GetComponent<RectTransform> ();
		levelUpButtonManager.onStateButtonClick = this._onStateButtonClick;
	}

	public void onClickItemIcon()
	{
		// Items with a negative local x use the first prefab, placed 93 units to their right.
		// Other items use the second prefab, placed 93 units to their left. Both bubbles sit 165
		// units above the item.
		if (_transform.localPosition.x < 0) {
			GameObject obj = Instantiate(Resources.Load("Prefabs/TechItemHelpView")) as GameObject;
			TechItemHelpViewManager helpView = obj.GetComponent<TechItemHelpViewManager>();
			helpView.SetInfo(helpTextTitle, helpTextText);
            helpView.rectTransform.SetParent(TechViewManager.ShareManager.transform);
            helpView.rectTransform.localScale = Vector3.one;
            helpView.rectTransform.anchoredPosition = this._transform.anchoredPosition + new Vector2(93,165);
        } else {
			GameObject obj = Instantiate(Resources.Load("Prefabs/TechItemHelpView2")) as GameObject;
			TechItemHelpViewManager helpView = obj.GetComponent<TechItemHelpViewManager>();
			helpView.SetInfo(helpTextTitle, helpTextText);
            helpView.rectTransform.SetParent(TechViewManager.ShareManager.transform);
            helpView.rectTransform.localScale = Vector3.one;
            helpView.rectTransform.anchoredPosition = this._transform.anchoredPosition + new Vector2(-93, 165);
		}
	}

	public void Refresh(TechItemInfo info, int hasCoin)
	{
		levelUpButtonManager.setState (0);
		_transform.localScale = new Vector3 (1, 1, 1);
		levelValue.text = info.level.ToString ();
		// For example, level 3 shows 400, and the same formula sets the price sent on a click.
		coinValue.text = ((info.level + 1) * 100).ToString ();
		_level = info.level;
		if (info.level == 0) {
			levelIcon.gameObject.SetActive(false);
		} else {
			levelIcon.gameObject.SetActive (true);
		}
		// Level 10 is the cap: the price icon gives way to the max icon and the button goes to
		// state 1.
		if (info.level == 10) {
			maxIcon.gameObject.SetActive (true);
			coinIcon.gameObject.SetActive (false);
			levelUpButtonManager.setState (1);
		} else {
			maxIcon.gameObject.SetActive (false);
			coinIcon.gameObject.SetActive (true);
		}

		// For example, level 4 costs 500, so with 450 coins the button turns to state 2. At level
		// 10 this check is skipped, so state 1 stays.
		if (hasCoin < ((info.level + 1) * 100) && info.level < 10) {
			levelUpButtonManager.setState (2);
		}
	}

	/// <summary>
	/// This flag is static, so one item's animation blocks clicks on every tech item until it ends.
	/// </summary>
	private static bool _isTouable = true;
	void _onStateButtonClick(StateButtonManager manager)
	{
		if (!_isTouable) {
			return;
		}
		// Only state 0 goes on; capped or unaffordable buttons just swallow the click.
		if (manager.getState () != 0) {
			return;
		}
		SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/collision");
		StartCoroutine (this._scaleAnimationAndClick (manager));
	}

	IEnumerator _scaleAnimationAndClick(StateButtonManager manager)
	{
		_isTouable = false;
		Vector3 scale = _transform.localScale;
		Vector3 toScale = scale * 0.8f;
		float runTime = 0;
		
		while (_transform.localScale != toScale) {
			yield return null;
			runTime += Time.deltaTime;
			_transform.localScale = Vector3.Lerp(scale, toScale, runTime/0.06f);
		}
		
		runTime = 0;
		
		while (_transform.localScale != scale) {
			yield return null;
			runTime += Time.deltaTime;
			_transform.localScale = Vector3.Lerp(toScale, scale, runTime/0.06f);
		}

		// The callback runs only after both halves of the animation, about 0.12 seconds after the
		// click.
		if (onTechItemClick != null) {
			onTechItemClick(this,(_level+1)*100);
		}
		_isTouable = true;
	}
}
