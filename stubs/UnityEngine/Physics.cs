// Stand-in for Unity's engine (UnityEngine): colliders. StandInLoop sends their trigger messages.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>
	/// A box of the given center and size, placed at its object's position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 distance = transform.position + center - other.transform.position - other.center;
			Vector3 reach = (size + other.size) / 2;
			return Mathf.Abs(distance.x) < reach.x && Mathf.Abs(distance.y) < reach.y && Mathf.Abs(distance.z) < reach.z;
		}
	}
}
