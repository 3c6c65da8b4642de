/*
 * Parallax: moves a backdrop by its start position plus the camera offset times distant.
 */
using UnityEngine;

public class DistantViewManager : MonoBehaviour {
	public float distant;
	private Vector3 _startPos;

	void Awake() {
		_startPos = transform.position;
	}

	public void UpdatePosition (Vector3 offset) {
		transform.position = _startPos + offset * distant;
	}
}
