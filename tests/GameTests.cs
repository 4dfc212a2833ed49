/*
 * Drives the game from end to end through text commands passed to Program.Run ("click X", "down",
 * "up", "wait N", "hit X", "enter X", "pause"), where "wait 1" advances one frame of
 * Program.FrameTime. After each command, a test checks engine state, sprite names, HUD texts,
 * PlayerPrefs and lines printed to the console. xUnit builds a fresh instance for each test, and
 * its constructor resets saved prefs and starts the program again, because the engine state lives
 * in statics. The helpers look objects up anew on every call, so they still work after a level
 * reload.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, driven through the example's scenes, level loads and frames.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Everything written to the console during this test lands here, so Lines counts events since
	/// the constructor ran.
	/// </summary>
	private readonly StringWriter log = new StringWriter ();

	/// <summary>
	/// DeleteAll runs before Start so that Start sees no saved AutoSignIn or Highscore, and SetOut
	/// runs before Start so that its output is captured too.
	/// </summary>
	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		System.Console.SetOut (log);
		Program.Start ();
	}

	/// <summary>
	/// Each line goes to Program.Run in the order given, so Run ("down", "wait 1") presses and then
	/// advances one frame.
	/// </summary>
	private static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	private static GameObject Bird { get { return GameObject.FindGameObjectWithTag ("Player"); } }
	/// <summary>
	/// Found by name on each call: after "click Restart" this returns the new level's HUD, which
	/// the restart test relies on.
	/// </summary>
	private static HUD Hud { get { return GameObject.Find ("HUD").GetComponent<HUD> (); } }
	private static MapMaker Maker { get { return GameObject.Find ("MapMaker").GetComponent<MapMaker> (); } }
	private static float Height (string name) { return GameObject.Find (name).transform.localPosition.y; }
	private static string Text (string name) { return GameObject.Find (name).GetComponent<tk2dTextMesh> ().text; }
	/// <summary>
	/// Each line is trimmed before the comparison, so a trailing "\r" is ignored, and only exact
	/// matches count: "play WindSound" never matches a longer line.
	/// </summary>
	private int Lines (string line) { return log.ToString ().Split ('\n').Count (l => l.Trim () == line); }

	/// <summary>Whether HUD's four tags, MapMaker and, where asked, the bird are all frozen as given.</summary>
	private static bool Frozen (bool stopped, bool withBird = true)
	{
		// All is true for an empty set, so a tag with no objects adds no condition, and withBird
		// false leaves the bird's Stopped out of the check.
		return new[] { "Obstacle", "Updraft", "Ground", "Decor" }.SelectMany (GameObject.FindGameObjectsWithTag)
			.All (obj => obj.GetComponent<ScrollingObject> ().Stopped == stopped)
			&& Maker.Stopped == stopped && (!withBird || Bird.GetComponent<Bird> ().Stopped == stopped);
	}

	[Fact]
	public void SpaceDivesWithAPushThatStaminaWeakensReleaseGlidesAndTheCeilingPushesDown ()
	{
		Run ("click Play");
		Rigidbody body = Bird.rigidbody;
		tk2dSprite sprite = Bird.GetComponent<tk2dSprite> ();
		// The first dive's push is measured as a change in vertical velocity; the second push must
		// lie between 0.1 and 70% of it.
		float before = body.velocity.y;
		Run ("down");
		float firstPush = body.velocity.y - before;
		Assert.Equal (0, body.drag);
		Assert.Equal ("DivingBird", sprite.CurrentSprite);
		Run ("up");
		before = body.velocity.y;
		Run ("down");
		Assert.InRange (body.velocity.y - before, 0.1f, firstPush * 0.7f);

		Run ("up");
		Assert.Equal ("GlidingBird", sprite.CurrentSprite);
		Run ("wait 90");
		Assert.Equal (15, body.drag);

		// With the bird placed at height 10 and stopped, a single frame must leave it moving down
		// faster than 0.3, and within 5 more frames WindSound must play exactly once.
		Bird.transform.position = new Vector3 (-10, 10, 0);
		body.velocity = Vector3.zero;
		Run ("wait 1");
		Assert.True (body.velocity.y < -0.3f);
		Run ("wait 5");
		Assert.Equal (1, Lines ("play WindSound"));
	}

	[Fact]
	public void EatingAPrincessScoresRestoresStaminaAndDropsTheDressScrap ()
	{
		// After 480 frames, one frame of diving must drop the red channel below 1; eating the
		// princess must bring it back to exactly 1.
		Run ("click Play", "wait 480", "down", "wait 1");
		tk2dSprite sprite = Bird.GetComponent<tk2dSprite> ();
		Assert.True (sprite.color.r < 1);
		Transform scrap = Bird.transform.Find ("DressScrap");
		Vector3 scrapPosition = scrap.localPosition;

		Run ("enter Princess", "wait 1");
		Assert.Equal (1, Hud.Score);
		Assert.Null (GameObject.FindGameObjectWithTag ("Princess"));
		Assert.Equal (1, Lines ("play Tower"));
		Assert.Equal (1, sprite.color.r);

		// The scrap must stay on the bird for 89 frames and come off on the 90th. After 241 more
		// frames it must be back in place, at its old local position.
		Run ("wait 89");
		Assert.Same (Bird.transform, scrap.parent);
		Run ("wait 1");
		Assert.Null (scrap.parent);
		Run ("wait 241");
		Assert.Same (Bird.transform, scrap.parent);
		Assert.Equal (scrapPosition, scrap.localPosition);
	}

	[Fact]
	public void HittingAnObstacleEndsTheGame ()
	{
		// The cloud is created before the crash so that "hit Cloud" can find it later; the score
		// is set to 60 so the expected texts are known.
		Run ("click Play", "wait 480");
		Object.Instantiate (Maker.cloudPrefab);
		Run ("wait 1");
		Hud.Score = 60;
		Run ("hit Obstacle");
		Assert.True (Frozen (true, false));
		Run ("up");
		Assert.Equal ("DivingBird", Bird.GetComponent<tk2dSprite> ().CurrentSprite);
		Assert.Equal ("60", Text ("Score"));
		Assert.Equal ("Best: 60", Text ("Highscore"));
		Assert.NotEmpty (Text ("Tip"));
		Assert.Equal ("GallantGlide", GameObject.Find ("ScoreBox").transform.Find ("Princess").GetComponent<tk2dSprite> ().CurrentSprite);
		Assert.Equal (1, Lines ("ad Mic_1 created"));
		Assert.Equal (1, Lines ("ad Mic_1 shown"));
		// The text starts with the failure callback's own prefix, so the ad listener received a
		// failure.
		Assert.StartsWith ("Failed: ", Text ("AdDebug"));
		Run ("wait 120");
		Assert.Equal (0, Height ("GameOverMenu"));

		Run ("hit Cloud");
		Assert.False (GameObject.FindGameObjectWithTag ("Cloud").rigidbody.isKinematic);
	}

	[Fact]
	public void ALowerScoreKeepsTheBestAndUnderFiveHidesTheRank ()
	{
		Run ("click Play");
		// The first game saves 7 and the second ends on 3, so the best must stay 7 both on screen
		// and in PlayerPrefs.
		Hud.Score = 7;
		Run ("hit Ground", "click Restart");
		Hud.Score = 3;
		Run ("hit Ground");
		Assert.Equal ("Best: 7", Text ("Highscore"));
		Assert.Equal (7, PlayerPrefs.GetInt ("Highscore"));
		Assert.Equal (0, GameObject.Find ("ScoreBox").transform.Find ("Princess").GetComponent<tk2dSprite> ().color.a);
	}

	[Fact]
	public void TheWorldScrollsAndKeepsComing ()
	{
		// No obstacle may exist at frame 477, but one must exist by frame 479.
		Run ("click Play", "wait 477");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Obstacle"));
		Run ("wait 2");
		GameObject tower = GameObject.FindGameObjectWithTag ("Obstacle");
		float stretch = tower.GetComponent<tk2dTiledSprite> ().dimensions.y / Maker.towerPrefab.GetComponent<tk2dTiledSprite> ().dimensions.y;
		Assert.InRange (stretch, 1.001f, 3.13f);
		// The tower's y follows its stretch: for a stretch of 1.5 it must be -10 + 3 = -7, to 3
		// decimals.
		Assert.Equal (-10 + 2 * stretch, tower.transform.position.y, 3);

		float[] grounds = GameObject.FindGameObjectsWithTag ("Ground").Select (obj => obj.transform.position.x).OrderBy (x => x).ToArray ();
		Assert.True (grounds.Length >= 3);
		for (int i = 1; i < grounds.Length; i++)
			Assert.InRange (grounds [i] - grounds [i - 1], 19.9f, 20.1f);

		// Hills and mountains come by chance, so wait until one stands.
		for (int frame = 0; frame < 3000 && Object.FindObjectsOfType<Hill> ().Length == 0; frame++)
			Run ("wait 1");
		// Only objects that exist now are recorded, so anything spawned during the next frame is
		// not checked; each recorded object must move left by Speed times FrameTime.
		var before = Object.FindObjectsOfType<ScrollingObject> ().ToDictionary (obj => obj, obj => obj.transform.position.x);
		Run ("wait 1");
		Assert.Contains (before.Keys, obj => obj is Hill);
		foreach (var pair in before)
			Assert.Equal (pair.Value - pair.Key.Speed * Program.FrameTime, pair.Key.transform.position.x, 4);

		// With the maker stopped, the count of scrolling objects must be unchanged after 600
		// frames.
		Maker.Stopped = true;
		int count = Object.FindObjectsOfType<ScrollingObject> ().Length;
		Run ("wait 600");
		Assert.Equal (count, Object.FindObjectsOfType<ScrollingObject> ().Length);
	}

	[Fact]
	public void PauseFreezesTheWorldAndResumeSetsItGoing ()
	{
		Run ("click Play", "wait 10", "pause");
		Transform ground = GameObject.FindGameObjectWithTag ("Ground").transform;
		Vector3 groundPosition = ground.position;
		Run ("wait 120");
		Assert.True (Frozen (true));
		Assert.Equal (groundPosition, ground.position);
		Assert.Equal (0, Height ("PauseMenu"));
		Run ("click Resume", "wait 120");
		Assert.True (Frozen (false));
		Assert.Equal (-20, Height ("PauseMenu"));

		// After death, pausing must neither stop the bird nor raise the pause menu from -20.
		Run ("hit Ground", "pause", "wait 120");
		Assert.False (Bird.GetComponent<Bird> ().Stopped);
		Assert.Equal (-20, Height ("PauseMenu"));
	}

	[Fact]
	public void TheGameOverMenuSignsInRestartsAndQuits ()
	{
		Run ("click Play");
		Hud.Score = 5;
		Run ("hit Ground", "click PlayServices");
		Assert.True (Social.localUser.authenticated);
		Assert.Equal (1, PlayerPrefs.GetInt ("AutoSignIn"));
		Assert.Equal (1, Lines ("achievement unlocked: YOUR_ACHIEVEMENT_ID_1"));
		// Signing in from the game over menu must save AutoSignIn, unlock the achievement once and
		// post the best score of 5.
		Assert.Contains ("leaderboard YOUR_LEADERBOARD_ID: best 5", log.ToString ());

		HUD oldHud = Hud;
		Run ("click Restart");
		Assert.Equal ("TheGame", Application.loadedLevelName);
		Assert.NotSame (oldHud, Hud);
		Assert.Equal (0, Hud.Score);
		Run ("click Quit");
		Assert.True (Application.isQuitting);
	}

	[Fact]
	public void TheTitleSignsInWhereAskedAndStartsTheLevels ()
	{
		// Social.Active is a PlayGamesPlatform right after Start, before any sign-in, and a second
		// Start with AutoSignIn set to 1 signs in by itself.
		Assert.IsType<PlayGamesPlatform> (Social.Active);
		Assert.False (Social.localUser.authenticated);
		PlayerPrefs.SetInt ("AutoSignIn", 1);
		Program.Start ();
		Assert.True (Social.localUser.authenticated);

		Run ("hit Ground", "wait 1");
		Assert.True (Bird.rigidbody.velocity.x < 0);
		Assert.Equal (1, Lines ("play TitleMenu"));

		Run ("click Play");
		Assert.Equal ("TheGame", Application.loadedLevelName);
		// Start brings back the title screen, where the Tutorial button can be clicked.
		Program.Start ();
		Run ("click Tutorial");
		Assert.Equal ("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void ATutorialDeathSummonsTheHandAndThenStartsTheGame ()
	{
		Run ("click Tutorial", "hit Ground");
		Assert.True (Bird.rigidbody.isKinematic);
		float handStart = Height ("Hand");
		Run ("wait 30");
		// The hand must rise to 9 in 30 frames and be back at its start 30 frames later. The level
		// changes only on the frame after that.
		Assert.Equal (9, Height ("Hand"), 3);
		Run ("wait 30");
		Assert.Equal (handStart, Height ("Hand"), 3);
		Assert.Equal ("Tutorial", Application.loadedLevelName);
		Run ("wait 1");
		Assert.Equal ("TheGame", Application.loadedLevelName);
	}

	[Fact]
	public void EachAdCallbackShowsItsOwnText ()
	{
		Run ("click Play");
		// Each callback overwrites AdDebug with its own prefix followed by the ad name passed in.
		IAdmobCallback listener = Singleton<AdListener>.Instance;
		listener.OnFailedToReceiveAdCallback ("m", "e");
		Assert.Equal ("Failed: m", Text ("AdDebug"));
		listener.OnPresentScreenCallback ("m");
		Assert.Equal ("Present: m", Text ("AdDebug"));
		listener.OnDismissScreenCallback ("m");
		Assert.Equal ("Dismiss: m", Text ("AdDebug"));
		listener.OnLeaveApplicationCallback ("m");
		Assert.Equal ("LeaveApp: m", Text ("AdDebug"));
		listener.OnReceiveAdCallback ("m");
		Assert.Equal ("Receieve: m", Text ("AdDebug"));
	}

	[Fact]
	public void TheEditorsClientNeverSignsInAndTheDevicesDoes ()
	{
		// signedIn starts true, so the first assertion passes only if the callback ran and
		// reported false.
		bool signedIn = true;
		// isEditor is set before each Activate, which picks the client that the following
		// Authenticate uses.
		Application.isEditor = true;
		PlayGamesPlatform.Activate ();
		Social.localUser.Authenticate (success => signedIn = success);
		Assert.False (signedIn);
		Assert.False (Social.localUser.authenticated);

		Application.isEditor = false;
		PlayGamesPlatform.Activate ();
		Social.localUser.Authenticate (success => signedIn = success);
		Assert.True (signedIn && Social.localUser.authenticated);
	}
}
