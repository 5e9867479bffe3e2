using UnityEngine;

/// <summary>
/// Adds one gift on player contact and removes itself so it cannot be collected twice.
/// </summary>
public class Gift : MonoBehaviour {

	public GameObject prefab;

	void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "Player"){
			Player.main.AddGift();
			Destroy(this.gameObject);
		}
	}
}
