// Stand-in for the Unity engine: the built-in components and assets the scripts use. Physics is
// plain: a body moves by its velocity, without gravity; contacts come from the host; a raycast finds nothing.
namespace UnityEngine
{
	public class Camera : Component
	{
		public Color backgroundColor;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A blank placeholder named after what it shows.</summary>
	public class Sprite : Object
	{
	}

	/// <summary>A blank placeholder named after what it shows.</summary>
	public class Texture2D : Object
	{
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D
	{
		public Rigidbody2D rigidbody;
		public Collider2D collider;
		public Transform transform;
	}

	public static class Physics2D
	{
		/// <summary>There is no collision detection here, so nothing is hit.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D();
	}
}
