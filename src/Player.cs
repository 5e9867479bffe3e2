/*
 * Runs the ball, the menus and the saved progress for one scene load. Start restores coins, gifts,
 * sound, colour options and the high score from PlayerPrefs, then wires up the GUI. The run starts
 * when the rigidbody stops being kinematic, in Play or in Start when again is set. Damaged makes
 * it kinematic again, which ends the run. Static fields carry data to other scripts and across
 * Application.LoadLevel reloads; again, helpEn and settingsEn choose what the reloaded scene opens
 * with.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	/// <summary>
	/// Copied every Update so chunks can measure distance to the player without a reference.
	/// </summary>
	public static Vector3 position;
	public static bool faster = false;
	public static Player main;
	public Transform cameraObject;
	public bool useAccel = false;
	public GameObject touch;
	public float speed = 10f;
	public GameObject gameOverGUI;
	public static bool again;
	public static bool helpEn;
	public static bool settingsEn;
	public float cameraSpeed = 0.8f;
	public float cameraMultiplier = 0.01f;
	public float maxCameraSpeed = 2f;
	/// <summary>
	/// Chunks entered this run, shown as the score; reset in Start because statics survive reloads.
	/// </summary>
	public static int Count;
	int coins;
	int gifts;
	public DrawText countGUI;
	public DrawText count2GUI;
	public DrawText coinsGUI;
	bool gameOver;
	public GameObject settings;
	public GameObject[] helps;
	public DrawTexture[] colors;
	public Transform[] objects;
	GameObject gui;
	public Transform shopGUI;
	public Transform colorSelecter;
	bool soundOn = true;
	bool randomcolors = true;
	public Transform randomcolorToggle;
	int record;
	Transform trails;
	bool useFollow = true;
	public LayerMask mask;
	public DrawText giftsMenu;
	public DrawText giftsReal;
	public DrawText soundToggler;
	public AudioSource aud;
	public GameObject slowmoObj;
	public GameObject spedObj;
	public DrawTexture slowmoTex;
	public DrawTexture spedTex;
	/// <summary>
	/// Time.time when slow motion started, where 0 means inactive; spedSec works the same way for
	/// the speed boost.
	/// </summary>
	float timeSec;
	float spedSec;
	float startwidth_slowMo;
	float startwidth_sped;
	int currHelp;

	void Start () {
		if(transform.childCount > 0){
			trails = transform.GetChild(0);
		}
		if(PlayerPrefs.HasKey("coins")){
			coins = PlayerPrefs.GetInt("coins");
		}
		if(PlayerPrefs.HasKey("gifts")){
			gifts = PlayerPrefs.GetInt("gifts");
		}

		aud = GameObject.FindWithTag("AudioMusic").audio;

		if(PlayerPrefs.HasKey("sound")){
			soundOn = PlayerPrefs.GetInt("sound") == 1;
		}

		if(soundOn){
			aud.volume = 1;
			soundToggler.enabled = false;
		} else {
			aud.volume = 0;
			soundToggler.enabled = true;
		}

		if(PlayerPrefs.HasKey("rndcol")){
			randomcolors = PlayerPrefs.GetInt("rndcol") == 1;
		}

		randomcolorToggle.FindChild("tex").gameObject.SetActive(randomcolors);
		// With random colours on, a random swatch is picked on every load. Otherwise the saved
		// colour is restored, and the selector moves to the swatch that matches it exactly.
		if(PlayerPrefs.HasKey("colorR") || randomcolors){
			if(randomcolors){
				DrawTexture d = colors[UnityEngine.Random.Range(0, colors.Length)];
				colorSelecter.position = d.transform.position;
				cameraObject.camera.backgroundColor = new Color(d.color.r, d.color.g, d.color.b);
			} else {
				Color save = new Color(
					PlayerPrefs.GetFloat("colorR"),
					PlayerPrefs.GetFloat("colorG"),
					PlayerPrefs.GetFloat("colorB")
				);
				cameraObject.camera.backgroundColor = save;
				foreach(DrawTexture t in colors){
					if(t.color == save)
					{
						colorSelecter.position = t.transform.position;
					}
				}
			}
		}


		// Statics outlive the reload, so run state is reset here.
		Count = 0;
		faster = false;
		main = this;
		gameOverGUI = GameObject.FindWithTag("GameOverGUI");
		count2GUI = gameOverGUI.transform.FindChild("count").GetComponent<DrawText>();
		gameOverGUI.SetActive(false);
		countGUI = GameObject.FindWithTag("Count").GetComponent<DrawText>();
		gui = GameObject.FindWithTag("GUI");
		if(PlayerPrefs.HasKey("Record")){
			countGUI.font = 54;
			countGUI.text = "High score :\n" + PlayerPrefs.GetInt("Record");
			record = PlayerPrefs.GetInt("Record");
		} else {
			countGUI.gameObject.SetActive(false);
		}

		giftsReal.gameObject.SetActive(false);
		giftsMenu.gameObject.SetActive(true);
		giftsReal.text = gifts.ToString();
		giftsMenu.text = gifts.ToString();
		// Set by Replay so the reloaded scene starts playing without the menu.
		if(again)
		{
			countGUI.font = 120;
			rigidbody2D.isKinematic = false;
			gui.SetActive(false);
			countGUI.gameObject.SetActive(true);
			again = false;

			giftsMenu.gameObject.SetActive(false);
			giftsReal.gameObject.SetActive(true);
		}
		// helpEn and settingsEn are set by Help and Settings after game over, so the reloaded scene
		// opens that panel.
		if(helpEn)
		{
			helpEn = false;
			Help();
		}
		if(settingsEn)
		{
			settingsEn = false;
			Settings();
		}

		CoinsTex();
	}

	public void SoundToggle(){
		soundOn = !soundOn;
		if(soundOn){
			aud.volume = 1;
			soundToggler.enabled = false;
		} else {
			aud.volume = 0;
			soundToggler.enabled = true;
		}
		PlayerPrefs.SetInt("sound", soundOn ? 1 : 0);
	}

	void ClearData(){
		PlayerPrefs.DeleteAll();
		// OnDisable saves coins and gifts as the level unloads, so they are cleared here too.
		coins = 0;
		gifts = 0;
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// The coin label shifts left as digits are added: 5 gives 842, 42 gives 823, 150 gives 801 and
	/// 1200 gives 779. Later checks overwrite earlier ones.
	/// </summary>
	void CoinsTex() {
		coinsGUI.text = coins.ToString();
		if(coins < 10){
			coinsGUI.GetComponent<DrawTexture>().X = 842f;
		}
		if(coins >= 10){
			coinsGUI.GetComponent<DrawTexture>().X = 823f;
		}
		if(coins > 99){
			coinsGUI.GetComponent<DrawTexture>().X = 801f;
		}
		if(coins > 999){
			coinsGUI.GetComponent<DrawTexture>().X = 779f;
		}
	}

	public void AddCoin(){
		coins++;
		CoinsTex();
	}

	public void AddGift(){
		gifts++;
		giftsReal.text = gifts.ToString();
		giftsMenu.text = gifts.ToString();
	}

	/// <summary>
	/// The bar width is captured only when the boost is inactive, so a refresh mid-boost does not
	/// store a shrunken width. Each call restarts the 10-second timer.
	/// </summary>
	public void SetBoost(boostType BoostType){
		if(BoostType == boostType.slowTime){
			if(timeSec == 0f)
			{
				startwidth_slowMo = slowmoTex.Width;
			}
			Time.timeScale = 0.5f;
			// At half speed, a 0.01 fixed step still runs physics every 0.02 real seconds.
			Time.fixedDeltaTime = 0.01f;
			timeSec = Time.time;
			slowmoObj.SetActive(true);
		}
		if(BoostType == boostType.speed){
			if(spedSec == 0f)
			{
				startwidth_sped = spedTex.Width;
			}
			spedSec = Time.time;
			spedObj.SetActive(true);
		}
	}

	/// <summary>
	/// Negative prices succeed without charging. Otherwise, with 30 coins, Buy(20) leaves 10 and
	/// saves it, while Buy(40) returns false.
	/// </summary>
	public bool Buy(int c) {
		int cost = Mathf.Abs(c);
		if(c < 0){
			return true;
		}
		if(cost <= coins){
			coins -= c;
			CoinsTex();
			PlayerPrefs.SetInt("coins", coins);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Player skins swap the sprite. Other skins activate obj2 and deactivate every other entry in
	/// objects.
	/// </summary>
	public void SetSkin(Skin s) {
		if(s == null){
			return;
		}
		if(s.Type == Skin.type.player){
			GetComponent<SpriteRenderer>().sprite = s.tex;
		} else {
			s.obj2.SetActive(true);
			foreach(Transform obj in objects){
				if(obj != s.obj2.transform && obj != null){
					obj.gameObject.SetActive(false);
				}
			}
		}
	}

	void Exit() {
		Application.LoadLevel(Application.loadedLevel);
	}

	void Play()
	{
		countGUI.font = 120;
		rigidbody2D.isKinematic = false;
		countGUI.gameObject.SetActive(true);
		gui.SetActive(false);

		giftsMenu.gameObject.SetActive(false);
		giftsReal.gameObject.SetActive(true);
	}

	/// <summary>
	/// After game over, the scene is reloaded with helpEn set so the fresh scene opens help;
	/// otherwise help opens on its first page.
	/// </summary>
	void Help()
	{
		if(gameOver){
			helpEn = true;
			Application.LoadLevel(Application.loadedLevel);
			return;
		}
		countGUI.gameObject.SetActive(false);
		gui.SetActive(false);
		currHelp = 0;
		helps[0].SetActive(true);
	}

	/// <summary>
	/// Past the last page, the menu returns, and the high score label shows only if a record is
	/// saved.
	/// </summary>
	void HelpNext() {
		helps[currHelp].SetActive(false);
		if(currHelp < helps.Length - 1){
			currHelp++;
			helps[currHelp].SetActive(true);
		} else {
			currHelp = 0;
			gui.SetActive(true);
			countGUI.gameObject.SetActive(PlayerPrefs.HasKey("Record"));
		}
	}

	/// <summary>
	/// Saves progress and restores normal time on reload, so slow motion does not carry into the
	/// next scene.
	/// </summary>
	void OnDisable(){
		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.SetInt("gifts", gifts);
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Stores the components separately so Start can rebuild the colour.
	/// </summary>
	void colorSet(DrawTexture t)
	{
		cameraObject.camera.backgroundColor = t.color;
		colorSelecter.position = t.transform.position;
		PlayerPrefs.SetFloat("colorR", t.color.r);
		PlayerPrefs.SetFloat("colorG", t.color.g);
		PlayerPrefs.SetFloat("colorB", t.color.b);
	}

	void Shop()
	{
		countGUI.gameObject.SetActive(false);
		gui.SetActive(false);
		shopGUI.gameObject.SetActive(true);
	}

	void ShopBack()
	{
		countGUI.gameObject.SetActive(true);
		gui.SetActive(true);
		shopGUI.gameObject.SetActive(false);
	}

	void Settings()
	{
		if(gameOver){
			settingsEn = true;
			Application.LoadLevel(Application.loadedLevel);
			return;
		}
		countGUI.gameObject.SetActive(false);
		gui.SetActive(false);
		settings.SetActive(true);
	}

	void SettingsBack()
	{
		settings.SetActive(false);
		gui.SetActive(true);
		countGUI.gameObject.SetActive(PlayerPrefs.HasKey("Record"));
	}

	void colorRandomToggle(DrawTexture t)
	{
		randomcolors = !randomcolors;
		randomcolorToggle.FindChild("tex").gameObject.SetActive(randomcolors);
		PlayerPrefs.SetInt("rndcol", randomcolors ? 1 : 0);
	}

	/// <summary>
	/// The kinematic check ignores damage before Play and repeated hits after game over.
	/// </summary>
	void Damaged () {
		if(rigidbody2D.isKinematic) return;
		rigidbody2D.isKinematic = true;
		if(record < Count)
		{
			record = Count;
		}
		countGUI.font = 54;
		countGUI.text = "High score :\n" + record;
		count2GUI.text = Count.ToString();
		PlayerPrefs.SetInt("Record", record);
		gameOverGUI.SetActive(true);
		gameOver = true;
	}

	void Replay() {
		again = true;
		Application.LoadLevel(Application.loadedLevel);
	}

	void Update () {
		position = transform.position;

		// The body is kinematic in the menu and after game over, so no input, boosts or camera
		// scrolling run then.
		if(rigidbody2D.isKinematic) return;

		if(timeSec > 0f){
			// The bar shrinks linearly over 10 seconds. After 8 seconds time speeds back up: at 9
			// seconds the scale is 0.5 + 1/4 = 0.75, and at 10 seconds it resets to 1.
			slowmoTex.Width = (1f - ((Time.time - timeSec)/10)) * startwidth_slowMo;
			if(Time.time - timeSec > 8)
			{
				if(Time.time - timeSec >= 10){
					Time.timeScale = 1;
					timeSec = 0f;
					Time.fixedDeltaTime = 0.02f;
					slowmoTex.Width = startwidth_slowMo;
					slowmoObj.SetActive(false);
				} else {
					Time.timeScale = Mathf.Max(0.5f + (((Time.time - timeSec) - 8)/4), 0.1f);
				}
			}
		}

		float speedMult = 1;
		// The speed boost triples the touch push and makes the camera chase the ball instead of
		// scrolling. A gap over 1 closes by 4 × deltaTime of itself per frame; a smaller gap snaps
		// shut.
		if(spedSec > 0f){
			speedMult = 3f;
			spedTex.Width = (1f - ((Time.time - spedSec)/10)) * startwidth_sped;
			if(Time.time - spedSec >= 10){
				useFollow = true;
				spedSec = 0f;
				spedTex.Width = startwidth_sped;
				spedObj.SetActive(false);
			} else {
				useFollow = false;
				float dif = transform.position.y - cameraObject.position.y;
				cameraObject.position += new Vector3(0, Mathf.Abs(dif) > 1f ? (dif * Time.deltaTime * 4) : dif);
			}
		}

		bool moving = false;
		Vector2 velocity = rigidbody2D.velocity;
		ground(ref velocity);
		if(useAccel)
		{
			float sp = Input.acceleration.x;
			if(Mathf.Abs(sp) > 0.1f)
			{
				rigidbody2D.velocity = new Vector2(sp * Time.deltaTime * (speed + 100) * 1.5f * Time.fixedDeltaTime * 500f, velocity.y);
			} else {
				rigidbody2D.velocity = new Vector2(velocity.x * (1 - Time.deltaTime * 20), velocity.y);
			}
			moving = sp != 0;
		} else {
			if(Input.GetMouseButton(0))
			{
				moving = true;
				Vector3 clickPos = Input.mousePosition;
				// Touching the right half pushes right and the left half pushes left. When already
				// moving the other way, a smaller impulse brakes instead of reversing at once.
				// Dividing by timeScale keeps control steady in slow motion: speed 10 × 0.02 / 1 =
				// 0.2 normally, and 10 × 0.01 / 0.5 = 0.2.
				if(clickPos.x > Screen.width / 2)
				{
					if(velocity.x < 0){
						rigidbody2D.velocity += new Vector2((Time.fixedDeltaTime * speed / 1.5f * speedMult) * (1 / Time.timeScale), 0);
					} else {
						rigidbody2D.velocity = new Vector2((speed * speedMult) * Time.fixedDeltaTime * (1 / Time.timeScale), velocity.y);
					}
				} else {
					if(velocity.x > 0){
						rigidbody2D.velocity += new Vector2((- (Time.fixedDeltaTime * speed) / 1.5f * speedMult) * (1 / Time.timeScale), 0);
					} else {
						rigidbody2D.velocity = new Vector2((-speed * Time.fixedDeltaTime * speedMult) * (1 / Time.timeScale), velocity.y);
					}
				}
			} else {
				// Without touch, horizontal speed decays by (1 - 20 × deltaTime), for example by
				// ×0.68 per frame at 60 fps.
				rigidbody2D.velocity = new Vector2(velocity.x * (1 - Time.deltaTime * 20), velocity.y);
				moving = false;
			}
		}

		// An idle ball standing on a platform within 2 units is carried by it.
		if(!moving){
			RaycastHit2D ray = Physics2D.Raycast(transform.position, -Vector2.up, 2);
			if(ray.rigidbody != null)
			{
				if(ray.collider.tag == "Moveable")
				{
					// An idle ball on a platform is carried along at the platform's shared speed.
					velocity.x = ray.transform.GetComponent<Moveable>().move ? Moveable.Speed : -Moveable.Speed;
					rigidbody2D.velocity = velocity;
				}
			}
		}

		rigidbody2D.angularVelocity = 0;

		if(useFollow){
			// Rounding makes the scroll step: the default 0.8 rounds to 1 and grows 0.01 per
			// second, reaching 2 once it passes 1.5 after about 70 seconds.
			float speedCam = Mathf.Round(cameraSpeed);

			if(faster){
				cameraObject.Translate(0, -Time.deltaTime * speedCam * 4, 0);
			} else{
				cameraObject.Translate(0, -Time.deltaTime * speedCam, 0);
			}

			if(maxCameraSpeed > cameraSpeed){
				cameraSpeed += Time.deltaTime * cameraMultiplier;
			}
		}

		countGUI.text = Count.ToString();
		coinsGUI.text = coins.ToString();
		if(coins < 10){
			coinsGUI.GetComponent<DrawTexture>().X = 842f;
		}
		if(coins >= 10){
			coinsGUI.GetComponent<DrawTexture>().X = 823f;
		}
		if(coins > 99){
			coinsGUI.GetComponent<DrawTexture>().X = 801f;
		}
		if(coins > 999){
			coinsGUI.GetComponent<DrawTexture>().X = 779f;
		}

		// The first child spins only while the ball is moving.
		if(trails != null)
			if(rigidbody2D.velocity.magnitude > 0.1f)
				trails.Rotate(0,0, Time.deltaTime * 1000);
	}

	/// <summary>
	/// Uses a 0.2-unit ray and matches the collider's name, unlike the tag check in Update.
	/// </summary>
	bool ground(ref Vector2 vel)
	{
		RaycastHit2D bottom = Physics2D.Raycast(transform.position, Vector3.down, 0.2f);
		bool gr = false;
		if(bottom.collider != null && bottom.collider.name == "Moveable"){
			gr = true;
			// The platform velocity is scaled by 96 into the caller's velocity, which is passed by ref.
			vel.x = bottom.collider.GetComponent<Moveable>().velocity * 96;
		}
		return gr;
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		// Spawns the touch effect at the first contact point of solid collisions.
		if(!c.collider.isTrigger)
		{
			if(c.contacts.Length > 0){
				Instantiate(touch, c.contacts[0].point, Quaternion.identity);
			}
		}
	}
}
