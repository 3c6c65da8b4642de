/*
 * A prize that, when collected, spawns a protection circle parented to the rocket. The circle
 * lasts 5 plus valueProtectTime seconds; for example, 3 gives 8.
 */
using UnityEngine;

public class ProtectPrize : Prize 
{
    public GameObject protectCirclePrefabs;

    public void Awake() 
    {
        base.Awake();
        onGetPrize = _onGetPrize;
    }

    private void _onGetPrize(Prize p)
    {
        GameObject g = Instantiate(protectCirclePrefabs);
        g.GetComponent<ProtectCircle>().protectTime = 5 + Rocket.ShareRocket.valueProtectTime;
        g.transform.SetParent(Rocket.ShareRocket.transform);
        g.transform.position = Rocket.ShareRocket.transform.position;
    }
}
