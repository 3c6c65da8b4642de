/*
 * Drives a full-screen image through FadeIn and FadeOut animator clips, fading out as soon as the
 * scene starts. _state records which clip is playing, so OnAnimationEnd, called when a clip ends,
 * can show the help text after a fade in or hide the image after a fade out. In both cases the
 * animator is switched off, and onFadeEnd fires 0.2 seconds later from a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class FadeManager : MonoBehaviour {
	public delegate void OnFadeEnd ();		
	private static FadeManager _manager = null;
	public static FadeManager ShareManager{
		get{return _manager;}
	}
	public Text helpText;
	public OnFadeEnd onFadeEnd;
	private Animator _animator;
	private Image _image;
	private int _state = 0;
	
	void Awake()
	{	
		_manager = this;
		_animator = GetComponent<Animator>();
		_image = GetComponent<Image>();
		_image.enabled = true;
		_animator.enabled = false;
	}
	
	void OnDestroy()
	{
		_manager = null;
	}

	// Use this for initialization
	void Start () {
		FadeOut();
	}
	
	public void FadeIn()
	{
		_animator.enabled = true;
		_state = 1;
		_animator.Play("FadeIn",0,0);
	}
	
	public void FadeOut(){
		_animator.enabled = true;
		helpText.gameObject.SetActive(false);
		_state = -1;
		_animator.Play("FadeOut",0,0);
	}
	
	public void OnAnimationEnd()
	{
		if(_state == 1)
		{
			helpText.gameObject.SetActive(true);
		}
		StartCoroutine(_fadeEnd());
		_animator.enabled = false;
		if(_state == -1)
		{
			_image.enabled = false;
		}
	}
	
	IEnumerator _fadeEnd()
	{
		//Wait a tinny
		yield return new WaitForSeconds(0.2f);
		if(onFadeEnd != null)
		{
			onFadeEnd();
		}
	}
	
}
