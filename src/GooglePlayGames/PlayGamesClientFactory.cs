using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Android;

namespace GooglePlayGames
{
	internal class PlayGamesClientFactory
	{
		/// <summary>
		/// Gets the platform specific play games client.
		/// </summary>
		/// <returns>The platform play games client.</returns>
		internal static IPlayGamesClient GetPlatformPlayGamesClient()
		{
			// If we're in the editor, give user a dummy client.
			if (Application.isEditor)
			{
				return new DummyClient();
			}

			return new AndroidClient();
		}
	}
}
