/*
 * Drives the GUI widgets through the host's commands: the game level's buttons and labels, and a
 * widgets level with a text field, selector, slider and sliding panel. Each test reads colours,
 * values and drawn rects against a 1024x768 reference screen, and sometimes a doubled screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests : HostTest
{
	/// <summary>
	/// Throws a null reference if no active object has that name.
	/// </summary>
	static T Widget<T>(string name) => Active(name).GetComponent<T>();

	[Fact]
	public void AButtonBroadcastsATapNotALongPressAndColoursUnderThePointer()
	{
		Game();
		DrawTexture play = Widget<DrawTexture>("play");
		play.animation.useAnimations = true;
		// Hovering gives the onMouse colour and a held press the onMouseDown colour; leaving
		// before release restores the default. A press held 11 frames and released over the button
		// is a long press and leaves the menu shown.
		Run("mouse 512 330", "frames 1");
		Assert.Equal(play.animation.onMouse, play.color);
		Run("press", "frames 11");
		Assert.Equal(play.animation.onMouseDown, play.color);
		Run("mouse 0 0", "release", "frames 1");
		Assert.Equal(play.defaultColor, play.color);
		Run("mouse 512 330", "press", "frames 11", "release", "frames 1");
		Assert.NotNull(Active("Menu"));
		Assert.Equal(play.animation.onMouse, play.color);
		// Switched to mouseDown, the broadcast fires on the press alone.
		play.broadCast[0].type = DrawTexture.TextureBroadCastTypes.mouseDown;
		Run("press", "frames 1");
		Assert.Null(Active("Menu"));
		Game();
		// A mouseMove broadcast fires on hovering alone.
		Widget<DrawTexture>("help").broadCast[0].type = DrawTexture.TextureBroadCastTypes.mouseMove;
		Run("mouse 512 410", "frames 1");
		Assert.NotNull(Active("Help1"));
	}

	[Fact]
	public void AnImageScalesFromTheReferenceScreenAndConvertsCoordinates()
	{
		Game();
		DrawTexture play = Widget<DrawTexture>("play");
		play.angle = -30;
		// At 2048x1536, twice the reference, 412,300 200x60 doubles to 824,600 400x120 and the
		// angle passes through.
		Run("screen 2048 1536", "frames 1");
		Assert.Equal(new Rect(824, 600, 400, 120), Drawn("play").rect);
		Assert.Equal(-30f, Drawn("play").angle);
		// At this scale worToLoc halves and toWorld doubles.
		Assert.Equal(new Vector2(50, 50), play.worToLoc(100, 100));
		Assert.Equal(new Vector2(200, 100), play.toWorld(100, 50));
		play.SetY(300);
		Assert.Equal(150f, play.Y);
		// fromCenter shifts the scaled rect back by half its size: x 100 doubles to 200, minus
		// half of 100 gives 150. The drawn rect becomes 624 = 824 - 200 and 240 = 300 - 60.
		play.fromCenter = true;
		Assert.Equal(new Rect(150, 150, 100, 100), play.balanse(new Rect(100, 100, 50, 50)));
		Run("frames 1");
		Assert.Equal(new Rect(624, 240, 400, 120), Drawn("play").rect);
	}

	[Fact]
	public void ALabelScalesItsFontWithTheScreenAndOnlyTurnsForwards()
	{
		Game(null, () => PlayerPrefs.SetInt("Record", 5));
		// The 54-point label draws at 108 on the doubled screen; an angle of -30 is drawn as 0,
		// while 30 is kept.
		Ball.countGUI.angle = -30;
		Ball.countGUI.color = new Color(1, 0, 0);
		Run("screen 2048 1536", "frames 1");
		Draw label = Drawn("High score :\n5");
		Assert.Equal(new Rect(624, 80, 800, 300), label.rect);
		Assert.Equal(108, label.fontSize);
		Assert.Equal(0f, label.angle);
		Assert.Equal(new Color(1, 0, 0), label.color);
		Ball.countGUI.angle = 30;
		Run("frames 1");
		Assert.Equal(30f, Drawn("High score :\n5").angle);
	}

	[Fact]
	public void TheFieldTakesTypingAndSendsKeysOnlyWhileFocused()
	{
		Levels.Start("widgets", false, 1);
		DrawTextField field = Widget<DrawTextField>("Field");
		Assert.NotNull(Drawn("Your name"));
		// Typing and Return before focus print and change nothing. After the click focuses the
		// field, Backspace trims Ann to An and Return prints the submit line. Emptied while
		// focused, the placeholder stays hidden until a click elsewhere.
		Assert.Equal("", Run("type Ann", "key Return", "frames 1"));
		Assert.Equal("", field.text);
		string said = Run("click 500 130", "type Ann", "key Backspace", "frames 1", "key Return", "frames 1");
		Assert.Equal("An", field.text);
		Assert.Equal("Submit: An\n", said);
		Run("key Backspace", "frames 1", "key Backspace", "frames 1");
		Assert.Equal("", field.text);
		Assert.Null(Drawn("Your name"));
		Run("click 900 700");
		Assert.NotNull(Drawn("Your name"));
	}

	[Fact]
	public void TheSelectorOpensAndTellsTheNewlySelectedItem()
	{
		Levels.Start("widgets", false, 1);
		// Opening draws the box four times; the click at y 370 picks item 2, Hard, prints it and
		// closes to one box. The font doubles from 24 to 48 when only the height doubles.
		Run("click selector-box");
		Assert.Equal(4, Engine.draws.Count(d => d.text == "selector-box"));
		Assert.Equal("selectItem: Hard\n", Run("click 500 370"));
		Assert.Equal(2, Widget<DrawSelector>("Selector").selected);
		Assert.Single(Engine.draws, d => d.text == "selector-box");
		Assert.Equal(24, Drawn("Hard").fontSize);
		Run("screen 1024 1536", "frames 1");
		Assert.Equal(48, Drawn("Hard").fontSize);
	}

	[Fact]
	public void TheSliderJumpsToAClickFollowsADragAndDrawsTheThumbOverTheLine()
	{
		Levels.Start("widgets", false, 1);
		DrawHorizontalSlider slider = Widget<DrawHorizontalSlider>("Slider");
		// The line spans 312 to 712, so 412 is a quarter along and gives 2.5 on 0 to 10. The
		// 20-wide thumb is centred on 412 and drawn after the line. Dragging past the end stops at
		// 10; after release the pointer no longer moves it.
		Run("click 412 520");
		Assert.Equal(2.5f, slider.value, 3);
		Assert.NotNull(Drawn("2"));
		Draw[] bars = Engine.draws.Where(d => d.text == "slider").ToArray();
		Assert.Equal(new Rect(312, 516, 400, 8), bars[0].rect);
		Assert.Equal(slider.colorLine, bars[0].color);
		Assert.Equal(new Rect(402, 500, 20, 40), bars[1].rect);
		Assert.Equal(slider.colorThumb, bars[1].color);
		Run("mouse 412 510", "press", "frames 1", "mouse 900 510", "frames 1");
		Assert.Equal(10f, slider.value);
		Run("release", "frames 1", "mouse 312 510", "frames 1");
		Assert.NotNull(Drawn("10"));
	}

	[Fact]
	public void TheSlidePanelFollowsADragOnYWithinItsBounds()
	{
		Levels.Start("widgets", false, 1);
		Transform panel = Active("Panel").transform;
		// Moving from 650 to 630 puts the panel at 580, so it follows the drag from 600; y is held
		// between 550 and 650, and after release it stays put.
		Run("mouse 200 650", "press", "frames 1", "mouse 200 630", "frames 1");
		Assert.Equal(580f, panel.position.y);
		Run("mouse 200 400", "frames 1");
		Assert.Equal(550f, panel.position.y);
		Run("mouse 200 900", "frames 1");
		Assert.Equal(650f, panel.position.y);
		Run("release", "frames 1", "mouse 200 500", "frames 1");
		Assert.Equal(650f, panel.position.y);
	}
}
