/*
 * Models one rocket part: its stats, its fuel and its visual effects. Callers use WorkUpdate to
 * switch the fire, smoke and animator on or off and to get the force and turn rate the part adds.
 * The starting oil becomes the cap that addOil refills up to. Oil burns while working, and once it
 * drops below zero the part gives no force and sets isWaitDropOut. Collisions are forwarded
 * through onCollision with a fixed value of 5, and ShowRedEffect flashes the sprite red twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketItem : MonoBehaviour
{
	public Vector2 offset;
	public float mass;
	public float force;
	public float oil;
	public float oilCost;
	public float angleVelocity;
	public float price;
	/// <summary>
	/// Set once in Awake from the prefab's oil, so later changes to oil do not move the cap.
	/// </summary>
	private float _maxOil;
	public float MaxOil{
		get{return _maxOil;}
	}
	public void addOil(float value){
		oil += value;
		if (oil > _maxOil){
			oil = _maxOil;
			}
	}

	public RocketItemType itemType;
	public int itemId;
	/// <summary>
	/// Searches the seven types by exact, case-sensitive name, so a name such as "body" returns
	/// None.
	/// </summary>
	public static RocketItemType getByName(string typeName){
		RocketItemType[] types = new RocketItemType[]{RocketItemType.Head , RocketItemType.Body , RocketItemType.Tail  , RocketItemType.HeadPusher , RocketItemType.Pusher , RocketItemType.Empennage , RocketItemType.Robot };
		for (int i = 0;i < types.Length;i++){
			RocketItemType t = types[i];
			if (t.ToString().Equals(typeName))
				return t;
		}
		return RocketItemType.None;
	}
	private Rocket _rocket;
	private RocketItemWorkInfo _workinfo;
	private List<ParticleSystem> _smokes = new List<ParticleSystem>();
	private Animator _animator;
	private Transform _fire;
	private SpriteRenderer _renderer;
	private Collider2D _collider2D;
	
	private void Awake(){
		_maxOil = oil;
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<SpriteRenderer>();
		_collider2D = GetComponent<Collider2D>();
		// Only direct children named exactly "smoke" are collected, and their emission starts off.
		for (int i = 0;i < transform.childCount;i++){
			Transform c = transform.GetChild(i);
			if (c.name.Equals("smoke")){
				ParticleSystem smoke = c.GetComponent<ParticleSystem>();
				smoke.enableEmission = false;
				_smokes.Add(smoke);
			}
		}
		_fire = transform.FindChild("fire");
	}

	void Start(){
		_rocket = Rocket.ShareRocket;
	}

	/// <summary>
	/// Effects are toggled before the early return, so an idle part shows no fire. For example,
	/// oilCost 10, scale 1 and dt 0.02 burn 0.2 oil. Force is zeroed only once oil is below 0, so a
	/// part at exactly 0 oil still pushes.
	/// </summary>
	public RocketItemWorkInfo WorkUpdate(bool isWorking , float oilCostScale , float dt){
		_workinfo.angleVelocity = angleVelocity;
		_workinfo.isWaitDropOut = false;
		_workinfo.force = 0;
		_updateWorkState(isWorking);
		if (!isWorking)
			return _workinfo;
		_workinfo.force = force;
		oil -= oilCost * dt * oilCostScale;
		if (oil < 0){
			_workinfo.force = 0;
			_workinfo.isWaitDropOut = true;
		}
		return _workinfo;
	}

	private void _updateWorkState(bool isWorking){
		if (isWorking){
			if (_animator != null)
				if (!_animator.enabled)
					_animator.enabled = true;
			if (_fire != null)
				if (!_fire.gameObject.activeInHierarchy)
					_fire.gameObject.SetActive(true);
			if (_smokes.Count > 0){
				for (int i = 0;i < _smokes.Count;i++){
					_smokes[i].enableEmission = true;
				}
			}
		}
		else{
			if (_animator != null)
				if (_animator.enabled)
					_animator.enabled = false;
			if (_fire != null)
				if (_fire.gameObject.activeInHierarchy)
					_fire.gameObject.SetActive(false);
			if (_smokes.Count > 0){
				for (int i = 0;i < _smokes.Count;i++){
					_smokes[i].enableEmission = false;
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the smoke objects themselves, not just their emission.
	/// </summary>
	public void HideFire(){
		if (_fire != null)
			_fire.gameObject.SetActive(false);
		if (_smokes.Count > 0){
			for (int i = 0;i < _smokes.Count;i++){
				_smokes[i].gameObject.SetActive(false);
			}
		}
	}

	public OnCollision onCollision;
	void OnCollisionEnter2D(Collision2D c){
		if (onCollision != null)
			onCollision(c.gameObject , 5);
	}

	public void ShowRedEffect(){
		StartCoroutine(_showRedEffect(.05f));
	}

	/// <summary>
	/// Each of the two cycles fades green and blue from 1 to 0.5 over time seconds and back again,
	/// giving two red-tinted pulses of about 0.1 s each. It then restores white.
	/// </summary>
	IEnumerator _showRedEffect(float time){
		float runTime = 0;
		Color c = Color.white;
		for (int i = 0;i < 2;i++){
			runTime = 0;
			while (runTime < time){
				yield return null;
				runTime += Time.deltaTime;
				c.g = 1 - runTime / time / 2;
				c.b = c.g;
				_renderer.color = c;
			}
			runTime = 0;
			while (runTime < time){
				yield return null;
				runTime += Time.deltaTime;
				c.g = runTime / time / 2 + 0.5f;
				c.b = c.g;
				_renderer.color = c;
			}	
		}
		c.g = 1;
		c.b = 1;
		_renderer.color = c;
		yield return null;
	}
}
