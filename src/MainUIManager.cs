/*
 * Runs the in-game HUD and the start and finish flow. When the countdown ends, music, the timer
 * and the rocket start and a PlayGame message is sent. Every frame, Update refreshes oil, height,
 * HP and the height bar from the rocket. Past 10100 units it resets the stored max height and
 * fades to FinishScene once. It also handles the pause and sound buttons, coin and diamond
 * tallies, and pausing when the app is backgrounded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainUIManager : MonoBehaviour
{
	public GameObject pauseLayerPrefab;
	public Button soundButton;
	public Button pauseButton;
	//hp
	public Slider hpBar;
	//oil
	public Slider oilBar;
	
	public Text oilValue;
	public Text timeValue;
	
	public Text coinValue;
	public Text heightValue;
	
	private static MainUIManager _shareInstance = null;
	public static MainUIManager ShareInstance {
		get {
			return _shareInstance;
		}
	}
	
	public int time = 0;
	public float coin = 0;
	public int diamond = 0;
	
	public HeightBar heightBar;
	
	private bool _isGetTop = false;
	
	private Rocket _rocket;
	private bool _isStart;
	
	void Start ()
	{
		FadeManager.ShareManager.onFadeEnd = _fadeEnd;
		_rocket = Rocket.ShareRocket;
		Countdown.ShareCountDown.onEndCall = _start;
		// Heights are scaled against a full run of Rocket.FlyTop.
		heightBar.updateMaxHeight(GameDataManager.ShareManager.getMaxHeight() / (float)Rocket.FlyTop);
	}
	
	private void _fadeEnd ()
	{
		if (!GameDataManager.ShareManager.hasShowUIHelp ()) {
			Instantiate (Resources.Load ("Prefabs/UI/UIHelpLayer"));
		}
	}
	
	private void _start ()
	{
		_isStart = true;
		SimpleAudioManager.ShareManager.PlayMusic ("Musics/GameBackground", true);
		TimeStartRun ();
		DeliverManager.ShareManager.SendMsg (Msg.PlayGame, string.Empty);
		_rocket.StartFlyUp ();
	}
	
	void Awake ()
	{
		_shareInstance = this;
	}
	
	void OnDestroy ()
	{
		_shareInstance = null;
	}
	
	void Update ()
	{
		RocketItem ri = _rocket.getShowRocket ();
		if (ri != null) {
			// Shown oil is four times the stored amount, truncated; for example, oil 12.6 shows
			// 50.
			UpdateOil ((int)(ri.oil * 4), ri.oil / ri.MaxOil);
		}

		float heightPercent = _rocket.FlyHeight / Rocket.FlyTop;
		heightBar.update (heightPercent);

		UpdateHeightValue ((int)_rocket.FlyHeight);
		
		UpdateHP (_rocket.HpPercent);
		
		// _isGetTop makes the reset and fade happen once. onFadeEnd is repointed so this fade ends
		// by loading FinishScene instead of showing help.
		if (_rocket.FlyHeight > 10100 && !_isGetTop) {
			_isGetTop = true;
			GameDataManager.ShareManager.resetMaxHeight ();
			FadeManager.ShareManager.onFadeEnd = _toFinish;
			FadeManager.ShareManager.FadeIn ();
		}
	}

	private void _toFinish() {
		Application.LoadLevel ("FinishScene");
	}

	public void TimeStartRun ()
	{
		time = 0;
		StartCoroutine (_updateTime ());
	}

	public void onPauseButtonClick ()
	{
		SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/click");
		Instantiate (pauseLayerPrefab);
	}

	public void onSoundButtonClick ()
	{
		SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/click");
		// Music and sound are flipped independently, so if they differ they stay different.
		if (GameDataManager.ShareManager.isMusicOpen ()) {
			GameDataManager.ShareManager.setMusicState (false);
		} else {
			GameDataManager.ShareManager.setMusicState (true);
		}

		if (GameDataManager.ShareManager.isSoundOpen ()) {
			GameDataManager.ShareManager.setSoundState (false);
		} else {
			GameDataManager.ShareManager.setSoundState (true);
		}
	}
	
	public void UpdateOil (int value, float percent)
	{
		// A negative percent leaves both the text and the bar unchanged.
		if (percent < 0) {
			return;
		}
		oilValue.text = value.ToString ();
		oilBar.value = percent;
	}
	
	public void UpdateHP (float percent)
	{
		hpBar.value = percent;
	}
	
	public void UpdateHeightValue (int height)
	{
		heightValue.text = height.ToString ();
	}
	
	public void AddCoin (int c)
	{
		// Coins accumulate as a float scaled by coinScale and are displayed truncated: 3 coins at
		// scale 1.5 make 4.5, shown as 4.
		coin += c * Rocket.ShareRocket.coinScale;
		coinValue.text = ((int)coin).ToString ();
	}
	
	public void AddDiamond ()
	{
		diamond += 1;
	}

	public void UpdateTimeValue(int timeSec) {
		// Formats seconds as mm:ss with zero padding: 125 gives 02:05, and minutes past 99 print
		// three digits.
		int min = timeSec / 60;
		int sec = timeSec - min * 60;
		string minStr = min >= 10 ? min.ToString() : "0" + min.ToString();
		string secStr = sec >= 10 ? sec.ToString() : "0" + sec.ToString();

		timeValue.text = minStr + ":" + secStr;
	}

	IEnumerator _updateTime ()
	{
		while (enabled) {
			// time is incremented before the wait, so 00:01 appears after the first second.
			time ++;
			yield return new WaitForSeconds (1);
			UpdateTimeValue(time);
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// Backgrounding opens a pause layer only after the countdown has started, and only if no
		// pause layer exists yet.
		if (pauseStatus && _isStart) {
			if (PauseLayerManager.ShareManager == null) {
				Instantiate (pauseLayerPrefab);
			}
		}
	}
}
