/*
 * Multi-state image button: the state picks a sprite from stateSprites, and each click passes the
 * button itself to one assigned callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateButtonManager : MonoBehaviour 
{
	public Sprite[] stateSprites;

	public delegate void OnStateButtonClick(StateButtonManager manager);

	public OnStateButtonClick onStateButtonClick;

	private int _state;
	private Image _buttonImage;

	void Awake()
	{
		// Only the stored state is set here; the sprite stays as authored until setState is
		// called.
		_state = 0;
		_buttonImage = GetComponent<Image> ();
	}

	public void setState(int state)
	{
		// Out-of-range states are ignored, leaving both the stored state and the sprite unchanged.
		if (state < 0 || state >= stateSprites.Length) {
			return;
		}

		_state = state;
		_buttonImage.sprite = stateSprites [_state];
	}

	public int getState()
	{
		return _state;
	}

	public void onClick()
	{
		if (onStateButtonClick != null) {
			onStateButtonClick(this);
		}
	}
}
