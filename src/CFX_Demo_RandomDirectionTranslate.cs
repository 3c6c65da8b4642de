/*
 * Moves the object each frame along a random direction chosen once at start. The direction is
 * masked by axis, offset by baseDir, and optionally given a gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity;
    private Vector3 dir;
    public float speed = 30.0f;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;

    private void Start()
    {
        // All components lie between 0 and 360, so the normalized direction never has negative
        // components.
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
        dir.Scale(axis);
        dir = dir + baseDir;
    }

    private void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity)
            transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
