/*
 * Base pickup that keeps its collider off until the rocket comes within suction range, then flies
 * at the rocket. On trigger contact it plays a sound, calls the subclass's onGetPrize and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 奖品类.
/// </summary>
public class Prize : MonoBehaviour
{
		public delegate void OnGetPrize(Prize prize);

		protected OnGetPrize onGetPrize;

		private bool _isStartDetectFly = false;
		private IEnumerator _detectToFlyEnumerator;

		public void Awake()
		{
				// Disabled so the prize cannot be collected before it starts flying toward the
				// rocket.
				GetComponent<Collider2D>().enabled = false;
		}

		/// <summary>
		/// Raises the became visible event.
		/// </summary>
		public void OnBecameVisible()
		{
				// The flag lets each prize start at most one fly coroutine, even if it becomes
				// visible again.
				if(!_isStartDetectFly && Rocket.ShareRocket.isActive)
				{
						_detectToFlyEnumerator = _detechToFly();
						StartCoroutine(_detectToFlyEnumerator);
				}
		}

		IEnumerator _detechToFly()
		{
				_isStartDetectFly = true;

				var rocket = Rocket.ShareRocket;
				float distance = int.MaxValue;

				yield return new WaitForSeconds(Random.Range(0F, 0.1F));	// 只是确保物体出来以后再判断，做一些时间延时。不会出现某一时刻大量几乎重合。造成飞行失灵.

				while(enabled && Rocket.ShareRocket.isActive)
				{
						yield return new WaitForSeconds(0.1F);

						distance = Vector3.Distance(transform.position, rocket.transform.position);
						if(distance < rocket.getSuction())
						{
								break; // 开启飞向主角的条件
						}
				}

				// If the rocket stops being active while waiting, the collider stays off and the
				// prize never moves.
				if(Rocket.ShareRocket.isActive)
				{
						GetComponent<Collider2D>().enabled = true;

						while(enabled)
						{
								yield return null;

								var toDirection = (rocket.transform.position - transform.position).normalized;	
								// Speed is the rocket's velocity with a floor of 25, times 1.5. A
								// rocket velocity of 10 gives 37.5 units per second, and 40 gives
								// 60.
								var velocity = rocket.Velocity < 25F ? 25F : rocket.Velocity;
								transform.Translate(toDirection * (velocity * Time.deltaTime * 1.5F));
						}	
				}

				yield return null;
		}

		/// <summary>
		/// 奖品碰撞到了火箭.
		/// </summary>
		/// <param name="other">Other.</param>
		void OnTriggerEnter2D(Collider2D other)
		{
				if(_detectToFlyEnumerator != null)
				{
						StopCoroutine(_detectToFlyEnumerator);
				}

				SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/prizeGet");

				if(onGetPrize != null)
				{
						onGetPrize(this);
				}

				Destroy(gameObject);
		}
}
