using UnityEngine;

/// <summary>
/// Touching it has no effect.
/// </summary>
public class Gift : MonoBehaviour {

	public GameObject prefab;

	void OnTriggerEnter2D(Collider2D col) {
	}
}
