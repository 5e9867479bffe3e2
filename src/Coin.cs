/*
 * Adds one coin to the player on contact, then destroys itself so it is counted once.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "Player"){
			Player.main.AddCoin();
			Destroy(this.gameObject);
		}
	}
}
