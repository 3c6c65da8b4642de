/*
 * Keeps three platform sprites tiled under the camera horizontally. While the camera is less than
 * 20 units above this object, sprites leapfrog one width at a time until the middle one is within
 * half a width of the camera x.
 */
using UnityEngine;

public class GamePlatformManager : MonoBehaviour
{
	public SpriteRenderer leftPlatform;
	public SpriteRenderer rightPlatform;
	public SpriteRenderer middlePlatform;
	
	private Camera _camera;
	
	private float _width;
	
	void Awake ()
	{
		_camera = Camera.main;
		_width = rightPlatform.transform.position.x - middlePlatform.transform.position.x;
	}
	
	void Update ()
	{
		if (_camera.transform.position.y - transform.position.y < 20) {
			_update ();
		}
	}
	
	private void _update ()
	{
		Vector3 pos = _camera.transform.position;
		
		// Example, with width 10, camera x 26 and middle at 0: the middle steps to 10, 20, then
		// 30, where the offset is -4 and the loop stops.
		while (enabled) {
			float offset = pos.x - middlePlatform.transform.position.x;
			if (offset > _width / 2) {
				leftPlatform.transform.position = middlePlatform.transform.position;
				middlePlatform.transform.position = rightPlatform.transform.position;
				rightPlatform.transform.position = middlePlatform.transform.position + new Vector3 (_width, 0, 0);
			} else if (-offset > _width / 2) {
				rightPlatform.transform.position = middlePlatform.transform.position;
				middlePlatform.transform.position = leftPlatform.transform.position;
				leftPlatform.transform.position = middlePlatform.transform.position - new Vector3 (_width, 0, 0);
			} else {
				break;
			}
		}
	}
}
