/*
 * Fires 1000 concurrent HTTP requests at a fixed URL through coroutines and logs the time before
 * and after all of them finish.
 */
using UnityEngine;
using System.Collections;
using System;

public class Test : MonoBehaviour
{
	public GameObject testPrefab;
	private int height;

	private GameObject[] objects;

	private float _time;

	private int _count = 1000;

	void Start()
	{
		_time = System.DateTime.Now.Millisecond;
		Debug.Log (System.DateTime.Now.ToString() + ':' + System.DateTime.Now.Millisecond.ToString());
		for (int i = 0; i < _count; ++i) {
			StartCoroutine(_test());
		}
	}

	IEnumerator _test()
	{
		var www = new WWW("http://127.0.0.1:8080/");
		yield return www;
		if (www.error == null) {
			// Success and failure both count down, so the final log appears once every request has
			// finished, whatever its outcome.
			_count -= 1;
		} else {
			_count -= 1;
		}
		www.Dispose();
		if (_count == 0) {
			Debug.Log (System.DateTime.Now.ToString() + ':' + System.DateTime.Now.Millisecond.ToString());
		}
	}
}
