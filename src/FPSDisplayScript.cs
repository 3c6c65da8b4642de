using UnityEngine;
using System;

public class FPSDisplayScript : MonoBehaviour
{
    private long lastTime;
    private int count;

    // Use this for initialization
    void Start()
    {
        lastTime = DateTime.Now.Ticks;
    }

    // Update is called once per frame
    void Update()
    {
        count++;
        if (count % 2 == 0 && count != 0)
        {
            count = 0;
            long curTime = DateTime.Now.Ticks;
            // Ticks are 100 ns each and two frames are counted. Two frames over 500000 ticks gives
            // 20000000/500000 = 40 fps.
            Debug.Log(1f / ((curTime - lastTime) / 20000000f));
            lastTime = curTime;
        }
    }
}
