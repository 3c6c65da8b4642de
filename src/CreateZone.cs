/*
 * Splits a square zone, width units wide, into a sliceSize by sliceSize grid and hands out random
 * free cell centres, reserving each one unless isUsing is false. Objects registered with the zone
 * are destroyed with it, after which onDestroyZone reports the zone.
 */
using UnityEngine;
using System.Collections.Generic;
public class CreateZone : MonoBehaviour {
	
	public delegate void OnDestroyZone(CreateZone zone);
	public OnDestroyZone onDestroyZone;
	public static float width = 85;
	public static int sliceSize = 7;
	public int row,col;
	private List<GameObject> _holdGameObjects = new List<GameObject>();
	private List<int> _itemIndexs = new List<int>();
	void Awake()
	{
		for(int i=0;i<sliceSize*sliceSize;i++)
		{
			_itemIndexs.Add(i);
		}
	}
	
	
	void OnDestroy()
	{
		for(int i=0;i<_holdGameObjects.Count;i++)
		{
			if(_holdGameObjects[i] == null)
			{
				continue;
			}
			Destroy(_holdGameObjects[i].gameObject);
		}
		if(onDestroyZone != null){
			onDestroyZone(this);
		}
	}
	
	public void AddHoldGameObject(GameObject o)
	{
		_holdGameObjects.Add(o);
	}
	
	public Vector3 getRandomItemPosition(bool isUsing=true)
	{
		if(_itemIndexs.Count == 0)
		{
			Debug.LogWarning("Has not items");
			return Vector3.zero;
		}
		
		int index = Random.Range(0,_itemIndexs.Count);
		int itemIndex = _itemIndexs[index];
		if(isUsing){
			_itemIndexs.RemoveAt(index);
		}
		
		float itemWidth = CreateZone.width / CreateZone.sliceSize;
		int sliceRow = itemIndex / CreateZone.sliceSize;
		int sliceCol = itemIndex % CreateZone.sliceSize;
		
		Vector3 position = Vector3.zero;
		// Row 0 is the top row. With width 85 and sliceSize 7, cells are about 12.14 wide; index
		// 10 is row 1, column 3, so x equals the zone centre and y is about 24.29 above it.
		position.x = this.transform.position.x - CreateZone.width/2+(itemWidth*sliceCol) + itemWidth/2;
		position.y = this.transform.position.y + CreateZone.width/2-(itemWidth*sliceRow)-itemWidth/2;
		return position;
	}
	
	public float itemWidth()
	{
		return CreateZone.width / CreateZone.sliceSize;
	}
	
	public int getEmptyItemCount()
	{
		return _itemIndexs.Count;
	}
}
