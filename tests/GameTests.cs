/*
 * Plays the game level through the host's text commands and checks what a player would see: the
 * menu, scrolling and steering, scoring sections, pickups and their timers, game over and replay,
 * the help, settings and shop panels, moving platforms, hit effects and the music object. Most
 * tests call Game to get a seeded level whose opening sections hold the pickup they need. They
 * then drive it with Run and read the result through Ball, Active and Drawn, or through
 * PlayerPrefs for what is saved. Frame counts rely on the stub clock's 0.02-second deltaTime.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : HostTest
{
	/// <summary>
	/// Height of the camera's transform; it falls as the view scrolls down, so each expected step
	/// below is a drop over a run of frames.
	/// </summary>
	static float CameraY => Ball.cameraObject.position.y;

	[Fact]
	public void TheReadmeSessionEndsOnTheGameOverPanelWithTheRunsScore()
	{
		// Starts the level directly with seed 1 rather than through Game, so no seed is searched
		// for a pickup.
		Levels.Start("game", false, 1);
		// One section, one coin and a spike hit: the run ends with a score of 1, which the
		// game-over panel shows at font 80 beside the record and the replay button.
		string screen = Run("click play", "frames 5", "touch Coin", "frames 1", "touch Chunk", "frames 1", "touch Spikes", "frames 1", "show");
		Assert.Contains("Box \"1\" font 80 [412,180 200x100]", screen);
		Assert.Contains("Box \"High score :\\n1\" font 54", screen);
		Assert.Contains("DrawTexture replay [412,300 200x60] rgba(1,1,1,1)", screen);
		Assert.Equal("1", Ball.coinsGUI.text);
	}

	[Fact]
	public void TheMenuShowsWhatWasSaved()
	{
		Game();
		// With empty prefs the count label is hidden, the background is one of the swatch colours
		// and the settings panel draws the tick texture.
		Assert.Null(Active("Count"));
		Assert.Contains(Ball.colors, c => c.color == Ball.cameraObject.camera.backgroundColor);
		Run("click settings");
		Assert.NotNull(Drawn("tick"));
		// Game resets the engine and prefs for every seed it tries, so saved values must be
		// written through its callback, after the reset and before the level starts.
		Game(null, () =>
		{
			PlayerPrefs.SetInt("Record", 7);
			PlayerPrefs.SetInt("coins", 42);
			PlayerPrefs.SetInt("gifts", 3);
			PlayerPrefs.SetInt("sound", 0);
			PlayerPrefs.SetInt("rndcol", 0);
			PlayerPrefs.SetFloat("colorR", 0.3f);
			PlayerPrefs.SetFloat("colorG", 0.5f);
			PlayerPrefs.SetFloat("colorB", 0.9f);
		});
		// Each saved value reaches the menu: record 7 as the high score, 3 gifts, the saved colour
		// as background with the selecter on the second swatch, and sound 0 as zero volume.
		Assert.Equal(54, Drawn("High score :\n7").fontSize);
		Assert.Equal(823f, Drawn("coin-icon").rect.x);
		Assert.Equal("3", Ball.giftsMenu.text);
		Assert.Equal(new Color(0.3f, 0.5f, 0.9f), Ball.cameraObject.camera.backgroundColor);
		Assert.Equal(Ball.colors[1].transform.position, Ball.colorSelecter.position);
		Assert.Equal(0f, Ball.aud.volume);
		Run("click settings");
		Assert.NotNull(Drawn("off"));
		Assert.Null(Drawn("tick"));
	}

	[Fact]
	public void PlayScrollsTheCameraInWholeStepsAndFasterInTheZone()
	{
		Game();
		Run("click play");
		Assert.False(Ball.rigidbody2D.isKinematic);
		Assert.Null(Active("Menu"));
		Assert.Equal(120f, Ball.countGUI.font);
		// At the start the camera drops 0.2 in 10 frames, 0.02 a frame, one unit per second at
		// deltaTime 0.02.
		float y = CameraY;
		Run("frames 10");
		Assert.Equal(y - 0.2f, CameraY, 3);
		// With cameraSpeed just under 1.5, one frame later drops 0.04, the rate for 2 rather than
		// 1.499.
		Ball.cameraSpeed = 1.499f;
		Run("frames 10");
		y = CameraY;
		Run("frames 1");
		Assert.Equal(y - 0.04f, CameraY, 3);
		// Speed keeps growing while playing: from 1.9999 it passes 2 within ten frames, but by
		// less than 0.0002.
		Ball.cameraSpeed = 1.9999f;
		Run("frames 10");
		Assert.InRange(Ball.cameraSpeed, 2f, 2.0002f);
		// Inside the Faster zone one frame drops 0.16, four times the 0.04 outside, and leaving
		// the zone brings 0.04 back.
		Run("touch Faster");
		y = CameraY;
		Run("frames 1");
		Assert.Equal(y - 0.16f, CameraY, 3);
		Run("leave Faster");
		y = CameraY;
		Run("frames 1");
		Assert.Equal(y - 0.04f, CameraY, 3);
	}

	[Fact]
	public void HoldingAScreenHalfSteersReversingPushesLessAndReleasingSlows()
	{
		Game();
		// x 900 on the 1024-wide screen is the right half: one held frame gives x velocity 0.2 and
		// turns the ball's first child to 20 degrees.
		Run("click play", "mouse 900 400", "press", "frames 1");
		Assert.Equal(0.2f, Velocity.x, 4);
		Assert.Equal(20f, Ball.transform.GetChild(0).eulerAngles.z, 2);
		// Switching to the left half pushes back by only 0.2 / 1.5, leaving 0.2 - 0.1333 = 0.0667,
		// and the child keeps its 20 degrees.
		Run("mouse 100 400", "frames 1");
		Assert.Equal(0.2f - 0.2f / 1.5f, Velocity.x, 4);
		Assert.Equal(20f, Ball.transform.GetChild(0).eulerAngles.z, 2);
		// With no press the velocity is multiplied by 0.6 in that frame: 0.0667 becomes 0.04.
		Run("release", "frames 1");
		Assert.Equal((0.2f - 0.2f / 1.5f) * 0.6f, Velocity.x, 4);
	}

	[Fact]
	public void TiltSteersOutsideItsDeadZone()
	{
		// Started with true as the second argument, which this test needs for tilt steering.
		Levels.Start("game", true, 1);
		Run("frames 5", "click play", "tilt 0.5", "frames 1");
		// Tilt 0.5 gives x velocity 16.5 in one frame; 0.05 is inside the dead zone, so only the
		// 0.6 slowdown applies, giving 9.9.
		Assert.Equal(16.5f, Velocity.x, 3);
		Run("tilt 0.05", "frames 1");
		Assert.Equal(16.5f * 0.6f, Velocity.x, 3);
	}

	[Fact]
	public void SectionsKeepOneBorderScoreOnceSpawnAheadAndGoFarBehind()
	{
		Game();
		// The level opens with four sections 10 apart, from y -5 down to -35, each with two
		// children.
		GameObject[] sections = Engine.Scene.Where(o => o.GetComponent<Chunk>() != null).ToArray();
		Assert.Equal(new[] { -5f, -15f, -25f, -35f }, sections.Select(s => s.transform.position.y));
		Assert.All(sections, s => Assert.Equal(2, s.transform.childCount));
		// Touching the same section twice before a frame scores it only once.
		Run("click play", "touch Chunk", "touch Chunk", "frames 1");
		Assert.Equal(1, Player.Count);
		// Touching a numbered cloned section scores again; two frames later the first section is
		// destroyed, the second remains and a new section stands 10 below the last, at -45.
		Run("touch Chunk(Clone) 3", "frames 2");
		Assert.Equal(2, Player.Count);
		Assert.True(sections[0] == null);
		Assert.False(sections[1] == null);
		Assert.Contains(Engine.Scene, s => s.GetComponent<Chunk>() != null && s.transform.position.y == -45f);
	}

	[Fact]
	public void ACoinCountsMovesTheIconGoesAndIsSavedOnUnload()
	{
		// The coin raises the shown count from the saved 9 to 10 and is destroyed, yet PlayerPrefs
		// still holds 9 until the run ends and exit is clicked.
		Game("Coin", () => PlayerPrefs.SetInt("coins", 9));
		GameObject coin = Active("Coin");
		Run("click play", "touch Coin", "frames 1");
		Assert.Equal("10", Ball.coinsGUI.text);
		Assert.Equal(823f, Drawn("coin-icon").rect.x);
		Assert.True(coin == null);
		Assert.Equal(9, PlayerPrefs.GetInt("coins"));
		Run("touch Top", "frames 1", "click exit");
		Assert.Equal(10, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void AGiftCountsOnBothCountersGoesAndIsSavedOnUnload()
	{
		Game("Gift");
		GameObject gift = Active("Gift");
		// A gift raises both the in-run and the menu counters; after exit it is saved as 1 and the
		// menu counter keeps it.
		Run("click play", "touch Gift", "frames 1");
		Assert.Equal("1", Ball.giftsReal.text);
		Assert.Equal("1", Ball.giftsMenu.text);
		Assert.True(gift == null);
		Run("touch Top", "frames 1", "click exit", "frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("gifts"));
		Assert.Equal("1", Ball.giftsMenu.text);
	}

	[Fact]
	public void SlowMotionHalvesTimeShrinksItsBarRampsBackFromEightAndEndsAtTen()
	{
		Game("TimeSlow");
		// The pickup halves timeScale and fixedDeltaTime together, 0.02 to 0.01, and shows the
		// SlowMo marker.
		Run("click play", "touch TimeSlow", "frames 1");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		Assert.NotNull(Active("SlowMo"));
		// After 400 frames the bar is about 180 wide, 60% of the 300 it returns to once the effect
		// ends.
		Run("frames 400");
		Assert.InRange(Drawn("slowmo-bar").rect.width, 177f, 183f);
		// By 850 frames timeScale lies between 0.55 and 0.95, climbing back toward 1.
		Run("frames 450");
		Assert.InRange(Time.timeScale, 0.55f, 0.95f);
		// In the Faster zone the expected drop is four times deltaTime, whatever deltaTime the
		// slowed run leaves.
		Run("touch Faster");
		float y = CameraY;
		Run("frames 1");
		Assert.Equal(y - Time.deltaTime * 4, CameraY, 4);
		// After 200 more frames both clock values are back at 1 and 0.02, the marker is gone and
		// the bar texture is 300 wide again.
		Run("frames 200");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.Null(Active("SlowMo"));
		Assert.Equal(300f, Ball.slowmoTex.Width);
	}

	[Fact]
	public void ASpeedBoostTriplesSteeringAndTheCameraTracksTheBallForTenSeconds()
	{
		Game("SpeedMult");
		// The boost triples the steering push: 0.2 becomes 0.6 in one held frame.
		Run("click play", "touch SpeedMult", "mouse 900 400", "press", "frames 1");
		Assert.Equal(0.6f, Velocity.x, 4);
		Assert.NotNull(Active("SpeedUp"));
		// While it lasts the camera sits at the ball's height instead of scrolling.
		Run("release", "frames 200");
		Assert.Equal(Ball.transform.position.y, CameraY, 3);
		// 510 more frames is 10.2 seconds at 0.02, so the boost is over: marker gone, bar back to
		// 300 and the camera dropping again.
		Run("frames 310");
		Assert.Null(Active("SpeedUp"));
		Assert.Equal(300f, Ball.spedTex.Width);
		float y = CameraY;
		Run("frames 1");
		Assert.True(CameraY < y);
	}

	[Fact]
	public void ADamageHitEndsTheRunOnceAndTheRecordKeepsTheBest()
	{
		Game();
		// Scoring one section, then touching Top, ends the run: the ball turns kinematic, the
		// score is drawn at font 80 and 1 is saved as the record.
		Run("click play", "touch Chunk", "touch Top", "frames 1");
		Assert.True(Ball.rigidbody2D.isKinematic);
		Assert.Equal(80, Drawn("1").fontSize);
		Assert.NotNull(Drawn("High score :\n1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Record"));
		// After game over, a further section and hit change nothing; the final count stays 1.
		Run("touch Chunk(Clone)", "touch Top", "frames 1");
		Assert.Equal("1", Ball.count2GUI.text);
		// A replay run ending at 0 leaves the high score and saved record at 1, the better of the
		// two.
		Run("click replay", "frames 1", "touch Top", "frames 1");
		Assert.Equal("0", Ball.count2GUI.text);
		Assert.NotNull(Drawn("High score :\n1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Record"));
	}

	[Fact]
	public void ReplayPlaysAtOnceAndExitGoesBackToTheMenu()
	{
		Game();
		// Replay goes straight into play: the ball moves, the menu stays hidden and the in-run
		// gift counter shows; exit brings back the menu with the ball kinematic again.
		Run("click play", "touch Top", "frames 1", "click replay", "frames 1");
		Assert.False(Ball.rigidbody2D.isKinematic);
		Assert.Null(Active("Menu"));
		Assert.NotNull(Active("GiftsReal"));
		Run("touch Top", "frames 1", "click exit", "frames 1");
		Assert.True(Ball.rigidbody2D.isKinematic);
		Assert.NotNull(Active("Menu"));
	}

	[Fact]
	public void HelpPagesTurnThenReturnToTheMenuAndOpenAfterGameOver()
	{
		Game();
		// Each help-next click hides one page and shows the next; after the second page the menu
		// returns.
		Run("click help");
		Assert.NotNull(Active("Help1"));
		Assert.Null(Active("Menu"));
		Run("click help-next");
		Assert.Null(Active("Help1"));
		Assert.NotNull(Active("Help2"));
		Run("click help-next");
		Assert.Null(Active("Help2"));
		Assert.NotNull(Active("Menu"));
		// From the game-over screen help opens with the menu still hidden and the ball still
		// kinematic.
		Run("click play", "touch Top", "frames 1", "click help", "frames 1");
		Assert.NotNull(Drawn("help-next"));
		Assert.Null(Active("Menu"));
		Assert.True(Ball.rigidbody2D.isKinematic);
	}

	[Fact]
	public void SettingsToggleSoundAndRandomColoursOpenAfterGameOverAndClearData()
	{
		Game("Coin");
		// Turning sound and random colours off mutes the audio and saves 0 under both keys.
		Run("click settings");
		Assert.Null(Drawn("off"));
		Run("click sound", "click random-colors");
		Assert.Equal(0f, Ball.aud.volume);
		Assert.NotNull(Drawn("off"));
		Assert.Null(Active("tex"));
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("rndcol"));
		Run("click settings-back");
		Assert.Null(Active("SettingsPanel"));
		Assert.NotNull(Active("Menu"));
		// Clear data from the game-over screen wipes the prefs: volume returns to 1, the panel
		// closes, the record key is gone and coins show 0 despite the coin just taken.
		Run("click play", "touch Coin", "touch Top", "frames 1", "click settings", "frames 1");
		Assert.NotNull(Drawn("settings-back"));
		Assert.Null(Active("Menu"));
		Run("click clear-data", "frames 1");
		Assert.Equal(1f, Ball.aud.volume);
		Assert.Null(Active("SettingsPanel"));
		Assert.False(PlayerPrefs.HasKey("Record"));
		Assert.Equal("0", Ball.coinsGUI.text);
	}

	[Fact]
	public void ASwatchSetsTheBackgroundAndSectionsFollowTheGreyRules()
	{
		Game();
		SpriteRenderer border = Active("Border").GetComponent<SpriteRenderer>();
		// Dark grey gives a 0.3 background, saved as colorG 0.3, and a 0.78 grey border; light
		// grey gives a 0.2 border, and red gives (0.9, 0.6, 0.2).
		Run("click settings", "click swatch-dark-grey", "frames 1");
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Ball.cameraObject.camera.backgroundColor);
		Assert.Equal(Ball.colors[2].transform.position, Ball.colorSelecter.position);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("colorG"));
		Assert.Equal(new Color(0.78f, 0.78f, 0.78f), border.color);
		Run("click swatch-light-grey", "frames 1");
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f), border.color);
		Run("click swatch-red", "frames 1");
		Assert.Equal(new Color(0.9f, 0.6f, 0.2f), border.color);
	}

	[Fact]
	public void SkinsAreBoughtWithEnoughCoinsWornSavedAndRestored()
	{
		Game("Coin", () => PlayerPrefs.SetInt("coins", 7));
		Shop shop = Ball.shopGUI.GetComponent<Shop>();
		// With 7 coins the red ball costs 5, leaving 2; its price tag hides, the ball wears the
		// sprite and the first check mark moves onto it.
		Run("click shop", "click skin-ball-red");
		Assert.Equal("2", Ball.coinsGUI.text);
		Assert.False(shop.skins[1].priceobj.gameObject.activeInHierarchy);
		Assert.Equal("ball-red", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(shop.skins[1].obj.transform.position, shop.check1.position);
		// With 2 coins the fire trail is refused with the printed message, coins stay 2 and the
		// plain trail stays on.
		Assert.Contains("Can't buy, 3 coins needed", Run("click skin-trail-fire"));
		Assert.Equal("2", Ball.coinsGUI.text);
		Assert.True(shop.skins[3].priceobj.gameObject.activeInHierarchy);
		Assert.NotNull(Active("TrailPlain"));
		// The shop is fetched again after exit; the red ball is still worn and owned.
		Run("click shop-back", "click play", "touch Coin", "touch Top", "frames 1", "click exit", "frames 1", "click shop");
		shop = Ball.shopGUI.GetComponent<Shop>();
		Assert.Equal("ball-red", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(shop.skins[1].priceobj.gameObject.activeInHierarchy);
		Assert.Equal(shop.skins[1].obj.transform.position, shop.check1.position);
		// One coin from the run makes 3, which buys the fire trail, leaving 0, and the second
		// check mark moves onto it.
		Run("click skin-trail-fire");
		Assert.Equal("0", Ball.coinsGUI.text);
		Assert.NotNull(Active("TrailFire"));
		Assert.Null(Active("TrailPlain"));
		Assert.Equal(shop.skins[3].obj.transform.position, shop.check2.position);
		// Switching back to an owned skin costs nothing.
		Run("click skin-ball", "click skin-ball-red");
		Assert.Equal("0", Ball.coinsGUI.text);
		Assert.Equal("ball-red", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Run("click shop-back", "click play", "touch Top", "frames 1", "click exit", "frames 1");
		Assert.NotNull(Active("TrailFire"));
	}

	[Fact]
	public void PlatformsComeAfterTenSectionsAndTravelBetweenTheirEnds()
	{
		Game();
		// Zeroed so the platform stays put until the test places it; by the time a platform is
		// active it is 0.2 again.
		Moveable.Speed = 0;
		Run("click play");
		// Each pass touches, by number, the clone after those at or above the ball. Up to 20
		// passes run until a platform appears, which takes more than ten scored sections.
		for (int i = 0; i < 20 && Active("Moveable") == null; i++)
			Run("touch Chunk(Clone) " + (Engine.Scene.Count(o => o.name == "Chunk(Clone)" && o.transform.position.y >= Ball.transform.position.y) + 1), "frames 2");
		Assert.True(Player.Count > 10);
		Moveable platform = Active("Moveable").GetComponent<Moveable>();
		Assert.Equal("Moveable", platform.tag);
		Assert.Equal(0.2f, Moveable.Speed, 4);
		// From x -3 at 0.2 a frame, 25 frames reach 2; the next two add only 0.36, not 0.4, so the
		// platform slows near its end.
		platform.transform.position = new Vector3(-3, platform.transform.position.y);
		platform.move = true;
		Run("frames 25");
		Assert.Equal(2f, platform.transform.position.x, 3);
		Run("frames 2");
		Assert.Equal(2.36f, platform.transform.position.x, 3);
		// Within seven more frames move turns false and the platform heads back toward smaller x.
		Run("frames 7");
		Assert.False(platform.move);
		float x = platform.transform.position.x;
		Run("frames 1");
		Assert.True(platform.transform.position.x < x);
	}

	[Fact]
	public void ASolidHitSpawnsATouchEffectThatGrowsFadesAndGoes()
	{
		Game();
		// A hit on a section spawns no effect; a hit on the border puts one at the ball, at scale
		// 0.6 after a frame, fading each frame and destroyed within seven more.
		Run("click play", "hit Chunk");
		Assert.Null(Active("Touch(Clone)"));
		Run("hit Border", "frames 1");
		GameObject touch = Active("Touch(Clone)");
		Assert.Equal(Ball.transform.position, touch.transform.position);
		Assert.Equal(0.6f, touch.transform.localScale.x, 4);
		float alpha = touch.GetComponent<SpriteRenderer>().color.a;
		Run("frames 1");
		Assert.True(touch.GetComponent<SpriteRenderer>().color.a < alpha);
		Run("frames 6");
		Assert.True(touch == null);
	}

	[Fact]
	public void OneMusicObjectSurvivesReloads()
	{
		Game();
		GameObject music = Active("Music");
		// Replay reloads the level, yet exactly one Music object exists and it is the same one.
		Run("click play", "touch Top", "frames 1", "click replay", "frames 1");
		Assert.Same(music, Engine.Scene.Single(o => o.name == "Music"));
	}
}
