using UnityEngine;

public class RocketExplode : MonoBehaviour {

	public RocketExplode() {}
	/// <summary>
	/// Removes the explosion object when its end is signalled.
	/// </summary>
	public void onEnd(){
        Destroy(gameObject);
    }
}
