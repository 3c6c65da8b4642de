using UnityEngine;

/// <summary>
/// Spins the object about Z at rotateSpeed degrees per second.
/// </summary>
public class CrossThunder : MonoBehaviour
{
	public float rotateSpeed = 30f;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime));
	}
}
