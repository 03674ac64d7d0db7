using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where the rival horses appear.
/// </summary>
public class NpcCarManager : MonoBehaviour
{
	public static NpcCarManager Instance;
	
	/// <summary>
	/// The lanes' x, inside the road.
	/// </summary>
	public List<float> npcCarGeneratePosX = new List<float> { -3f, 0f, 3f };
	/// <summary>
	/// How far ahead of the player a rival appears.
	/// </summary>
	public float npcCarWithPos = 30f;
	
	private void Awake()
	{
		Instance = this;
	}
}
