/*
 * Builds one level segment and keeps it in step with the player. On Start it picks one border at
 * random from one of three groups: damage, normal or moveable. It destroys every other border and
 * strips most pickups from a kept normal border. Each frame it recolours the kept border when the
 * camera background changes. It spawns the next segment from a Resources prefab at nextPos once
 * the player comes within distance. After that neighbour exists, it destroys itself once the
 * player is below it and more than 20 units away. It reads Player.main, Player.position and
 * Player.Count, and adds to Player.Count the first time the player enters it.
 */
using UnityEngine;
using System;

public class Chunk : MonoBehaviour {

	/// <summary>
	/// Name of the prefab under Resources that MakeChunk loads for the next segment.
	/// </summary>
	public string resourceName = "Chunk";
	public Transform nextPos;
	public int distance = 30;
	public GameObject[] normalBorders;
	public GameObject[] damageBorders;
	public GameObject[] moveablesBorders;
	/// <summary>
	/// Damage-border threshold: a roll of 0..99 at or below ver keeps a damage border, so 10 gives
	/// 11 in 100, and deeper chunks raise it.
	/// </summary>
	int ver = 10;
	int moveableN = 10;
	/// <summary>
	/// Set once this chunk has spawned its neighbour; it stops further spawning and allows
	/// self-destruction.
	/// </summary>
	bool makeNeigh;
	Camera cam;
	/// <summary>
	/// Colours saved in Start so Update can restore them when the background stops being grey.
	/// </summary>
	Color normColor;
	Color damColor;
	/// <summary>
	/// Makes this chunk count toward Player.Count only once.
	/// </summary>
	bool entered;
	Color old;

