/*
 * Callback type for collisions that carries the other object and a value, which defaults to 5 when
 * the caller leaves it out.
 */
using UnityEngine;

public delegate void OnCollision(GameObject o, int value = 5);
