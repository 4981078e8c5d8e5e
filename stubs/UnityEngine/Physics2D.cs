// Unity engine stand-in: 2D physics parts (Collider2D, BoxCollider2D, Rigidbody2D); no simulation, trigger contacts come from the host.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Rigidbody2D : Component
	{
		public void AddForce(Vector2 force) { }
	}
}
