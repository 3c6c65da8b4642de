/*
 * A new protection circle destroys every previously registered circle in Awake. It registers
 * itself in Start, asks the rocket for protectTime of protection, and destroys itself once that
 * many seconds pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProtectCircle : MonoBehaviour 
{
    public float protectTime = 0f;
    private static List<ProtectCircle> _protectCircles = new List<ProtectCircle>(); 

	void Awake () 
    {
        List<ProtectCircle> ps = new List<ProtectCircle>();
        for (int i = 0; i < _protectCircles.Count; i++)
        {
            if (_protectCircles[i] != null)
                ps.Add(_protectCircles[i]);
        }
        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i] != null)
                Destroy(ps[i].gameObject);
        }
	}

    void OnDestroy() 
    {
        _protectCircles.Remove(this);
    }

    void Start() 
    {
        // Registering here rather than in Awake keeps the circle out of its own cleanup, and lets
        // the spawner set protectTime after Instantiate before it is read.
        _protectCircles.Add(this);
        StartCoroutine(_work());       
    }

    private IEnumerator _work() 
    {
        Rocket.ShareRocket.ProtectRocket(protectTime);
        yield return new WaitForSeconds(protectTime);
        Destroy(gameObject);
    }
}
