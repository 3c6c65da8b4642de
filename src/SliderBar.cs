/*
 * Two-position toggle whose knob glides between leftPoint and rightPoint. onTouch flips the state
 * and starts the glide, and onChange fires only after the glide ends. Set, by contrast, jumps the
 * knob and fires onChange at once.
 */
using UnityEngine;
using System.Collections;

public class SliderBar : MonoBehaviour
{
	public RectTransform leftPoint;
	public RectTransform rightPoint;
	public RectTransform slider;

	private bool _isSliderMoving;

	public delegate void OnChange(SliderBarState state);
	public OnChange onChange;

	private SliderBarState _state;

	public void onTouch()
	{
		// Touches during a glide are dropped, so the state cannot change mid-animation.
		if (_isSliderMoving) {
			return;
		}

		// Left is 0 and Right is 1, so adding one modulo 2 flips the state.
		this._state = (SliderBarState)((((int)_state) + 1)%2);
		
		if (_state == SliderBarState.Left) {
			StartCoroutine(this._moveSlider(rightPoint.anchoredPosition, leftPoint.anchoredPosition, 0.2f));
		} else if (_state == SliderBarState.Right) {
			StartCoroutine(this._moveSlider(leftPoint.anchoredPosition, rightPoint.anchoredPosition, 0.2f));
		}
	}

	IEnumerator _moveSlider(Vector2 from, Vector2 to, float time)
	{
		_isSliderMoving = true;

		float runTime = 0;

		// Time advances a fixed 1/60 per frame rather than real time, so 0.2 seconds means roughly
		// a dozen frames whatever the frame rate. If the component is disabled mid-glide, the loop
		// stops but onChange still fires.
		while (this.enabled) {
			yield return null;
			runTime += 1.0f / 60;
			slider.anchoredPosition = Vector2.Lerp(from, to, runTime/time);
			if (runTime > time) {
				break;
			}
		}

		_isSliderMoving = false;

		if (onChange != null) {
			onChange(this._state);
		}
	}

	public void Set(SliderBarState state)
	{
		this._state = state;
		if (_state == SliderBarState.Left) {
			slider.anchoredPosition = leftPoint.anchoredPosition;
		} else if (_state == SliderBarState.Right) {
			slider.anchoredPosition = rightPoint.anchoredPosition;
		}

		if (onChange != null) {
			onChange(this._state);
		}
	}
}
