/*
 * Plain data types that describe a rocket part by slot type and id. They also hold the force,
 * angular velocity and drop-out flag of a working part.
 */
using UnityEngine;

public enum RocketItemType
{
	Head,
	Body,
	Tail,
	HeadPusher,
	Pusher,
	Empennage,
	Robot,
	Tyre,
	None
}

public struct RocketItemInfo
{
	public RocketItemType itemType;

	public int id;
}

public struct RocketItemWorkInfo
{
	public float force;
	public float angleVelocity;
	public bool isWaitDropOut;
}
