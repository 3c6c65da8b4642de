/*
 * Forwards pointer press and release events from Unity's event system to the onTouchDown and
 * onTouchUp delegates; when a delegate is unset, the event is ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClickViewManager : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

	public delegate void OnTouchDown();
	public delegate void OnTouchUp();
	
	private static ClickViewManager _shareManager = null;
	public static ClickViewManager ShareManager{
		get{return _shareManager;}
	}
	
	public OnTouchDown onTouchDown;
	public OnTouchUp onTouchUp;
	
	public void OnPointerDown(PointerEventData eventData) { 
  		if(onTouchDown != null){
			onTouchDown();
		}
    }   
	
    public void OnPointerUp(PointerEventData eventData) { 
       if(onTouchUp != null){
			onTouchUp();
		}
    }   
}
