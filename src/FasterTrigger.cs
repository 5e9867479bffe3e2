/*
 * Sets the shared Player.faster flag while the player is inside this trigger, which makes the
 * camera scroll four times faster.
 */
using UnityEngine;

public class FasterTrigger : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag == "Player")
		{
			Player.faster = true;
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if(c.tag == "Player")
		{
			Player.faster = false;
		}
	}
}
