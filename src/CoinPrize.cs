/*
 * Turns a collected prize into coins added through MainUIManager, then notifies the rocket.
 */
using UnityEngine;

public class CoinPrize : Prize {

	public float coin;
	
	
	public void Awake()
	{
		base.Awake();
		this.onGetPrize = _onGetPrize;
	}
	
	private void _onGetPrize(Prize p)
	{
		if(MainUIManager.ShareInstance != null)
		{
			MainUIManager.ShareInstance.AddCoin((int)coin);
			Rocket.ShareRocket.GetCoinCall();
		}
	}
}
