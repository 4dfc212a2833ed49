// Stand-ins for the Play Games plugin's clients, a sign-in service: the editor's dummy, which never
// signs in, and the device's, which signs a local player in at once and keeps what is reported.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate (Action<bool> callback);
		bool IsAuthenticated ();
		void SubmitScore (string board, long score, Action<bool> callback);
		void UnlockAchievement (string achievement, Action<bool> callback);
		void ShowLeaderboardUI (string board);
	}

	public class DummyClient : IPlayGamesClient
	{
		public void Authenticate (Action<bool> callback)
		{
			Debug.Log ("sign-in: not in the editor");
			callback (false);
		}

		public bool IsAuthenticated () { return false; }
		public void SubmitScore (string board, long score, Action<bool> callback) { callback (false); }
		public void UnlockAchievement (string achievement, Action<bool> callback) { callback (false); }
		public void ShowLeaderboardUI (string board) { }
	}
}

namespace GooglePlayGames.Android
{
	public class AndroidClient : GooglePlayGames.BasicApi.IPlayGamesClient
	{
		private bool signedIn;
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();
		private readonly HashSet<string> achievements = new HashSet<string> ();

		public void Authenticate (Action<bool> callback)
		{
			signedIn = true;
			Debug.Log ("sign-in: local player signed in");
			callback (true);
		}

		public bool IsAuthenticated () { return signedIn; }

		public void SubmitScore (string board, long score, Action<bool> callback)
		{
			// Scores stay in this object, where the real client sends them to the Play Games
			// service; only a higher score replaces the kept one per board, and the callback
			// reports the sign-in state whether or not anything was kept.
			if (signedIn && (!bestScores.ContainsKey (board) || bestScores [board] < score))
				bestScores [board] = score;
			callback (signedIn);
		}

		public void UnlockAchievement (string achievement, Action<bool> callback)
		{
			if (signedIn && achievements.Add (achievement))
				Debug.Log ("achievement unlocked: " + achievement);
			callback (signedIn);
		}

		public void ShowLeaderboardUI (string board)
		{
			long best;
			bestScores.TryGetValue (board, out best);
			Debug.Log ("leaderboard " + board + ": best " + best);
		}
	}
}
