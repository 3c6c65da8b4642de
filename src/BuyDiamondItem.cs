/*
 * Handles one diamond purchase entry. A tap plays a press animation and sets _pay as the
 * DeliverManager reply handler. It then sends the zero-based index id - 1, opens a wait layer and
 * sends a BuyDiamond message. When _pay is called with the matching index, it passes the negated
 * tier amount to payDiamond, refreshes the exchange and top views and sends BuyDiamondSuccess. The
 * wait layer is destroyed whatever index arrives.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuyDiamondItem : MonoBehaviour
{
	public Button buyButton;
	public int id;

	private RectTransform _transform;
	/// <summary>
	/// The flag is static, so while a press animation runs on any BuyDiamondItem, taps on every
	/// item are ignored until it finishes.
	/// </summary>
	private static bool _isTouchAble = true;
	public Sprite _androidSprite;
	
	private void Awake(){
		_transform = GetComponent<RectTransform>();
		
		if (Application.platform == RuntimePlatform.Android)
			GetComponent<Image>().sprite = _androidSprite;
	}
	
	public GameObject buyWaitLayerPrefab;
	public void onBuyButtonClick(){
		if (!_isTouchAble)
			return;
		StartCoroutine(_scaleAnimation());
		// Plain assignment replaces any earlier handler, so only the most recently tapped item
		// gets the reply.
		DeliverManager.ShareManager.onMsg = _pay;
		DeliverManager.ShareManager.Send(id - 1);
		Instantiate(buyWaitLayerPrefab);
		DeliverManager.ShareManager.SendMsg(Msg.BuyDiamond , string.Empty);
	}
	
	private void _pay(int msg){
		if (msg == id - 1){
			GameDataManager.ShareManager.payDiamond(-1 * _diamond(id - 1));
			ExchangeViewManager.ShareManager.Refresh();
			TopViewManager.ShareManager.Refresh();
			DeliverManager.ShareManager.SendMsg(Msg.BuyDiamondSuccess , id.ToString());
		}
		if (BuyWaitLayerManager.ShareManager != null)
			Destroy(BuyWaitLayerManager.ShareManager.gameObject);
	}
	
	IEnumerator _scaleAnimation(){
		_isTouchAble = false;
		Vector3 scale = _transform.localScale;
		Vector3 toScale = scale * 0.8f;
		float runTime = 0;
		// Lerp clamps t at 1, so after about 0.06 s the scale reaches toScale and the loop exits.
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
		_isTouchAble = true;
	}

	/// <summary>
	/// Maps a zero-based tier to an amount; for example, index 2 gives 75, or 4 on Android. An
	/// index outside 0 to 5 throws IndexOutOfRangeException.
	/// </summary>
	private int _diamond(int id){
		int[] diamonds = new int[]{6 , 32 , 75 , 132 , 228 , 578};
		if (Application.platform == RuntimePlatform.Android){
			int[] ad = new int[]{1,2,4,7,10,13};
			return ad[id];
		}
		return diamonds[id];
	}
}
