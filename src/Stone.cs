/*
 * An obstacle that is live only while on screen. Becoming visible enables its collider and physics
 * and picks a spin, and becoming invisible turns them off. Hitting the rocket while live, unless
 * the rocket is a robot or protected, applies -int.MaxValue HP once.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
	private bool _isActive = false;
	private float _angleSpeed;
	private Collider2D _collider2D;
	private Rigidbody2D _rigidbody2D;
	private void Awake(){
		_collider2D = GetComponent<Collider2D>();
		_rigidbody2D = GetComponent<Rigidbody2D>();
	}

	void OnBecameVisible(){
		_collider2D.enabled = true;
		_isActive = true;
		// The integer overload excludes the max, so this gives 0 to 4.
		_angleSpeed = Random.Range(0,5);
		_rigidbody2D.isKinematic = false;
	}

	void FixedUpdate(){
		if (_isActive){
			_rigidbody2D.AddTorque(_angleSpeed * 100 * Time.deltaTime);
		}
	}

	void OnBecameInvisible(){
		_collider2D.enabled = false;
		_isActive = false;
		_rigidbody2D.isKinematic = true;
	}

	void OnCollisionEnter2D(Collision2D c){
		Debug.Log(c.gameObject.name);
		if (c.gameObject.tag.Equals("Rocket")){
			if (_isActive){
				if (!Rocket.ShareRocket.isRobot()){
					if (!Rocket.ShareRocket.IsProtecting){
						_isActive = false;
						Rocket.ShareRocket.addHP(-int.MaxValue);
					}
				}
			}
		}
	}
}
