/*
 * Drives the main camera for a rising rocket. UpdateCamera sets position and zoom and keeps the
 * view's bottom edge from dropping below its starting level. Past topPositionY it pins the camera
 * and tells the rocket to go up on its own, once. Each frame Update blends the sky colour, shifts
 * parallax layers, and passes this object's position to onPositionUpdate.
 */
using UnityEngine;

public class GameCameraManager : MonoBehaviour {
	private float _minBottomY;
	private float _startSize;
	private Vector3 _startPos;

	public Color[] skyColor;
	public int topPositionY;
	public float topY;
	public bool _hasLetRocketAutoUp = false;


	public DistantViewManager[] distanViews;

	public delegate void OnPositionUpdate(Vector3 p);
	public OnPositionUpdate onPositionUpdate;

	
	private Camera _camera;

	private static GameCameraManager _manager;
	public static GameCameraManager ShareManager {
		get {
			return _manager;
		}
	}

	void Awake() {
		_manager = this;
		_camera = Camera.main;
		// World y of the screen's bottom edge at start; UpdateCamera lifts the camera whenever the
		// view's bottom would go below it.
		_minBottomY = _camera.ScreenToWorldPoint (Vector3.zero).y;
		_startSize = _camera.orthographicSize;
		_startPos = _camera.transform.position;

		Color c = _camera.backgroundColor;
		Debug.Log (c);
	}

	void OnDestroy() {
		_manager = null;
	}

	public float CameraScale() {
		return _camera.orthographicSize/_startSize;
	}

	public void UpdateCamera(Vector2 pos, float sizeScale) {
		_camera.orthographicSize = _startSize * sizeScale;
		Vector3 p = _camera.transform.position;
		p.x = pos.x;
		p.y = pos.y;
		_camera.transform.position = p;

		Vector3 bottom = _camera.ScreenToWorldPoint (Vector3.zero);
		if (bottom.y < _minBottomY) {
			p.y += _minBottomY - bottom.y;
			_camera.transform.position = p;
		}

		if (_getHeight () > topPositionY) {
			// topY of 0 means unset: the first frame past topPositionY records the camera y, and
			// later frames hold the camera there.
			if (topY == 0) {
				topY = p.y;
			}
			else {
				p.y = topY;
			}
			_camera.transform.position = p;
			if (!_hasLetRocketAutoUp) {
				Rocket.ShareRocket.AutoUp();
			}
			_hasLetRocketAutoUp = true;
		}
	}
	// Update is called once per frame
	void Update () {
		_updateSkyColor ();

		_updateDistantViews ();
		if (onPositionUpdate != null) {
			onPositionUpdate(transform.position);
		}
	}

	private float _getHeight() {
		return transform.position.y - _startPos.y;
	}

	private void _updateSkyColor() {
		float height = _getHeight ();
		if (height < 0) {
			return;
		}

		// Both operands are ints, so the band height is truncated. With topPositionY 10000 and 4
		// colours each band is 2500; at height 3000 the band is 1, 500 in, so colour 1 moves 20%
		// toward colour 2. Alpha is kept.
		float colorHeight = topPositionY / skyColor.Length;
		int index = (int)(height / colorHeight);
		if (index >= skyColor.Length-1) {
			_camera.backgroundColor = skyColor[skyColor.Length-1];
			return;
		}
		float offset = height - index * colorHeight;
		Color c = _camera.backgroundColor;
		c.r = skyColor[index].r + offset/colorHeight * (skyColor[index+1].r - skyColor[index].r);
		c.b = skyColor[index].b + offset/colorHeight * (skyColor[index+1].b - skyColor[index].b);
		c.g = skyColor[index].g + offset/colorHeight * (skyColor[index+1].g - skyColor[index].g);

		_camera.backgroundColor = c;
	}

	private void _updateDistantViews() {
		Vector3 offset = transform.position - _startPos;
		for (int i = 0; i < distanViews.Length; i++) {
			distanViews[i].UpdatePosition(offset);
		}
	}
}
