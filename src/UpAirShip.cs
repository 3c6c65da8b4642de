/*
 * While working, each physics step pushes this object's Rigidbody2D up with a random force. The
 * collider is on only while visible. If working is true at Start, the object destroys itself once
 * it is more than 42.5 units from the main camera on either axis, checked every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class UpAirShip : MonoBehaviour
{
	private bool _isActive;
	public bool working = true;
	private float _force;
	private Rigidbody2D _rigidbody2D;
	private Camera _camera;
	private Collider2D _collider2D;
	private float _detectCameraDistance = 42.5f;

	private void Awake(){
		_collider2D = GetComponent<Collider2D>();
		_rigidbody2D = GetComponent<Rigidbody2D>();
		// The integer overload gives 20000 to 99999.
		_force = Random.Range(20000 , 100000);
		_isActive = true;
	}

	void FixedUpdate(){
		if (_isActive && working){
			GetComponent<Rigidbody2D>().AddForce(Time.fixedDeltaTime * new Vector2(0 , _force));
		}
	}

	private void Start(){
		_camera = Camera.main;
		// With working false at Start, no distance check runs, so this object is never removed by
		// this script.
		if (working)
			StartCoroutine(_detectToDestory());
	}

	IEnumerator _detectToDestory(){
		while (enabled){
			yield return new WaitForSeconds(0.1f);
			if (Mathf.Abs(transform.position.x - _camera.transform.position.x) > _detectCameraDistance){
				break;
			}
			if (Mathf.Abs(transform.position.y - _camera.transform.position.y) > _detectCameraDistance){
				break;
			}
		}
		Destroy(gameObject);
	}


	void OnBecameVisible(){
		_collider2D.enabled = true;
	}

	void OnBecameInvisible(){
		_collider2D.enabled = false;
	}
}
