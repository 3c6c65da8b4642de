/*
 * A help overlay that slows the game to 5% speed and marks help as shown. On the second click it
 * restores normal speed and removes itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIHelpLayer : MonoBehaviour
{

	void Awake () {
		Time.timeScale = 0.05f;
		GameDataManager.ShareManager.SetHasShowUIHelp();
	}
	
	public void onClick(BaseEventData data){
		_clickCount ++;
		if (_clickCount < 2)
			return;
		Time.timeScale = 1;
		Destroy(gameObject);
	}

	private int _clickCount = 0;
}
