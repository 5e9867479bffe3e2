using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds a level on the engine stand-in, then runs the commands read from standard
/// input, one a line, until its end.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// A fixed seed makes a session replay the same way.
		Levels.Start(args.Contains("widgets") ? "widgets" : "game", args.Contains("accel"), 1);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>Runs one command; a line it can't read gets a one-line error.</summary>
	public static void Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (word.Length == 0 ? "" : word[0])
			{
				case "":
					break;
				case "frames":
					Frames(int.Parse(word[1]));
					break;
				case "mouse":
					Mouse(Number(word[1]), Number(word[2]));
					break;
				case "press":
					Engine.Press();
					break;
				case "release":
					Engine.Release();
					break;
				case "click":
					if (word.Length > 2)
						Mouse(Number(word[1]), Number(word[2]));
					else
					{
						Draw d = Engine.draws.Find(x => x.kind == "DrawTexture" && x.text == word[1]) ?? throw new ArgumentException("nothing named " + word[1] + " was drawn");
						Mouse(d.rect.center.x, d.rect.center.y);
					}
					Engine.Press();
					Frames(1);
					Engine.Release();
					Frames(1);
					break;
				case "tilt":
					Input.acceleration = new Vector3(Number(word[1]), 0);
					break;
				case "key":
					Engine.Key(Enum.Parse<KeyCode>(word[1]), '\0');
					break;
				case "type":
					foreach (char c in line.TrimStart().Substring(5))
					{
						Engine.Key(KeyCode.None, c);
						Frames(1);
					}
					break;
				case "touch":
				case "leave":
				case "hit":
					Meet(word[0], word[1], word.Length > 2 ? int.Parse(word[2]) : 1);
					break;
				case "screen":
					Screen.width = int.Parse(word[1]);
					Screen.height = int.Parse(word[2]);
					break;
				case "show":
					Show();
					break;
				default:
					throw new FormatException("unknown command");
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("error: " + line.Trim() + ": " + e.Message);
		}
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Step();
	}

	/// <summary>Screen point with a top-left origin; the engine's pointer has its origin at the bottom left.</summary>
	static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, Screen.height - y);

	/// <summary>The ball is moved onto the n-th active object of that name, which it touches, leaves or lands on.</summary>
	static void Meet(string how, string name, int n)
	{
		GameObject target = Engine.Scene.Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n - 1) ?? throw new ArgumentException("no active object " + name + " " + n);
		GameObject ball = GameObject.FindWithTag("Player");
		ball.transform.position = target.transform.position;
		if (how == "hit")
		{
			Collision2D hit = new Collision2D { collider = target.GetComponent<Collider2D>() ?? throw new ArgumentException(name + " is not solid") };
			hit.contacts = new[] { new ContactPoint2D { point = ball.transform.position } };
			ball.SendMessage("OnCollisionEnter2D", hit, SendMessageOptions.DontRequireReceiver);
		}
		else
			target.SendMessage(how == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D", ball.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
	}

	static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
	static string Point(Vector3 v) => "(" + F(v.x) + "," + F(v.y) + ")";
	static string Tint(Color c) => "rgba(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";

	/// <summary>The last frame's draws in order, the camera and time scale, then the active sprites.</summary>
	static void Show()
	{
		foreach (Draw d in Engine.draws)
		{
			string what = d.kind == "DrawTexture" ? d.text : "\"" + d.text.Replace("\n", "\\n") + "\" font " + d.fontSize;
			Console.WriteLine(d.kind + " " + what + " [" + F(d.rect.x) + "," + F(d.rect.y) + " " + F(d.rect.width) + "x" + F(d.rect.height) + "] " + Tint(d.color) + (d.angle != 0 ? " angle " + F(d.angle) : ""));
		}
		Camera camera = Engine.Scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		if (camera != null)
			Console.WriteLine("camera " + Point(camera.transform.position) + " background " + Tint(camera.backgroundColor) + " timeScale " + F(Time.timeScale));
		foreach (GameObject o in Engine.Scene)
		{
			SpriteRenderer s = o.GetComponent<SpriteRenderer>();
			if (s != null && o.activeInHierarchy)
				Console.WriteLine("sprite " + o.name + " " + Point(o.transform.position) + " " + s.sprite.name + " " + Tint(s.color));
		}
	}
}
