/*
 * Per-item tech data: id, current level and a perLevelUp value.
 */
using UnityEngine;

public struct TechItemInfo
{
	public int id;
	public int level;
	public float perLevelUp;
}
