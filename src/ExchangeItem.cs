/*
 * One exchange offer whose diamond price and coin amount come from fixed tables indexed by itemId
 * - 1. Refresh shows the exchange button only when the player holds enough diamonds. A click plays
 * a shrink-and-restore animation, charges the diamonds and passes the negated coin amount to
 * payCoin. It then refreshes the exchange view and the rocket center layer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ExchangeItem : MonoBehaviour
{
	public int itemId;
	public Button exchangeButton;

	private RectTransform _transform;

	void Awake()
	{
		_transform = GetComponent<RectTransform> ();
	}

	/// <summary>
	/// This flag is static, so while any one item's animation runs, clicks on every item are
	/// ignored.
	/// </summary>
	private static bool _isTouchAble = true;
	public void Refresh(int hasDiamond)
	{
		// For example, itemId 3 reads index 2, a price of 10 diamonds, so a player holding 9
		// diamonds sees no button.
		if (hasDiamond < _diamond(itemId-1)) {
			exchangeButton.gameObject.SetActive(false);
		} else {
			exchangeButton.gameObject.SetActive(true);
		}
	}

	public void onButtonClick()
	{
		if (!_isTouchAble) {
			return;
		}

		// The charges below run right away; the coroutine only animates and blocks further clicks.
		StartCoroutine (_scaleAnimation());
		GameDataManager.ShareManager.payCoin (-_coin (itemId - 1));
		GameDataManager.ShareManager.payDiamond (_diamond (itemId - 1));
		ExchangeViewManager.ShareManager.Refresh ();
		RocketCenterLayerManager.ShareManager.Refresh ();
	}

	IEnumerator _scaleAnimation()
	{
		_isTouchAble = false;
		Vector3 scale = _transform.localScale;
		Vector3 toScale = scale * 0.8f;
		float runTime = 0;

		// Lerp clamps its factor at 1, so after 0.06 seconds the scale reaches the target exactly
		// and the loop ends. Each half of the animation takes about 0.06 seconds.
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
		_isTouchAble = true;
	}

	/// <summary>
	/// id is itemId - 1, so it is valid only from 0 to 5.
	/// </summary>
	int _coin(int id)
	{
		int[] data = {
			500, 2500, 5200, 11000, 28000, 88000
		};

		return data [id];
	}

	int _diamond(int id)
	{
		Debug.Log (id);
		int[] data = {
			1, 5, 10, 20, 50, 150
		};
		
		return data [id];
	}
}
