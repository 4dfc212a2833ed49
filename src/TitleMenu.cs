using UnityEngine;
using GooglePlayGames;

public class TitleMenu : MonoBehaviour {

	tk2dUIItem playButton;
	tk2dUIItem tutorialButton;

	void OnEnable()
	{
		playButton = transform.Find("Play").GetComponent<tk2dUIItem>();
		playButton.OnClickUIItem += Clicked;
		tutorialButton = transform.Find("Tutorial").GetComponent<tk2dUIItem>();
		tutorialButton.OnClickUIItem += Clicked;
	}

	void Clicked (tk2dUIItem clickedItem)
	{
		if(clickedItem == playButton)
		{
			Application.LoadLevel(1);
		}else if(clickedItem == tutorialButton)
		{
			Application.LoadLevel(2);
		}
	}

	void OnDisable()
	{
		playButton.OnClickUIItem -= Clicked;
		tutorialButton.OnClickUIItem -= Clicked;
	}

	void Start () {
		// GameOverMenu casts Social.Active to the Play Games platform, so it is activated here.
		PlayGamesPlatform.Activate();

		// GameOverMenu stores AutoSignIn after a sign-in, so this launch signs in without asking.
		if(PlayerPrefs.GetInt("AutoSignIn") == 1)
		{
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}

}
