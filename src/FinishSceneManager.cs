/*
 * Plays the finish music and sends the FinishGame message on start; a click fades the screen in,
 * and MenuScene loads once that fade ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class FinishSceneManager : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		SimpleAudioManager.ShareManager.PlayMusic("Musics/Funny Swing",true);
		DeliverManager.ShareManager.SendMsg(Msg.FinishGame,string.Empty);
	}
	
	public void onClick(BaseEventData data)
	{
		FadeManager.ShareManager.onFadeEnd = _toMenu;
		FadeManager.ShareManager.FadeIn();
	}
	
	private void _toMenu()
	{
		Application.LoadLevel("MenuScene");
	}
}
