/*
 * A drifting thunder cloud hazard: while on screen it moves at a small random speed and replays
 * its ThunderShow animation every gapTime seconds. onAnimationStart sets _isWorking and
 * onAnimationEnd clears it, and touching the rocket hurts it only while the flag is set. The
 * collider is enabled only while the sprite is visible. A watcher coroutine destroys the cloud
 * once it strays far from the main camera.
 */
using UnityEngine;
using System.Collections;
using System;

public class ThunderCloud : MonoBehaviour
{
	private bool _isWorking;
	private Animator _animator;
	private Camera _camera;
	private SpriteRenderer _renderer;
	private Collider2D _collider2D;

	public float gapTime = 3;

	private Vector3 _speed = Vector3.zero;

	private float _detectCameraDistance = 255;

	void Awake()
	{
		_collider2D = GetComponent<Collider2D> ();
		_animator = GetComponent<Animator> ();
		_renderer = GetComponent<SpriteRenderer> ();
	}

	void Start()
	{
		_camera = Camera.main;
		StartCoroutine(this._detectToDestory());
		StartCoroutine (this._work ());
		// The int overload of Random.Range excludes its upper bound, so x is -1 or 0. y uses the
		// float overload and falls between 0 and 0.2.
		_speed.x = UnityEngine.Random.Range(-1, 1);
		_speed.y = UnityEngine.Random.Range(0, 0.2f);
	}

	IEnumerator _work()
	{
		// A random delay of up to half a second staggers clouds started together, so they do not
		// flash on the same frame.
		yield return new WaitForSeconds (UnityEngine.Random.Range(0, 0.5f));
		while (this.enabled) {
			yield return new WaitForSeconds(gapTime);
			if (_renderer.isVisible) {
				_animator.Play("ThunderShow", 0, 0);
			}
		}
	}

	void Update()
	{
		if (_renderer.isVisible) {
			transform.position += _speed * Time.deltaTime;
		}
	}

	public void onAnimationStart()
	{
		_isWorking = true;
		if (_renderer.isVisible) {
			SimpleAudioManager.ShareManager.PlayOneShotSound ("Sounds/thunder");
		}
	}

	public void onAnimationEnd()
	{
		_isWorking = false;
	}
	
	void OnTriggerStay2D(Collider2D c)
	{
		if (!_isWorking) {
			return;
		}

		if (c.gameObject.tag == "Rocket" && !Rocket.ShareRocket.IsProtecting) {
			// The flag is cleared at once, so one flash damages the rocket only once, even though
			// the trigger fires every physics step while the two overlap.
			_isWorking = false;
			Rocket.ShareRocket.ShowRedEffect();
			Rocket.ShareRocket.addHP(-10);
			Rocket.ShareRocket.ForceScaleToZero();
		}
	}

	IEnumerator _detectToDestory()
	{
		while (this.enabled) {
			yield return new WaitForSeconds(0.1f);
			// This runs every 0.1 seconds; being more than 255 units from the camera on either
			// axis ends the loop and destroys the cloud.
			if (Mathf.Abs(this.transform.position.x - _camera.transform.position.x) > _detectCameraDistance || Mathf.Abs(this.transform.position.y - _camera.transform.position.y) > _detectCameraDistance) {
				break;
			}
		}
		Destroy (this.gameObject);
	}

	void OnBecameVisible()
	{
		_collider2D.enabled = true;
	}

	void OnBecameInvisible()
	{
		_collider2D.enabled = false;
	}
}
