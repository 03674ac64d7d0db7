using UnityEngine;

/// <summary>
/// An item on the track.
/// </summary>
public class ItemControl : MonoBehaviour
{
	public enum ItemType
	{
		Gold,
		Boom,
	}
	
	public ItemType itemType;
}
