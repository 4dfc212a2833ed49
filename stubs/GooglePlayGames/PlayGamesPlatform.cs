// Stand-in for the Play Games plugin's platform, a sign-in service: it hands every call to the
// client that PlayGamesClientFactory gives.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private readonly IPlayGamesClient client;

		private PlayGamesPlatform (IPlayGamesClient client)
		{
			this.client = client;
			localUser = new LocalUser { client = client };
		}

		public ILocalUser localUser { get; private set; }

		/// <summary>Makes a platform with the client of this device Social.Active.</summary>
		public static PlayGamesPlatform Activate ()
		{
			var platform = new PlayGamesPlatform (PlayGamesClientFactory.GetPlatformPlayGamesClient ());
			Social.Active = platform;
			return platform;
		}

		public void ReportScore (long score, string board, Action<bool> callback) { client.SubmitScore (board, score, callback); }

		/// <summary>Progress of 100 unlocks the achievement.</summary>
		public void ReportProgress (string achievement, double progress, Action<bool> callback)
		{
			if (progress >= 100)
				client.UnlockAchievement (achievement, callback);
			else
				callback (false);
		}

		public void ShowLeaderboardUI (string board) { client.ShowLeaderboardUI (board); }

		private class LocalUser : ILocalUser
		{
			public IPlayGamesClient client;

			public bool authenticated { get { return client.IsAuthenticated (); } }

			public void Authenticate (Action<bool> callback) { client.Authenticate (callback); }
		}
	}
}
