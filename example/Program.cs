// Plays the Unity player's part on an Android device: builds the objects that each scene holds,
// loads the levels, runs the frames and turns typed lines into the touch input and the contacts
// that the physics engine would report.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each frame advances Time.deltaTime by this much, so "wait 60" plays one second of game time
	/// and "wait 30" half a second.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static void Main ()
	{
		Start ();
		string line;
		// The loop ends when a behaviour calls Application.Quit or when standard input runs out,
		// which ReadLine reports as null.
		while (!Application.isQuitting && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	/// <summary>Launches the game on an Android device, at the title.</summary>
	public static void Start ()
	{
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		// The array's order is the level index: Title 0, TheGame 1, Tutorial 2, which are the
		// numbers TitleMenu and Tutorial pass to LoadLevel.
		Application.levels = new (string, Action)[] { ("Title", TitleScene), ("TheGame", GameScene), ("Tutorial", TutorialScene) };
		// LoadLevel builds the title's objects and sends OnEnable, but Start and Update wait for a
		// frame.
		Application.LoadLevel (0);
		// The title's first frame shows before the player can tap.
		Engine.RunFrame (FrameTime);
	}

	public static void Run (string line)
	{
		// Words are split on single spaces, so a blank line gives an empty first word that lands
		// in default, and "wait  5" with two spaces gives an empty arg.
		string[] words = line.Trim ().Split (' ');
		string arg = words.Length > 1 ? words [1] : "";
		int frames;
		switch (words [0]) {
		case "wait":
			// TryParse leaves frames at 0 when arg is not a number, so "wait" or "wait x" runs no
			// frame, and a negative count runs none either.
			for (int.TryParse (arg, out frames); frames > 0; frames--)
				Engine.RunFrame (FrameTime);
			break;
		case "down":
			// Input holds the press only until the end of the frame run next, so GetKeyDown sees
			// it in that one frame alone.
			Input.Press (KeyCode.Space);
			Engine.RunFrame (FrameTime);
			break;
		case "up":
			Input.Release (KeyCode.Space);
			Engine.RunFrame (FrameTime);
			break;
		case "hit":
			// A collision passes a Collision and a trigger passes the bare Collider; neither runs
			// a frame, so Update and the physics answer only at the next command that runs one.
			Contact ("OnCollisionEnter", arg, true);
			break;
		case "enter":
		case "stay":
		case "exit":
			Contact ("OnTrigger" + char.ToUpper (words [0] [0]) + words [0].Substring (1), arg, false);
			break;
		case "click":
			GameObject button = GameObject.Find (arg);
			if (button != null && button.GetComponent<tk2dUIItem> () != null)
				button.GetComponent<tk2dUIItem> ().Click ();
			else
				Console.WriteLine ("no button " + arg + " in the scene");
			// A tap lands in a frame, so a level it loads has started before the next line.
			Engine.RunFrame (FrameTime);
			break;
		case "pause":
			// Every behaviour on every scene object gets the message with true, and no frame runs.
			foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType<GameObject> ())
				obj.SendMessage ("OnApplicationPause", true);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	/// <summary>Sends the bird a collision or trigger message with a scene object of that tag.</summary>
	static void Contact (string message, string tag, bool collision)
	{
		// With several objects of a tag, the first in the engine's object list is picked; clones
		// are appended, so among Obstacles that is the oldest tower clone.
		GameObject other = GameObject.FindGameObjectWithTag (tag);
		if (other == null) {
			Console.WriteLine ("no " + tag + " in the scene");
			return;
		}
		Collider collider = other.GetComponent<Collider> ();
		// The cast to object gives both branches one type, so a single SendMessage call carries
		// either argument.
		GameObject.FindGameObjectWithTag ("Player").SendMessage (message, collision ? new Collision (collider) : (object)collider);
	}

	static void Show ()
	{
		Console.WriteLine ("level " + Application.loadedLevelName);
		GameObject bird = GameObject.FindGameObjectWithTag ("Player");
		tk2dSprite sprite = bird.GetComponent<tk2dSprite> ();
		Console.WriteLine ("bird at ({0:0.00}, {1:0.00}), vertical velocity {2:0.00}, drag {3:0.00}, sprite {4}, tint {5:0.00}",
			bird.transform.position.x, bird.transform.position.y, bird.rigidbody.velocity.y, bird.rigidbody.drag, sprite.CurrentSprite, sprite.color.r);
		foreach (tk2dTextMesh mesh in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh> ())
			Console.WriteLine ("text {0}: {1}", mesh.gameObject.name, mesh.text);
		GameObject scoreBox = GameObject.Find ("ScoreBox");
		if (scoreBox != null) {
			// transform.Find searches only ScoreBox's direct children, so this is the score's
			// Princess sprite, not the tower's Princess child.
			tk2dSprite rank = scoreBox.transform.Find ("Princess").GetComponent<tk2dSprite> ();
			Console.WriteLine ("rank sprite {0}", rank.color.a == 0 ? "hidden" : rank.CurrentSprite ?? "none");
			Console.WriteLine ("game-over window at y {0:0.00}, pause window at y {1:0.00}",
				GameObject.Find ("GameOverMenu").transform.localPosition.y, GameObject.Find ("PauseMenu").transform.localPosition.y);
		}
		Console.WriteLine (string.Join (", ", new[] { "Cloud", "Updraft", "Decor", "Obstacle", "Ground" }.Select (tag => tag + " " + GameObject.FindGameObjectsWithTag (tag).Length)));
		Console.WriteLine ("stored Highscore {0}, AutoSignIn {1}", PlayerPrefs.GetInt ("Highscore"), PlayerPrefs.GetInt ("AutoSignIn"));
	}

	/// <summary>
	/// A null tag keeps the default "Untagged"; the parent is set through transform.parent, which
	/// keeps the new object's world position.
	/// </summary>
	static GameObject Make (string name, string tag, GameObject parent, params Type[] components)
	{
		var obj = new GameObject (name, components);
		obj.tag = tag ?? obj.tag;
		if (parent != null)
			obj.transform.parent = parent.transform;
		return obj;
	}

	static GameObject Place (GameObject obj, float x, float y)
	{
		obj.transform.localPosition = new Vector3 (x, y, 0);
		return obj;
	}

	static GameObject Prefab (GameObject obj, float x, float y)
	{
		// Find skips a prefab and every child of one, so it gets no frames; Instantiate clears the
		// flag on the copy.
		obj.isPrefab = true;
		return Place (obj, x, y);
	}

	/// <summary>What all three scenes show: the bird, the ground and MapMaker with its prefabs.</summary>
	static void WorldScene ()
	{
		GameObject bird = Make ("Bird", "Player", null, typeof(Bird), typeof(Rigidbody), typeof(tk2dSprite), typeof(AudioSource));
		// The children are made before the bird is placed, so each sits at the origin with local
		// (0,0) and moves with the bird to (-10,0); made after Place, they would get local (10,0)
		// and stay at the origin.
		Make ("DressScrap", null, bird, typeof(tk2dSprite));
		Make ("WindSound", null, bird, typeof(AudioSource));
		Place (bird, -10, 0);
		Place (Make ("Ground", "Ground", null, typeof(Ground), typeof(Collider)), 0, -10);

		// MapMaker sits at the screen's right edge; the screen spans y -10 to 10.
		MapMaker mapMaker = Place (Make ("MapMaker", "MapMaker", null, typeof(MapMaker)), 18, 0).GetComponent<MapMaker> ();
		// A ground piece is 20 wide, and MapMaker adds one when the last passes x 2.
		mapMaker.groundPrefab = Prefab (Make ("Ground", "Ground", null, typeof(Ground), typeof(Collider)), 2 + 20, -10);
		GameObject cloud = Make ("Cloud", "Cloud", null, typeof(Cloud), typeof(Rigidbody), typeof(SphereCollider));
		// Kinematic keeps the engine from applying gravity and drag to the cloud; the radius of 2
		// is what SweepTest measures against.
		cloud.rigidbody.isKinematic = true;
		cloud.GetComponent<SphereCollider> ().radius = 2;
		mapMaker.cloudPrefab = Prefab (cloud, 0, 0);
		mapMaker.draftPrefab = Prefab (Make ("Draft", "Updraft", null, typeof(ScrollingObject), typeof(Collider)), 0, 0);
		mapMaker.hillPrefab = Prefab (Make ("Hill", "Decor", null, typeof(Hill), typeof(tk2dSprite)), 0, -6);
		mapMaker.mountainPrefab = Prefab (Make ("Mountain", "Decor", null, typeof(Mountain), typeof(tk2dSprite)), 0, -4);
		GameObject tower = Make ("Tower", "Obstacle", null, typeof(ScrollingObject), typeof(tk2dTiledSprite), typeof(AudioSource), typeof(Collider));
		tower.GetComponent<tk2dTiledSprite> ().dimensions = new Vector2 (2, 4);
		// The Princess sits 2 above the tower's origin, so a tower clone at the prefab's (20,-8)
		// has her at (20,-6).
		Place (Make ("Princess", "Princess", tower, typeof(Collider)), 0, 2);
		Make ("PrincessSensor", "PrincessSensor", tower, typeof(Collider));
		mapMaker.towerPrefab = Prefab (tower, 20, -8);
	}

	static void TitleScene ()
	{
		WorldScene ();
		// TitleMenu's OnEnable looks up children named Play and Tutorial, so these names must
		// match.
		GameObject menu = Make ("TitleMenu", null, null, typeof(TitleMenu), typeof(AudioSource));
		Make ("Play", null, menu, typeof(tk2dUIItem));
		Make ("Tutorial", null, menu, typeof(tk2dUIItem));
	}

	static void GameScene ()
	{
		WorldScene ();
		GameObject hud = Make ("HUD", "HUD", null, typeof(HUD), typeof(AudioSource));
		Make ("DeadText", null, hud, typeof(tk2dTextMesh));
		GameObject window = Make ("Window", null, Make ("GameOverMenu", null, hud, typeof(GameOverMenu)));
		Make ("Restart", null, window, typeof(tk2dUIItem));
		Make ("Quit", null, window, typeof(tk2dUIItem));
		Make ("PlayServices", null, window, typeof(tk2dUIItem));
		GameObject scoreBox = Make ("ScoreBox", null, window);
		Make ("Score", null, scoreBox, typeof(tk2dTextMesh));
		Make ("Princess", null, scoreBox, typeof(tk2dSprite));
		Make ("Highscore", null, window, typeof(tk2dTextMesh));
		Make ("Tip", null, window, typeof(tk2dTextMesh));
		GameObject pauseMenu = Make ("PauseMenu", null, hud);
		// The scene's button wiring: Resume calls HUD.ResumeGame.
		Make ("Resume", null, pauseMenu, typeof(tk2dUIItem)).GetComponent<tk2dUIItem> ().OnClickUIItem += item => hud.GetComponent<HUD> ().ResumeGame ();
		// Both windows wait below the screen.
		Place (window.transform.parent.gameObject, 0, -20);
		Place (pauseMenu, 0, -20);
		GameObject adDebug = Make ("AdDebug", null, null, typeof(AdDebug), typeof(tk2dTextMesh));
		adDebug.GetComponent<AdDebug> ().debugText = adDebug.GetComponent<tk2dTextMesh> ();
	}

	static void TutorialScene ()
	{
		WorldScene ();
		Make ("Tutorial", null, null, typeof(Tutorial));
		// The hand waits at the bird's x, 4 below the screen's bottom edge of -10.
		Place (Make ("Hand", null, null, typeof(Hand)), -10, -14);
	}
}
