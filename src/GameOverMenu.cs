/*
 * The game-over window's three buttons share one click handler. Restart loads scene index 1, quit
 * exits, and the third shows a Google Play Games leaderboard, signing in first if needed. Handlers
 * are added on enable and removed on disable so they don't pile up when the window is shown again.
 */
using UnityEngine;
using GooglePlayGames;

public class GameOverMenu : MonoBehaviour {

	HUD hud;

	tk2dUIItem restartButton;
	tk2dUIItem quitButton;
	tk2dUIItem playButton;
	
	void OnEnable()
	{
		restartButton = transform.Find("Window").Find("Restart").GetComponent<tk2dUIItem>();
		restartButton.OnClickUIItem += Clicked;
		quitButton = transform.Find("Window").Find("Quit").GetComponent<tk2dUIItem>();
		quitButton.OnClickUIItem += Clicked;
		playButton = transform.Find("Window").Find("PlayServices").GetComponent<tk2dUIItem>();
		playButton.OnClickUIItem += Clicked;
	}

	void Clicked (tk2dUIItem clickedItem)
	{
		
		if(clickedItem == restartButton)
		{
			Application.LoadLevel(1);
		}else if(clickedItem == quitButton)
		{
			Application.Quit();
		}else if(clickedItem == playButton)
		{
			if(!Social.localUser.authenticated)
			{
				// Sign-in reports back through this callback. On success it saves the auto sign-in
				// flag, reports the HUD score, checks achievements and opens the leaderboard.
				Social.localUser.Authenticate((bool success) => {
					if(success)
					{
						PlayerPrefs.SetInt("AutoSignIn", 1); // auto-sign in next time

						Social.ReportScore(hud.Score, "YOUR_LEADERBOARD_ID", (bool reportSuccess) => {
						});
						hud.CheckAchievementUnlock();
						((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
					}
				});
			}

			// A user who is already signed in goes straight to the leaderboard.
			if(Social.localUser.authenticated)
			{
				((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			}
		}
	}
	
	void OnDisable()
	{
		restartButton.OnClickUIItem -= Clicked;
		quitButton.OnClickUIItem -= Clicked;
		playButton.OnClickUIItem -= Clicked;
	}
	
	void Start () {
		hud = transform.parent.GetComponent<HUD>();
	}

	void Update () {
	}

}
