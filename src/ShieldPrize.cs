/*
 * A Prize whose collect callback is registered but does nothing.
 */
using UnityEngine;

public class ShieldPrize : Prize
{
	public void Awake(){
		base.Awake();
		onGetPrize = _onGetPrize;
	}

	void _onGetPrize (Prize p){
		
	}
}
