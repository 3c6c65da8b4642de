/*
 * A prize whose pickup callback adds its configured oil amount to the shared rocket.
 */
using UnityEngine;

/// <summary>
/// 油奖励.
/// </summary>
public class OilPrize : Prize
{
		public float oil;
	
		public new void Awake()
		{
				base.Awake();

				onGetPrize = _onGetPrize;
		}

		private void _onGetPrize(Prize p)
		{
				Rocket.ShareRocket.AddOil(oil);
		}
}
