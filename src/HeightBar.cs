/*
 * Places the current-height and previous-best markers along the bar at percent times its height;
 * for example, 0.25 on a 400-high bar gives y 100. Values above 1 are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeightBar : MonoBehaviour
{
	public RectTransform lastMaxHeight;
	public RectTransform currentHeight;
	
	private RectTransform _transform;
	
	void Awake ()
	{
		_transform = GetComponent<RectTransform>();
		Debug.Log(_transform.rect.height);
	}
	
	//percent [0-1]
	public void update (float percent)
	{
		if (percent > 1) {
			return;
		}
		Vector2 pos = currentHeight.anchoredPosition;
		pos.y = percent * _transform.rect.height;
		currentHeight.anchoredPosition = pos;
	}
	
	//percent [0-1]
	public void updateMaxHeight (float percent)
	{
		if (percent > 1) {
			return;
		}
		Vector2 pos = lastMaxHeight.anchoredPosition;
		pos.y = percent * _transform.rect.height;
		lastMaxHeight.anchoredPosition = pos;
	}
}
