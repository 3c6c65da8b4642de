/*
 * Turns a UI dial by dragging. Pointer-down records the touch's angle around the rotator and the
 * rotator's z angle. Update then sets the rotator to that start angle plus how far the touch has
 * turned and reports the offset through onRotating. Pointer-up fires onRotateEnd and starts a
 * coroutine that eases the dial back upright. On Android and iPhone the drag follows the finger
 * matched at press time, and elsewhere it follows the mouse. Awake deactivates the object when the
 * saved control type is Gravity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class RotaterManager : MonoBehaviour , IPointerDownHandler , IPointerUpHandler
{
	public delegate void OnRotateStart();
	public OnRotateStart onRotateStart;
	public delegate void OnRotating(float offsetAngle);
	public OnRotating onRotating;
	public delegate void OnRoateEnd();
	public OnRoateEnd onRotateEnd;

	public RectTransform rotator;
	private RectTransform _transform;
	private bool _isTouching = false;
	private float time = 0;
	private float _startTouchAngle;
	private float _startRotatorAngle;
	private bool _isTouchAble = true;
	private int _rotateTouchId;

	void Awake(){
		_transform = GetComponent<RectTransform>();
		if (GameDataManager.ShareManager.getControlType() == GameDataManager.ControlType.Gravity)
			gameObject.SetActive(false);
	}

	public void OnPointerDown(PointerEventData eventData){
		_isTouching = true;
		StopCoroutine("_autoRoater");
		Vector2 p2;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(_transform , eventData.position, null, out p2);
		// Vector2.Angle is unsigned (0 to 180), so the sign comes from the side of the local
		// origin: left gives positive (counterclockwise) and right gives negative.
		_startTouchAngle = Vector2.Angle(Vector2.up , p2 - rotator.anchoredPosition);
		_startTouchAngle = p2.x < 0 ? _startTouchAngle : -_startTouchAngle;
		_startRotatorAngle = rotator.eulerAngles.z;
		if (onRotateStart != null)
			onRotateStart();
		// The finger is matched only by equal screen y, and if nothing matches, the previous
		// _rotateTouchId is kept.
		for (int i = 0;i < Input.touches.Length;i++){
			if (Input.touches[i].position.y == eventData.position.y){
				_rotateTouchId = Input.touches[i].fingerId;
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData){
		_isTouching = false;
		if (onRotateEnd != null)
			onRotateEnd();
		StartCoroutine("_autoRoater");
	}

	/// <summary>
	/// The target is 360 when the angle is past 180, so the dial returns by the shorter way. Each
	/// frame moves 1% of the gap and snaps within 0.1 degrees. The coroutine is started and stopped
	/// by name, which the string StopCoroutine needs.
	/// </summary>
	IEnumerator _autoRoater(){
		Vector3 to = new Vector3(0 , 0 , 0);
		if (rotator.eulerAngles.z > 180)
			to.z = 360;
		while (enabled && !_isTouching){
			rotator.eulerAngles = Vector3.Lerp(rotator.eulerAngles , to , 0.01f);
			yield return null;
			if (Mathf.Abs(rotator.eulerAngles.z - to.z) < .1f){
				rotator.eulerAngles = to;
				break;
			}
		}
	}


	void Update(){
		if (!_isTouching)
			return;
		Vector2 p1 = Vector2.zero;
		bool isContinue = false;
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			p1.x = Input.mousePosition.x;
			p1.y = Input.mousePosition.y;
			isContinue = true;
		}
		else{
			for (int i = 0;i < Input.touches.Length;i++){
				if (Input.touches[i].fingerId == _rotateTouchId){
					p1 = Input.touches[i].position;
					isContinue = true;
					break;
				}
			}
		}
		if (!isContinue)
			return;
		Vector2 p2 = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(_transform , p1 , null , out p2);
		float angle = Vector2.Angle(Vector2.up , p2 - rotator.anchoredPosition );
		angle = p2.x < 0 ? angle : -angle;
		// For example, with the dial starting at 10 and the touch moving from 30 to 50, the dial
		// goes to 30.
		rotator.eulerAngles = new Vector3(0 , 0 , _startRotatorAngle + angle - _startTouchAngle);
		if (onRotating != null)
			onRotating(angle - _startTouchAngle);
	}
}
