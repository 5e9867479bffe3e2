using UnityEngine;

/// <summary>
/// Has empty Start and Update, so it does nothing on its own.
/// </summary>
public class BorderDestroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
