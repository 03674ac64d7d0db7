using UnityEngine;

/// <summary>
/// The track's measures.
/// </summary>
public class GameScene : MonoBehaviour
{
	public static GameScene Instance;
	
	/// <summary>
	/// The horse's x stays within this distance of the road's middle.
	/// </summary>
	public float roadHalfSize = 5f;
	public float warnningLine = 0.5f;
	
	private void Awake()
	{
		Instance = this;
	}
}
