/*
 * Destroys its own game object whenever something calls onEnd on it.
 */
using UnityEngine;

public class RocketExplode : MonoBehaviour {

	public void onEnd(){
        Destroy(gameObject);
    }
}
