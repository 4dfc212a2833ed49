using System;
using UnityEngine;

// Version class. Change version ONLY BEFORE RELEASE

namespace GooglePlayGames
{
	public class PluginVersion
	{
		public const int VersionInt = 2305;
		public const string VersionString = "0.9.01";
		/// <summary>
		/// Kept beside the plugin version numbers so they change together at release.
		/// </summary>
		public const long MinGmsCoreVersionCode = 4323030;
	}
} // GooglePlayGames
