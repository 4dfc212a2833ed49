/*
 * Drives the in-game overlay. Start caches the dead text, the pause and game-over windows with
 * their score, best, tip and princess elements, plus the tagged MapMaker and Player objects.
 * DeadAlert reads the run's score to freeze scrolling through StopMovement, save and show the best
 * score, pick a princess tier, report to the Social API and slide in the game-over window.
 * PauseGame and ResumeGame share StopMovement and the same eased window coroutine. birdIsDead
 * gates the early ad suppression, pausing when the app pauses, and whether the bird's own Stopped
 * flag is changed.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour
{
	private tk2dTextMesh deadText;
	private int curScore;
	private Bird bird;
	private MapMaker mapMaker;
	private Transform gameOverWindow;
	private Transform pauseWindow;
	private tk2dTextMesh scoreText;
	private tk2dTextMesh highscoreText;
	private tk2dTextMesh tipText;
	private tk2dSprite princess;
	private bool birdIsDead;
	/// <summary>
	/// Seconds during which Update keeps calling DisableAds every frame; it is counted down only
	/// while the bird lives and starts at 6.
	/// </summary>
	private float adCounter = 6f;

	/// <summary>
	/// Score thresholds for the five princess sprite tiers and achievements; a tier needs at least
	/// this many points.
	/// </summary>
	private const int FloppyFlutter = 5;
	private const int SwiftSwoop = 20;
	private const int GallantGlide = 50;
	private const int StupendousSoar = 100;
	private const int FreakingAmazingFlight = 200;

	// Use this for initialization
	void Start ()
	{
		deadText = transform.Find ("DeadText").GetComponent<tk2dTextMesh> ();
		mapMaker = GameObject.FindGameObjectWithTag ("MapMaker").GetComponent<MapMaker> ();
		gameOverWindow = transform.Find ("GameOverMenu");
		pauseWindow = transform.Find ("PauseMenu");
		scoreText = gameOverWindow.Find ("Window").Find ("ScoreBox").Find ("Score").GetComponent<tk2dTextMesh> ();
		highscoreText = gameOverWindow.Find ("Window").Find ("Highscore").GetComponent<tk2dTextMesh> ();
		tipText = gameOverWindow.Find ("Window").Find ("Tip").GetComponent<tk2dTextMesh> ();
		princess = gameOverWindow.Find ("Window").Find ("ScoreBox").Find ("Princess").GetComponent<tk2dSprite> ();
		bird = GameObject.FindGameObjectWithTag ("Player").GetComponent<Bird> ();

		// On Android the ad slot is turned off at startup; DeadAlert creates and enables it only
		// after death.
		if (Application.platform == RuntimePlatform.Android) {
			AdvertisementHandler.DisableAds ("Mic_1");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs for roughly the first six seconds of a run, re-disabling the ad slot on each frame,
		// and stops early once the bird dies.
		if (!birdIsDead && adCounter > 0) {
			AdvertisementHandler.DisableAds ("Mic_1");
			adCounter -= Time.deltaTime;
		}
	}

	void OnApplicationPause ()
	{
		// Only a live run is paused; after death the game-over state is left as it is.
		if (bird != null && !birdIsDead) {
			PauseGame ();
		}
	}

	public void DeadAlert (bool youAreDead)
	{
		if (youAreDead) {
			birdIsDead = true;
			audio.Play ();
			// birdIsDead is set first, so StopMovement freezes the scrolling objects and map maker
			// but leaves the bird's Stopped flag alone.
			StopMovement (true);
			scoreText.text = curScore.ToString ();
			// GetHighscore saves curScore when it beats the stored value, so the best shown
			// already includes this run.
			highscoreText.text = "Best: " + GetHighscore ();

			// The tier checks are cumulative: each later match overwrites the sprite, so the
			// highest reached wins. For example, 57 sets FloppyFlutter, then SwiftSwoop, then
			// GallantGlide, and stops there.
			if (curScore >= FloppyFlutter) {
				princess.SetSprite ("FloppyFlutter");
				if (curScore >= SwiftSwoop) {
					princess.SetSprite ("SwiftSwoop");
				}
				if (curScore >= GallantGlide) {
					princess.SetSprite ("GallantGlide");
				}
				if (curScore >= StupendousSoar) {
					princess.SetSprite ("StupendousSoar");
				}
				if (curScore >= FreakingAmazingFlight) {
					princess.SetSprite ("FreakingAmazingFlight");
				}
				if (Social.localUser.authenticated) {
					CheckAchievementUnlock ();
				}
			} else {
				// Below 5 points the princess is hidden by a fully transparent tint.
				princess.color = new Color32 (0, 0, 0, 0);
			}
				
			if (Social.localUser.authenticated) {
				// The score is reported on every death while authenticated; the callback ignores
				// the result.
				Social.ReportScore (curScore, "YOUR_LEADERBOARD_ID", success => {});
			}
			tipText.text = GetHint ();
			ShowWindow (gameOverWindow);
			if (Application.platform == RuntimePlatform.Android) {
				// On Android a banner is created at the top centre and then enabled.
				AdvertisementHandler.CreateNewAdv ("Mic_1", 
				                                   AdvertisementHandler.AdvSize.SMART_BANNER, 
				                                   AdvertisementHandler.AdvOrientation.HORIZONTAL, 
				                                   AdvertisementHandler.Position.TOP, 
				                                   AdvertisementHandler.Position.CENTER_HORIZONTAL, 
				                                   false, "YOUR_AD_UNIT_ID", 
				                                   "YOUR_TEST_DEVICE_ID", 
				                                   AdvertisementHandler.AnimationInType.NO_ANIMATION, 
				                                   AdvertisementHandler.AnimationOutType.NO_ANIMATION, 
				                                   AdvertisementHandler.LevelOfDebug.LOW, false);
			
				AdvertisementHandler.EnableAds ("Mic_1");
			}
		} else {
			// A false alert only clears the dead text; nothing else is reset.
			deadText.text = string.Empty;
		}
	}

	public void CheckAchievementUnlock ()
	{
		// Each tier reached reports full progress (100) for its achievement, so a score of 120
		// reports the first four.
		if (curScore >= FloppyFlutter) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_1", 100.0, success => {
			});
			if (curScore >= SwiftSwoop) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_2", 100.0, success => {
				});
			}
			if (curScore >= GallantGlide) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_3", 100.0, success => {
				});
			}
			if (curScore >= StupendousSoar) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_4", 100.0, success => {
				});
			}
			if (curScore >= FreakingAmazingFlight) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_5", 100.0, success => {
				});
			}
		}
	}

	public void PauseGame ()
	{
		ShowWindow (pauseWindow);
		StopMovement (true);
	}

	public void ResumeGame ()
	{
		HideWindow (pauseWindow);
		StopMovement (false);
	}

	public void StopMovement (bool isStopped)
	{
		// Tags are searched on each call, so only objects present at that moment are stopped or
		// resumed.
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag ("Obstacle");
		foreach (GameObject obs in obstacles) {
			ScrollingObject obsScroll = obs.GetComponent<ScrollingObject> ();
			obsScroll.Stopped = isStopped;
		}
		obstacles = GameObject.FindGameObjectsWithTag ("Updraft");
		foreach (GameObject updraft in obstacles) {
			ScrollingObject updraftScrol = updraft.GetComponent <ScrollingObject> ();
			updraftScrol.Stopped = isStopped;
		}
		obstacles = GameObject.FindGameObjectsWithTag ("Ground");
		foreach (GameObject grnd in obstacles) {
			ScrollingObject grndScroll = grnd.GetComponent<ScrollingObject> ();
			grndScroll.Stopped = isStopped;
		}
		obstacles = GameObject.FindGameObjectsWithTag ("Decor");
		foreach (GameObject dec in obstacles) {
			ScrollingObject decScroll = dec.GetComponent<ScrollingObject> ();
			decScroll.Stopped = isStopped;
		}
		mapMaker.Stopped = isStopped;
		// After death the bird's flag is no longer changed, so later pausing or resuming never
		// touches it.
		if (!birdIsDead) {
			bird.Stopped = isStopped;
		}
	}

	public int Score {
		get { return curScore; }
		set { curScore = value; }
	}

	public int GetHighscore ()
	{
		// GetInt yields 0 when no highscore has been saved, so any positive first score is stored.
		int highscore = PlayerPrefs.GetInt ("Highscore");
		if (curScore > highscore) {
			PlayerPrefs.SetInt ("Highscore", curScore);
			highscore = curScore;
		}
		return highscore;
	}

	public string GetHint ()
	{
		string hint = string.Empty;
		// The int overload excludes the upper bound, giving 0 to 7, one value per case, so a hint
		// is always chosen.
		switch (Random.Range (0, 8)) {
		case 0:
			hint += "Tap and hold after eating a princess for a longer boost!";
			break;
		case 1:
			hint += "Eating a princess instantly restores your stamina!";
			break;
		case 2:
			hint += "Use the upper winds to perform a rocket dive!";
			break;
		case 3:
			hint += "Not every princess is worth saving.";
			break;
		case 4:
			hint += "The longer you're in an updraft, the larger the boost!";
			break;
		case 5:
			hint += "Dragons need never fear the moon.";
			break;
		case 6:
			hint += "Eating a princess gives you a little boost!";
			break;
		case 7:
			hint += "If you fly too high, the upper winds will push you back down.";
			break;
		}
		return hint;
	}

	public void ShowWindow (Transform window)
	{
		// Always starts 20 units below the rest position, then eases up to y = 0 over two seconds.
		Vector3 fromPos = new Vector3 (window.localPosition.x, -20f, window.localPosition.z);
		Vector3 toPos = new Vector3 (window.localPosition.x, 0f, window.localPosition.z);
		StartCoroutine (TweenWindow (window, fromPos, toPos, 2f));
	}

	public void HideWindow (Transform window)
	{
		// Starts from wherever the window currently is, so an interrupted show still slides down
		// to y = -20.
		Vector3 fromPos = window.localPosition;
		Vector3 toPos = new Vector3 (window.localPosition.x, -20f, window.localPosition.z);
		StartCoroutine (TweenWindow (window, fromPos, toPos, 2f));
	}

	private IEnumerator TweenWindow (Transform trans, Vector3 fromPos, Vector3 toPos, float time)
	{
		// Eases out with a quarter sine: at 1 s of 2 the fraction is sin(π/4) ≈ 0.71 of the way.
		for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime) {
			float nt = Mathf.Clamp (elapsed / time, 0f, 1f);
			nt = Mathf.Sin (nt * Mathf.PI * 0.5f);
			trans.localPosition = Vector3.Lerp (fromPos, toPos, nt);
			yield return 0;
		}
		// The loop ends before the fraction reaches 1, so this snaps exactly onto the target.
		trans.localPosition = toPos;
	}
}
