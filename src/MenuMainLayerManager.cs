/*
 * Runs the main menu. Start wires the slider and sets it from the saved control type: Rotate gives
 * Left and any other type gives Right. It then starts the menu music and zooms the main camera
 * from size 1 to 5. Moving the slider swaps the two indicator buttons and saves the chosen control
 * type. Start game stops the music, plays a click and loads GameScene when the fade-in reports its
 * end.
 */
using UnityEngine;
using System.Collections;

public class MenuMainLayerManager : MonoBehaviour
{
	public SliderBar sliderBar;
	public StateButtonManager rotateButton;
	public StateButtonManager gravityButton;

	private void Start(){
		// The callback is assigned before Set, so it is already in place for the initial slider
		// position.
		sliderBar.onChange = _onChange;
		GameDataManager.ControlType type = GameDataManager.ShareManager.getControlType();
		switch(type){
		case GameDataManager.ControlType.Rotate:
			sliderBar.Set(SliderBarState.Left);
			break;
		default:
			sliderBar.Set(SliderBarState.Right);
			break;
		}

		SimpleAudioManager.ShareManager.PlayMusic("Musics/Funny Swing" , true);
		StartCoroutine(_cameraScale(1f , 5f));
	}

	private void _onChange(SliderBarState state){
		switch(state){
		case SliderBarState.Left:
			rotateButton.setState(0);
			gravityButton.setState(1);
			GameDataManager.ShareManager.SetControlType(GameDataManager.ControlType.Rotate);
			break;
		case SliderBarState.Right:
			rotateButton.setState(1);
			gravityButton.setState(0);
			GameDataManager.ShareManager.SetControlType(GameDataManager.ControlType.Gravity);
			break;
		}
	}

	public void onStartGameButtonClick(){
		SimpleAudioManager.ShareManager.StopMusic();
		SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/click");
		FadeManager.ShareManager.onFadeEnd = _toGame;
		FadeManager.ShareManager.FadeIn();
	}

	void _toGame(){
		Application.LoadLevel("GameScene");
	}

	/// <summary>
	/// Each frame closes 20% of the remaining gap, for example 1, then 1.8, then 2.44, and it snaps
	/// to the target within 0.05. The loop also stops if the component is disabled.
	/// </summary>
	IEnumerator _cameraScale(float fromSize , float toSize){
		Camera camera = Camera.main;
		camera.orthographicSize = fromSize;
		while (enabled){
			yield return null;
			camera.orthographicSize = Mathf.Lerp(camera.orthographicSize , toSize , 0.2f);
			if (Mathf.Abs(camera.orthographicSize - toSize) < 0.05f){
				camera.orthographicSize = toSize;
				break;
			}
		}
	}
}
