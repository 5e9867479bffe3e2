/*
 * Builds a scene entirely from code: either the ball game or a page of GUI widgets that report to
 * a logging Receiver. Start keeps the chosen builder in Engine.levelBuilder, builds once and runs
 * one frame. Engine.Step calls that builder again after clearing the scene when a load is pending,
 * so each builder must create everything from nothing. Small helpers each create or decorate one
 * GameObject and return it, which lets calls nest. Most buttons send their mouseUp broadcast to
 * the ball by method name.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds what the engine's level and prefabs hold, with blank placeholder art
/// named after what it shows.
/// </summary>
public static class Levels
{
	/// <summary>Builds the level (again on every reload) and runs its first frame.</summary>
	public static void Start(string level, bool accel, int seed)
	{
		// The seed is set before anything is built or stepped, so random values drawn from the
		// first frame on repeat for the same seed.
		UnityEngine.Random.seed = seed;
		// Any level name other than "widgets" builds the game; the lambda captures accel, so a
		// reload keeps the same input mode.
		Engine.levelBuilder = level == "widgets" ? Widgets : () => Game(accel);
		Engine.levelBuilder();
		// This first step gives the new scripts their Start and first Update and fills
		// Engine.draws before the host reads any command.
		Engine.Step();
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the local position, so x and y are relative to the parent, or
		// world coordinates when there is none.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>An image; given a function, a button whose mouseUp broadcast calls it on the receiver.</summary>
	static DrawTexture Image(GameObject go, string texture, float x, float y, float width, float height, GameObject receiver = null, string function = null)
	{
		DrawTexture d = go.AddComponent<DrawTexture>();
		// Each call makes its own texture object and only its name tells the art apart; Program's
		// click command finds a drawn image by this name.
		d.texture = new Texture2D { name = texture };
		d.X = x;
		d.Y = y;
		d.Width = width;
		d.Height = height;
		// With no function no broadcast is added, and receiver is then not used.
		if (function != null)
			d.broadCast.Add(new DrawTexture.TextureBroadCast { function = function, gameobject = receiver, type = DrawTexture.TextureBroadCastTypes.mouseUp });
		return d;
	}

	/// <summary>
	/// Every button is a 200 by 60 image at x 412, which puts its centre at x 512, on a child
	/// object of the panel named after its texture.
	/// </summary>
	static DrawTexture Button(string texture, GameObject panel, float y, GameObject receiver, string function) => Image(Obj(texture, panel.transform), texture, 412, y, 200, 60, receiver, function);

	/// <summary>An image placed by its transform, as the swatches, shop tiles and markers are.</summary>
	static DrawTexture Tile(string texture, GameObject panel, float x, float y, float size, GameObject receiver = null, string function = null)
	{
		// Unlike Button, x and y go to the object's local position while the image's own X and Y
		// stay 0, so moving the transform moves the tile.
		DrawTexture d = Image(Obj(texture, panel.transform, x, y), texture, 0, 0, size, size, receiver, function);
		d.transformPosition = true;
		return d;
	}

	static DrawText Text(GameObject go, string text, float x, float y, float width, float height, float font)
	{
		DrawText d = go.AddComponent<DrawText>();
		d.text = text;
		d.X = x;
		d.Y = y;
		d.Width = width;
		d.Height = height;
		d.font = font;
		d.anchor = TextAnchor.MiddleCenter;
		return d;
	}

	/// <summary>
	/// Returns the object rather than the renderer so calls can nest; a solid object gets a plain
	/// collider and a trigger a trigger one, and if both flags are set trigger wins.
	/// </summary>
	static GameObject Sprite(GameObject go, string sprite, Color color, bool solid = false, bool trigger = false)
	{
		SpriteRenderer s = go.AddComponent<SpriteRenderer>();
		s.sprite = new Sprite { name = sprite };
		s.color = color;
		if (solid || trigger)
			go.AddComponent<Collider2D>().isTrigger = trigger;
		return go;
	}

	static void Game(bool accel)
	{
		GameObject camera = Obj("Camera");
		camera.AddComponent<Camera>().backgroundColor = new Color(0.2f, 0.3f, 0.5f);
		// Both objects are children of the camera, 4 below and 6 above it, so they keep that
		// offset as the camera moves.
		Obj("Faster", camera.transform, 0, -4).AddComponent<FasterTrigger>().gameObject.AddComponent<Collider2D>().isTrigger = true;
		Obj("Top", camera.transform, 0, 6).AddComponent<Damager>().gameObject.AddComponent<Collider2D>().isTrigger = true;
		GameObject music = Obj("Music");
		music.tag = "AudioMusic";
		music.AddComponent<AudioSource>();
		music.AddComponent<DestrSound>();

		GameObject ball = Obj("Ball");
		// The host finds the ball by this tag.
		ball.tag = "Player";
		Player player = ball.AddComponent<Player>();
		// Kinematic, so the engine's frame loop never moves the ball by its velocity.
		ball.AddComponent<Rigidbody2D>().isKinematic = true;
		Sprite(ball, "ball", Color.white, true);
		GameObject trail = Obj("Trail", ball.transform);
		GameObject fire = Sprite(Obj("TrailFire", trail.transform), "trail-fire", Color.white);
		// Index 0 is the plain trail and index 1 the fire trail; the shop's trail skins index this
		// array later, so the order must match skins 2 and 3.
		player.objects = new[] { Sprite(Obj("TrailPlain", trail.transform), "trail-plain", Color.white).transform, fire.transform };
		fire.SetActive(false);
		player.cameraObject = camera.transform;
		player.useAccel = accel;
		player.touch = Sprite(Obj("Touch"), "ring", Color.white);
		player.touch.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		player.touch.AddComponent<SizeChanger>().rends = new[] { player.touch.GetComponent<SpriteRenderer>() };
		// Made a prefab after it is fully set up, so the ring leaves the scene and nothing of it
		// updates or draws until a copy is made.
		Engine.MakePrefab(player.touch);

		GameObject count = Obj("Count");
		count.tag = "Count";
		Text(count, "", 312, 40, 400, 150, 54);
		GameObject menu = Obj("Menu");
		menu.tag = "GUI";
		// Menu buttons target the ball, the object that carries the Player script added above.
		Button("play", menu, 300, ball, "Play");
		Button("help", menu, 380, ball, "Help");
		Button("shop", menu, 460, ball, "Shop");
		Button("settings", menu, 540, ball, "Settings");
		// GiftsMenu is a child of the menu and shows or hides with it, while GiftsReal has no
		// parent and does not.
		player.giftsMenu = Text(Obj("GiftsMenu", menu.transform), "", 20, 20, 100, 40, 40);
		player.giftsReal = Text(Obj("GiftsReal"), "", 20, 20, 100, 40, 40);
		GameObject coins = Obj("Coins");
		player.coinsGUI = Text(coins, "", 880, 20, 120, 40, 40);
		Image(coins, "coin-icon", 842, 20, 40, 40);

		GameObject over = Obj("GameOver");
		over.tag = "GameOverGUI";
		Text(Obj("count", over.transform), "", 412, 180, 200, 100, 80);
		Button("replay", over, 300, ball, "Replay");
		Button("exit", over, 380, ball, "Exit");
		Button("help", over, 460, ball, "Help");
		Button("settings", over, 540, ball, "Settings");

		GameObject settings = player.settings = Obj("SettingsPanel");
		Button("sound", settings, 140, ball, "SoundToggle");
		// The "off" label sits just right of the sound button: 412 + 200 + 8 = 620.
		player.soundToggler = Text(Obj("SoundOff", settings.transform), "off", 620, 140, 80, 60, 40);
		string[] swatches = { "swatch-red", "swatch-blue", "swatch-dark-grey", "swatch-light-grey" };
		Color[] palette = { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.5f, 0.9f), new Color(0.3f, 0.3f, 0.3f), new Color(0.8f, 0.8f, 0.8f) };
		player.colors = new DrawTexture[swatches.Length];
		for (int i = 0; i < swatches.Length; i++)
		{
			// Swatch i sits at x = 272 + 120i, so 272, 392, 512 and 632 at y 240; the names and
			// palette must have the same length.
			player.colors[i] = Tile(swatches[i], settings, 272 + 120 * i, 240, 80, ball, "colorSet");
			player.colors[i].color = palette[i];
		}
		// The frame starts on swatch 0's spot, (272, 240), marking the first colour.
		player.colorSelecter = Tile("swatch-frame", settings, 272, 240, 80).transform;
		player.randomcolorToggle = Button("random-colors", settings, 360, ball, "colorRandomToggle").transform;
		// The tick is a child of the toggle's object, 8 to the right of the button, so it hides
		// with the toggle.
		Image(Obj("tex", player.randomcolorToggle), "tick", 620, 360, 60, 60);
		Button("clear-data", settings, 440, ball, "ClearData");
		Button("settings-back", settings, 540, ball, "SettingsBack");
		// The panel is hidden only after its children are built, so they exist but stay out of
		// sight until it is shown.
		settings.SetActive(false);

		string[] pages = { "Hold the left or right half\nof the screen to steer.", "Take coins, gifts and boosts;\nkeep off the spikes." };
		player.helps = new GameObject[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			// Pages are named Help1, Help2 and so on; each gets its own next button and starts
			// hidden.
			player.helps[i] = Obj("Help" + (i + 1));
			Text(player.helps[i], pages[i], 212, 150, 600, 300, 40);
			Button("help-next", player.helps[i], 540, ball, "HelpNext");
			player.helps[i].SetActive(false);
		}

		GameObject shopPanel = Obj("ShopPanel");
		player.shopGUI = shopPanel.transform;
		Shop shop = shopPanel.AddComponent<Shop>();
		string[] skins = { "ball", "ball-red", "trail-plain", "trail-fire" };
		int[] prices = { 0, 5, 0, 3 };
		shop.skins = new Skin[skins.Length];
		for (int i = 0; i < skins.Length; i++)
		{
			// Two columns by two rows: i=0 (312,150), i=1 (562,150), i=2 (312,350), i=3 (562,350);
			// the top row holds ball skins and the bottom row trail skins.
			float x = 312 + 250 * (i % 2), y = 150 + 200 * (i / 2);
			// Shop tiles send Buy to the panel, where the Shop script is, not to the ball.
			DrawTexture tile = Tile("skin-" + skins[i], shopPanel, x, y, 100, shopPanel, "Buy");
			// The price label hangs off the tile and is drawn 110 below its top; a price of 0
			// shows "free".
			DrawText price = Text(Obj("price", tile.transform), prices[i] == 0 ? "free" : prices[i].ToString(), x, y + 110, 100, 30, 30);
			// For i < 2 the skin is a player skin with no second object; for i >= 2 it is a trail
			// skin tied to player.objects[i - 2], so trail-plain pairs with TrailPlain and
			// trail-fire with TrailFire.
			shop.skins[i] = new Skin { tex = new Sprite { name = skins[i] }, price = prices[i], obj = tile, obj2 = i < 2 ? null : player.objects[i - 2].gameObject, priceobj = price, Type = i < 2 ? Skin.type.player : Skin.type.trail, uniqueName = skins[i] };
		}
		// Both checks start on the first tile of their row, x 312 at y 150 for the ball and y 350
		// for the trail.
		shop.check1 = Tile("check-ball", shopPanel, 312, 150, 100).transform;
		shop.check2 = Tile("check-trail", shopPanel, 312, 350, 100).transform;
		Button("shop-back", shopPanel, 600, ball, "ShopBack");

		player.slowmoObj = Obj("SlowMo");
		player.slowmoTex = Image(player.slowmoObj, "slowmo-bar", 20, 700, 300, 20);
		// Both bars start hidden, the slow-motion one at y 700 and the speed one at y 730.
		player.slowmoObj.SetActive(false);
		player.spedObj = Obj("SpeedUp");
		player.spedTex = Image(player.spedObj, "speed-bar", 20, 730, 300, 20);
		player.spedObj.SetActive(false);

		// The section at y -5 stays in the scene; the one at y 0 becomes the prefab registered as
		// "Chunk", so further sections are copies of it.
		Section(-5);
		GameObject prefab = Section(0);
		Engine.MakePrefab(prefab);
		Engine.AddResource("Chunk", prefab);
	}

	/// <summary>A section: two normal borders with pickups, a damage border and a moving one.</summary>
	static GameObject Section(float y)
	{
		GameObject root = Sprite(Obj("Chunk", null, 0, y), "section", Color.white, false, true);
		Chunk chunk = root.AddComponent<Chunk>();
		// NextPos sits 10 below the root, so a section at y -5 points to y -15.
		chunk.nextPos = Obj("NextPos", root.transform, 0, -10).transform;
		chunk.normalBorders = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Borders sit at x = 4i - 2, that is -2 and 2, 3 below the root, with solid colliders.
			GameObject border = chunk.normalBorders[i] = Sprite(Obj("Border", root.transform, 4 * i - 2, -3), "border", new Color(0.9f, 0.6f, 0.2f), true);
			// Each border carries one of each pickup as a trigger child, 1 above it, at x offsets
			// -1, -0.5, 0.5 and 1.
			Sprite(Obj("Coin", border.transform, -1, 1), "coin", Color.white, false, true).AddComponent<Coin>();
			Sprite(Obj("Gift", border.transform, -0.5f, 1), "gift", Color.white, false, true).AddComponent<Gift>();
			Sprite(Obj("SpeedMult", border.transform, 0.5f, 1), "speed", Color.white, false, true).AddComponent<Boost>().BoostType = boostType.speed;
			Sprite(Obj("TimeSlow", border.transform, 1, 1), "clock", Color.white, false, true).AddComponent<Boost>().BoostType = boostType.slowTime;
		}
		GameObject spikes = Sprite(Obj("Spikes", root.transform, 0, -3), "spikes", new Color(0.5f, 0.5f, 0.6f), false, true);
		spikes.AddComponent<Damager>();
		// The Tris child only has a sprite and no collider, so only the Spikes object itself can
		// be touched.
		Sprite(Obj("Tris", spikes.transform, 0, 0.5f), "tris", new Color(0.9f, 0.1f, 0.1f));
		chunk.damageBorders = new[] { spikes };
		GameObject platform = Sprite(Obj("Moveable", root.transform, -3, -3), "platform", new Color(0.4f, 0.8f, 0.4f), true);
		Moveable moveable = platform.AddComponent<Moveable>();
		// The platform is placed at x -3, the same value as start, with end 3.
		moveable.start = -3;
		moveable.end = 3;
		moveable.speed = 1;
		chunk.moveablesBorders = new[] { platform };
		return root;
	}

	static void Widgets()
	{
		// The receiver comes first because the field and selector broadcasts point at its object.
		Receiver receiver = Obj("Receiver").AddComponent<Receiver>();
		// The field is kept on the receiver, which reads its text when Submit arrives.
		DrawTextField field = receiver.field = Obj("Field").AddComponent<DrawTextField>();
		field.placeHolder = "Your name";
		field.X = 312;
		field.Y = 100;
		field.Width = 400;
		field.Height = 60;
		field.font = 30;
		// Pressing Return in the field sends Submit to the receiver.
		field.broadCast.Add(new TextFieldBroadCast { function = "Submit", gameobject = receiver.gameObject, key = KeyCode.Return });

		DrawSelector selector = Obj("Selector").AddComponent<DrawSelector>();
		selector.texture = new Texture2D { name = "selector-box" };
		selector.X = 312;
		selector.Y = 200;
		selector.Width = 400;
		selector.Height = 50;
		selector.textFont = 24;
		selector.variants.AddRange(new[] { "Easy", "Normal", "Hard" });
		selector.broadCast.Add(new DrawSelector.SelectorBroadCast { function = "Selected", gameobject = receiver.gameObject, type = DrawSelector.SelectorBroadCastTypes.selectItem });

		DrawHorizontalSlider slider = Obj("Slider").AddComponent<DrawHorizontalSlider>();
		slider.white = new Texture2D { name = "slider" };
		slider.X = 312;
		slider.Y = 500;
		slider.Width = 400;
		slider.Height = 40;
		slider.lineHeight = 8;
		slider.colorLine = new Color(0.5f, 0.5f, 0.5f);
		slider.colorThumb = new Color(1, 0.6f, 0);
		// The value text sits just right of the slider: 312 + 400 + 8 = 720.
		slider.drawValue = Text(Obj("SliderValue"), "", 720, 500, 80, 40, 30);

		GUISlide slide = Obj("Panel", null, 100, 600).AddComponent<GUISlide>();
		slide.rect = new Rect(0, 0, 200, 100);
		slide.scrinSize = new Vector2(1024, 768);
		// The panel starts at y 600, between minY 550 and maxY 650.
		slide.minY = 550;
		slide.maxY = 650;
	}
}

/// <summary>Prints each message the widgets send it.</summary>
public class Receiver : MonoBehaviour
{
	public DrawTextField field;

	void Submit()
	{
		Debug.Log("Submit: " + field.text);
	}

	void Selected(DrawSelector selector)
	{
		Debug.Log("selectItem: " + selector.variants[selector.selected]);
	}
}
