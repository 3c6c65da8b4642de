/*
 * Heals the rocket by fixValue, truncated to int, when collected.
 */
using UnityEngine;

public class FixPrize : Prize {

	public float fixValue;

	public void Awake() {
		base.Awake ();
		onGetPrize = _onGetPrize;
	}

	private void _onGetPrize(Prize p) {
		Rocket.ShareRocket.addHP ((int)fixValue);
	}
}
