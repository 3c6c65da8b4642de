/*
 * Places a marker at the player's stored best height and hides it when none is recorded. A
 * coroutine keeps the marker's x equal to the main camera's x while the camera is within 40 units
 * of it vertically.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 用户最高高度线.
/// </summary>
public class MaxHeightLine : MonoBehaviour
{
		float _maxHeight = 0F;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
				_maxHeight = GameDataManager.ShareManager.getMaxHeight();
				// A stored height of zero or less hides the object and never starts the coroutine.
				if(_maxHeight <= 0F)
				{
					gameObject.SetActive(false);
					return ;
				}

				Vector3 position = transform.position;
				position.y = _maxHeight;
				transform.position = position;

				StartCoroutine(_detect());
		}

		IEnumerator _detect()
		{
				Camera camera = Camera.main;

				while(enabled)
				{
						yield return new WaitForSeconds(0.1F);
					
						// Polls every 0.1 s until the camera enters the 40-unit band, then follows
						// the camera's x every frame until it leaves.
						while(Mathf.Abs(camera.transform.position.y - transform.position.y) < 40F)
						{
								yield return null;

								var position = transform.position;
								position.x = camera.transform.position.x;
								transform.position = position;
						}
				}
		}
}
