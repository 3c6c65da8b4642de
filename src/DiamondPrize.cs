/*
 * A Prize that calls AddDiamond when collected. The static ShowCreateCount, shared by all
 * instances, rises on each visibility, and once it passes three, the prize hides and destroys
 * itself.
 */
using UnityEngine;

public class DiamondPrize : Prize
{
	private SpriteRenderer _renderer;
	public static int ShowCreateCount = 0;

	public float diamond;
	public void Awake(){
		base.Awake();
		_renderer = GetComponent<SpriteRenderer>();
		onGetPrize = _onGetPrize;
	}

	void Start(){
		if (ShowCreateCount >= 3){
			_renderer.enabled = false;
			Destroy(gameObject);
		}
	}

	void _onGetPrize (Prize p){
		MainUIManager.ShareInstance.AddDiamond ();
	}

	new public void OnBecameVisible(){
		base.OnBecameVisible();
		ShowCreateCount ++;
		if (ShowCreateCount > 3){
			_renderer.enabled = false;
			Destroy(gameObject);
		}
	}

	
}
