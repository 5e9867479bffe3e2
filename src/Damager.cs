/*
 * Sends the player the "Damaged" message on contact, which ends the run.
 */
using UnityEngine;

public class Damager : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D c){
		if(c.tag == "Player"){
			Player.main.SendMessage("Damaged");
		}
	}

}
