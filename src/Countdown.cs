/*
 * Shows a countdown: an animation event calls countDown, which displays the current number and
 * plays a sound, then onEnd runs the callback and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {
	public delegate void OnEnd();
	public Text text;

	public OnEnd onEndCall;
	private static Countdown _shareCountDown = null;
	public static Countdown ShareCountDown{
		get{return _shareCountDown;}
	}

	private int _count = 3;

	void Awake()
	{
		_shareCountDown = this;
	}

	void OnDestroy()
	{
		_shareCountDown = null;
	}
	
	//On Animation End
	public void countDown()
	{
		// The number is shown before it is decremented, so successive calls display 3, then 2,
		// then 1.
		text.text = _count.ToString();
		_count--;
		SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/time");
	}

	public void onEnd()
	{
		if(onEndCall != null)
		{
			onEndCall();
		}
		Destroy(gameObject);
	}

}
