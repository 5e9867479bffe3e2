/*
 * Slides the object along the x axis between start and end, reversing when within 0.2 units of the
 * current target, and draws that path as gizmos when showGizmo is set.
 */
using UnityEngine;

public class Moveable : MonoBehaviour
{
	private void Start()
	{
		base.tag = "Moveable";
		// Speed is shared by every instance, so only the first to start while it is zero writes
		// it.
		if (Moveable.Speed == 0f)
		{
			Moveable.Speed = this.speed * Time.deltaTime * 10f * Mathf.Clamp(this.end - base.transform.position.x, -1f, 1f);
		}
	}

	private void Update()
	{
		if (this.move)
		{
			// The clamp gives direction and slows the final unit: end 5 with x 4.5 gives a factor
			// of 0.5.
			this.velocity = this.speed * Time.deltaTime * 10f * Mathf.Clamp(this.end - base.transform.position.x, -1f, 1f);
			base.transform.Translate(this.velocity, 0f, 0f);
			if (Mathf.Abs(base.transform.position.x - this.end) < 0.2f)
			{
				this.move = !this.move;
				return;
			}
		}
		else
		{
			this.velocity = this.speed * Time.deltaTime * 10f * Mathf.Clamp(this.start - base.transform.position.x, -1f, 1f);
			base.transform.Translate(this.velocity, 0f, 0f);
			if (Mathf.Abs(base.transform.position.x - this.start) < 0.2f)
			{
				this.move = !this.move;
			}
		}
	}

	private void OnDrawGizmos()
	{
		if (this.showGizmo)
		{
			Vector3 startPoint = new Vector3(this.start, base.transform.position.y, base.transform.position.z);
			Vector3 endPoint = new Vector3(this.end, base.transform.position.y, base.transform.position.z);
			Gizmos.DrawCube(startPoint, Vector3.one / 10f);
			Gizmos.DrawCube(endPoint, Vector3.one / 10f);
			Gizmos.DrawLine(startPoint, endPoint);
		}
	}

	public float start;

	public float end;

	public bool showGizmo;

	/// <summary>
	/// Defaults to false, so motion first heads toward start.
	/// </summary>
	[HideInInspector]
	public bool move;

	public float speed = 10f;

	public float velocity;

	public static float Speed;
}
