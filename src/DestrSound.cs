/*
 * Keeps the first object carrying this component alive across scene reloads and destroys any later
 * copies.
 */
using UnityEngine;

public class DestrSound : MonoBehaviour {
	
	public static GameObject me;
	
	void Awake()
	{
	    if (me == null) {
			me = this.gameObject;
	        DontDestroyOnLoad(me);
		} else {
			Destroy(this.gameObject);
		}
	}
}
