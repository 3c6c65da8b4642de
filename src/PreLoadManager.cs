/*
 * A placeholder that polls every 0.1 s until the main camera is near on both axes. It then creates
 * loadPrefab at its own position under the same parent, passes the new object to onLoading and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 预载入管理.
/// </summary>
public class PreLoadManager : MonoBehaviour
{
		private Camera _camera;
		public float detectCameraDistance = 5F;

		public OnLoading onLoading;
		public GameObject loadPrefab;

		private bool _hasLoad;

		public delegate void OnLoading(GameObject o);

		// Use this for initialization
		void Start()
		{
				_camera = Camera.main;
			
				StartCoroutine(_detect());
		}

		IEnumerator _detect()
		{
				while(enabled)
				{
						yield return new WaitForSeconds(0.1F);

						// Both axes are tested separately, giving a square region: with the
						// default 5, a camera offset of (3, 6) does not trigger.
						if(Mathf.Abs(transform.position.x - _camera.transform.position.x) < detectCameraDistance)
						{
								if(Mathf.Abs(transform.position.y - _camera.transform.position.y) < detectCameraDistance)
								{
										break;
								}
						}
				}

				GameObject o = Instantiate(loadPrefab);
				o.transform.position = transform.position;
				o.transform.SetParent(transform.parent);

				if(onLoading != null)
				{
						onLoading(o);
				}

				_hasLoad = true;
				Destroy(gameObject);
		}
}
