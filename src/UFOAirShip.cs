/*
 * Moves a UFO through its parent object. While working, each frame moves the parent up at 5 units
 * per second, and each physics step pushes the parent's Rigidbody2D up with a random force. The
 * collider is on only while visible, and a collision stops the animation and disables the
 * collider. Every 0.1 s the distance to the main camera is checked, and the parent is destroyed
 * once it is more than 42.5 units away on either axis.
 */
using UnityEngine;
using System.Collections;

public class UFOAirShip : MonoBehaviour
{
	private float _speed = 5;
	public Animator shipAnimator;
	public bool working = true;
	private Rigidbody2D _rigidbody2D;
	private float _force;
	private Camera _camera;
	private Collider2D _collider2D;
	private float _detectCameraDistance = 42.5f;
	private void Awake(){
		_collider2D = GetComponent<Collider2D>();
		shipAnimator.speed = Random.Range(0.5f , 1f);
		_rigidbody2D = transform.parent.GetComponent<Rigidbody2D>();
		// The integer overload gives 10000 to 49999.
		_force = Random.Range(10000 , 50000);
	}

	void FixedUpdate(){
		if (working){
			// Scaled by the fixed step; for example, 30000 × 0.02 applies 600 per step.
			_rigidbody2D.AddForce(Time.fixedDeltaTime * new Vector2(0 , _force));
		}
	}

	private void Start(){
		_camera = Camera.main;
		StartCoroutine(_detectToDestory());
	}

	/// <summary>
	/// Leaving the loop because the component was disabled also destroys the parent.
	/// </summary>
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
		Destroy(transform.parent.gameObject);
	}


	void OnBecameVisible(){
		_collider2D.enabled = true;
	}

	void Update(){
		if (working)
			transform.parent.position += new Vector3(0 , _speed * Time.deltaTime , 0);
	}



	void OnBecameInvisible(){
		_collider2D.enabled = false;
	}

	void OnCollisionEnter2D(Collision2D c){
		shipAnimator.enabled = false;
		_collider2D.enabled = false;
	}
}
