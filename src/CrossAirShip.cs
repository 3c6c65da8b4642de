/*
 * Pushes an airship horizontally in a random direction and destroys it once it is more than 42.5
 * units from the main camera on either axis, checked every 0.1 s. A flag of 1 pushes toward
 * negative x, and -1 mirrors the sprite and pushes right. The collider is on only while the ship
 * is visible.
 */
using UnityEngine;
using System.Collections;

public class CrossAirShip : MonoBehaviour
{
	public bool working = true;
	
	private float _force;
	private int _crossLeftFlag;
	
	//0.5 ~ 1
	public float speedScale = 1;
	
	private Rigidbody2D _rigibody2D;
	
	private float _detectCameraDistance = 42.5f;
	
	private Camera _camera;
	private Collider2D _collider2D;
	
	void Awake ()
	{
		_collider2D = GetComponent<Collider2D>();
		_rigibody2D = GetComponent<Rigidbody2D>();
		_crossLeftFlag = UnityEngine.Random.Range (0.0f, 1.0f) > 0.5 ? 1 : -1;
		// The int Range excludes its max, so the force is 40000–199999 before scaling. speedScale
		// is read during Awake, so changing it after instantiation does not affect the force.
		_force = UnityEngine.Random.Range (40000, 200000) * speedScale;
		if (_crossLeftFlag == -1) {
			Vector3 scale = transform.localScale;
			scale.x = -1 * scale.x;
			transform.localScale = scale;
		}
	}
	// Use this for initialization
	void Start ()
	{
		_camera = Camera.main;
		
		StartCoroutine(_detectToDestory());
	}

	IEnumerator _detectToDestory() {
		while (enabled) {
			yield return new WaitForSeconds(0.1f);
			if (Mathf.Abs(transform.position.x - _camera.transform.position.x) > _detectCameraDistance) {
				break;
			}
			if (Mathf.Abs(transform.position.y - _camera.transform.position.y) > _detectCameraDistance) {
				break;
			}
		}
		Object.Destroy(gameObject);
	}
	
	void FixedUpdate ()
	{
		if (working) {
			_rigibody2D.AddForce(Time.fixedDeltaTime * new Vector2(- _force * _crossLeftFlag, 0));
		}
	}
	
	void OnBecameVisible ()
	{
		_collider2D.enabled = true;
	}
	
	void OnBecameInvisible ()
	{
		_collider2D.enabled = false;
	}
}
