/*
 * Switches between the exchange view and the diamond-buy view from a SliderBar. Awake wires the
 * change callback, and Start sets the Left state two frames later, so the exchange view shows
 * first. Entering Right also sends EnterDiamondBuyLayer.
 */
using UnityEngine;
using System.Collections;

public class BuyLayerManager : MonoBehaviour
{
	public ExchangeViewManager exchangeView;
	public GameObject buyDiamondView;
	public SliderBar sliderBar;
	public StateButtonManager exchangeButton;
	public StateButtonManager buyButton;

	void Awake(){
		sliderBar.onChange = _onChange;
	}

	void Start(){
		StartCoroutine(_init());
	}
	
	/// <summary>
	/// Set runs two frames after this Start, after the Start methods of other objects in the scene
	/// have run.
	/// </summary>
	IEnumerator _init(){
		yield return null;
		yield return null;
		sliderBar.Set(SliderBarState.Left);
	}
	
	private void _onChange(SliderBarState state){
		switch (state){
		case SliderBarState.Left:
			exchangeView.gameObject.SetActive(true);
			buyDiamondView.gameObject.SetActive(false);
			exchangeButton.setState(0);
			buyButton.setState(1);
			break;
		case SliderBarState.Right:
			exchangeView.gameObject.SetActive(false);
			buyDiamondView.gameObject.SetActive(true);
			DeliverManager.ShareManager.SendMsg(Msg.EnterDiamondBuyLayer , string.Empty);
			exchangeButton.setState(1);
			buyButton.setState(0);
			break;
		}
	}

	public void onBackClick(){
		Destroy(gameObject);
	}
}
