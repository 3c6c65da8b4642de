/*
 * The two positions of SliderBar. Their order matters, because onTouch flips between them by
 * arithmetic on their values.
 */
using UnityEngine;

public enum SliderBarState
{
	Left,
	Right
}
