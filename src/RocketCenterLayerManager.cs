/*
 * Root controller of the rocket center screen: a two-position slider toggles between the equipment
 * and tech views, and Refresh updates the top bar and both views together. Awake subscribes to the
 * slider before Start sets it to Left, so that first Set call fires _onSwitch and opens the
 * equipment view.
 */
using UnityEngine;
using System.Collections;

public class RocketCenterLayerManager : MonoBehaviour
{
	public StateButtonManager equipmentButton;
	public StateButtonManager techButton;

	public SliderBar sliderBar;

	public TopViewManager topView;
	public EquipmentViewManager equipmentView;
	public TechViewManager techView;

	public GameObject buyLayerPrefab;

	private static RocketCenterLayerManager _manager = null;
	public static RocketCenterLayerManager ShareManager {get {return _manager;}}

	void Awake()
	{
		_manager = this;
		sliderBar.onChange = this._onSwitch;
	}

	void OnDestroy()
	{
		_manager = null;
	}
	
	void Start ()
	{
		StartCoroutine (this._init ());
	}

	IEnumerator _init()
	{
		sliderBar.Set (SliderBarState.Left);

		yield return null;
	}

	/// <summary>
	/// The shown side's button gets state 0 and the hidden side's button state 1. Switching to tech
	/// also pops up a help bubble for a random tech item.
	/// </summary>
	void _onSwitch(SliderBarState state)
	{
		if (state == SliderBarState.Left) {
			equipmentView.Refresh();
			equipmentView.gameObject.SetActive(true);
			techView.gameObject.SetActive(false);
			equipmentButton.setState(0);
			techButton.setState(1);
		} else if (state == SliderBarState.Right) {
			techView.Refresh();
			equipmentView.gameObject.SetActive(false);
			techView.gameObject.SetActive(true);
			techView.ShowRandomTechItemHelpText();
			equipmentButton.setState(1);
			techButton.setState(0);
		}
	}

	/// <summary>
	/// TechViewManager and ExchangeItem call this after a purchase, so coins, diamonds and item
	/// states stay in step across panels.
	/// </summary>
	public void Refresh()
	{
		topView.Refresh ();
		equipmentView.Refresh ();
		techView.Refresh ();
	}

	public void OnBuyButtonClick()
	{
		GameObject.Instantiate (buyLayerPrefab);
	}

	public void onStartButtonClick()
	{
		SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/click");
		Application.LoadLevel ("MenuScene");
	}
}
