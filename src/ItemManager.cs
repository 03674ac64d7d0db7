using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The items on the track.
/// </summary>
public class ItemManager : MonoBehaviour
{
	public static ItemManager Instance;
	
	/// <summary>
	/// The items on the track that are active.
	/// </summary>
	public List<ItemControl> activeItems = new List<ItemControl>();
	/// <summary>
	/// How fast the magnet pulls gold, in units per second.
	/// </summary>
	public float goldMoveSpeed = 20f;
	
	private void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// While isMove, moves each gold item within distance of the target toward it.
	/// </summary>
	public void SetGoldsMove(bool isMove, Transform target, float distance)
	{
		if (!isMove)
		{
			return;
		}
		for (int i = 0; i < activeItems.Count; i++)
		{
			Transform gold = activeItems[i].transform;
			if (activeItems[i].itemType == ItemControl.ItemType.Gold && Vector3.Distance(gold.position, target.position) < distance)
			{
				gold.position = Vector3.MoveTowards(gold.position, target.position, goldMoveSpeed * Time.deltaTime);
			}
		}
	}
}
