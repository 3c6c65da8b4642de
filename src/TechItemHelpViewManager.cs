/*
 * Short-lived help bubble. A static list keeps only the newest one alive: each new instance
 * destroys all earlier ones in Awake and schedules its own destruction after 3 seconds. OnDestroy
 * keeps the list in sync.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TechItemHelpViewManager : MonoBehaviour
{
	public Text titleText;
	public Text textText;
    public RectTransform rectTransform;

	private static List<GameObject> _allHelpViews = new List<GameObject>();

	void Awake()
	{
		// The loop walks a copy, so removals made by OnDestroy never touch the list being
		// iterated.
		List<GameObject> destroyObjects = new List<GameObject> ();
		for (int i = 0; i < _allHelpViews.Count; ++i) {
			destroyObjects.Add(_allHelpViews[i]);
		}

		for (int i = 0; i < destroyObjects.Count; ++i) {
			Destroy(destroyObjects[i]);
		}

		_allHelpViews.Add (this.gameObject);

		Destroy (this.gameObject, 3);
	}

	void OnDestroy()
	{
		_allHelpViews.Remove (this.gameObject);
	}

	public void SetInfo(string title, string text)
	{
		titleText.text = title;
		textText.text = text;
	}
}