	void Start () {
		// Depth raises damage odds: y = -100 gives ver 30 (31 in 100), y = -600 gives ver 40 (41
		// in 100).
		if(this.transform.position.y < -50){
			ver = 30;
		}
		if(this.transform.position.y < -500){
			ver = 40;
		}
		cam = Player.main.cameraObject.camera;
		Color bg = cam.backgroundColor;
		Color newBg = new Color(0.78f, 0.78f, 0.78f);
		// A background with equal r, g and b counts as grey, and kept borders are then tinted
		// light grey instead of their own colour.
		bool greyscale = bg.r == bg.g && bg.g == bg.b;
		System.Random r = new System.Random(UnityEngine.Random.seed + UnityEngine.Random.Range(-100, 100));
		// Rolls above ver pick a normal or moveable border; the rest pick a damage border.
		if(r.Next(0, 100) > ver){
			foreach(GameObject go in damageBorders){
				Destroy(go);
			}
			// Range(0, 20) yields 0..19, so values 11..19 (9 in 20) choose a moveable border, and
			// only after the player has entered more than 10 chunks.
			if(UnityEngine.Random.Range(0, 20) > moveableN && Player.Count > 10){
				foreach(GameObject go in normalBorders){
	                Destroy(go);
				}
				// Exactly one border of the group survives; the others are destroyed and nulled so
				// Update's null checks skip them.
				int num = r.Next(0, moveablesBorders.Length);
				for(int i = 0; i < moveablesBorders.Length; i++)
				{
					if(num != i){
						Destroy(moveablesBorders[i]);
						moveablesBorders[i] = null;
					} else {
						normColor = moveablesBorders[i].GetComponent<SpriteRenderer>().color;
						if(greyscale && moveablesBorders[i].GetComponent<SpriteRenderer>() != null){
							moveablesBorders[i].GetComponent<SpriteRenderer>().color = newBg;
						}
					}
				}
			} else {
				foreach(GameObject go in moveablesBorders){
					Destroy(go);
				}
				int num = r.Next(0, normalBorders.Length);
				for(int i = 0; i < normalBorders.Length; i++)
				{
					if(num != i){
						Destroy(normalBorders[i]);
						normalBorders[i] = null;
					} else {
						// The coin survives only on 0 or 1, 2 in 15; the gift survives 2 in 80.
						if(UnityEngine.Random.Range(0, 15) > 1){
							Destroy(normalBorders[i].transform.FindChild("Coin").gameObject);
						}
						if(UnityEngine.Random.Range(0, 80) > 1){
							Destroy(normalBorders[i].transform.FindChild("Gift").gameObject);
						}
						// On 44 of 50 rolls both boosts are removed; otherwise one is removed, so
						// only TimeSlow or SpeedMult remains.
						if(UnityEngine.Random.Range(0, 50) > 5){
							Destroy(normalBorders[i].transform.FindChild("SpeedMult").gameObject);
							Destroy(normalBorders[i].transform.FindChild("TimeSlow").gameObject);
						} else {
							Destroy(normalBorders[i].transform.FindChild(UnityEngine.Random.Range(0, 2) != 1 ? "TimeSlow" : "SpeedMult").gameObject);
						}
						normColor = normalBorders[i].GetComponent<SpriteRenderer>().color;
						if(greyscale && normalBorders[i].GetComponent<SpriteRenderer>() != null){
							normalBorders[i].GetComponent<SpriteRenderer>().color = newBg;
						}
					}
				}
			}
		} else {
			foreach(GameObject go in moveablesBorders){
				Destroy(go);
			}
			foreach(GameObject go in normalBorders){
                Destroy(go);
			}
			int num = r.Next(0, damageBorders.Length);
			for(int i = 0; i < damageBorders.Length; i++)
			{
				if(num != i){
					Destroy(damageBorders[i]);
					damageBorders[i] = null;
				} else if(damageBorders[i].GetComponent<SpriteRenderer>() != null){
					normColor = damageBorders[i].GetComponent<SpriteRenderer>().color;
					if(greyscale){
						damageBorders[i].GetComponent<SpriteRenderer>().color = newBg;
					}
					// The "Tris" child has its own colour, saved in damColor and tinted
					// separately.
					foreach(Transform child in damageBorders[i].transform){
						if(child.name == "Tris")
						{
							damColor = child.GetComponent<SpriteRenderer>().color;
							if(greyscale){
								child.GetComponent<SpriteRenderer>().color = newBg;
							}
						}
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D c){
		if(!entered)
		if(c.tag == "Player")
		{
			Player.Count++;
			entered = true;
		}
	}

	void Update () {
		// Recolouring runs only on frames where the background differs from the last one seen.
		if(cam.backgroundColor != old)
		{
			old = cam.backgroundColor;
			Color bg = cam.backgroundColor;
			Color newBg = new Color(0.78f, 0.78f, 0.78f);
			Color newBgDark = new Color(0.2f, 0.2f, 0.2f);
			float threshold = 0.4f;
			bool greyscale = bg.r == bg.g && bg.g == bg.b;
			foreach(GameObject go in normalBorders)
			{
				if(go != null)
				{
					go.GetComponent<SpriteRenderer>().color = !greyscale ? normColor : newBg;
					// Bright grey backgrounds get dark grey borders. For example, bg 0.9 is above
					// 0.4, so newBgDark is used; bg 0.3 keeps the light newBg.
					if(greyscale && bg.r > threshold){
						go.GetComponent<SpriteRenderer>().color = newBgDark;
					}
				}
			}
			foreach(GameObject go in moveablesBorders)
			{
				if(go != null)
				{
					go.GetComponent<SpriteRenderer>().color = !greyscale ? normColor : newBg;
					if(greyscale && bg.r > threshold){
						go.GetComponent<SpriteRenderer>().color = newBgDark;
					}
				}
			}
			foreach(GameObject go in damageBorders)
			{
				if(go != null)
				{
					go.GetComponent<SpriteRenderer>().color = !greyscale ? normColor : newBg;
					if(greyscale && bg.r > threshold){
						go.GetComponent<SpriteRenderer>().color = newBgDark;
					}
					foreach(Transform child in go.transform){
						if(child.name == "Tris")
						{
							child.GetComponent<SpriteRenderer>().color = !greyscale ? damColor : newBg;
							if(greyscale && bg.r > threshold){
								child.GetComponent<SpriteRenderer>().color = newBgDark;
							}
						}
					}
				}
			}
		}
		// The neighbour is spawned only once, when the player gets within distance (30 by
		// default).
		if(!makeNeigh && Vector3.Distance(this.transform.position, Player.position) < distance){
			MakeChunk();
		}
		// Only a chunk that already spawned its neighbour can remove itself, so the chain of
		// segments is not cut.
		if(makeNeigh)
			if(this.transform.position.y > Player.position.y && Vector3.Distance(this.transform.position, Player.position) > 20){
				Destroy(this.gameObject);
			}
	}

	void MakeChunk(){
		GameObject go = Resources.Load<GameObject>(resourceName);
		Instantiate(go, nextPos.position, Quaternion.identity);
		makeNeigh = true;
	}


}
