// Stand-in for the AdMob plugin, an ad service. There is no ad network here, so every new ad
// fails to arrive and says so to the registered callbacks.
using System.Collections.Generic;
using UnityEngine;

public interface IAdmobCallback
{
	void OnFailedToReceiveAdCallback (string a_message, string a_errorCode);
	void OnPresentScreenCallback (string a_message);
	void OnDismissScreenCallback (string a_message);
	void OnLeaveApplicationCallback (string a_message);
	void OnReceiveAdCallback (string a_message);
}

public static class AdvertisementHandler
{
	public enum AdvSize { SMART_BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { TOP, CENTER_HORIZONTAL }
	public enum AnimationInType { NO_ANIMATION }
	public enum AnimationOutType { NO_ANIMATION }
	public enum LevelOfDebug { LOW }

	private class Ad
	{
		public object[] settings;
		public bool shown;
	}

	private static readonly Dictionary<string, Ad> ads = new Dictionary<string, Ad> ();
	private static readonly List<IAdmobCallback> callbacks = new List<IAdmobCallback> ();

	public static void CreateNewAdv (string name, AdvSize size, AdvOrientation orientation, Position vertical, Position horizontal,
	                                 bool isTesting, string adUnitId, string testDeviceId, AnimationInType animationIn,
	                                 AnimationOutType animationOut, LevelOfDebug levelOfDebug, bool refresh)
	{
		ads [name] = new Ad { settings = new object[] { size, orientation, vertical, horizontal, isTesting, adUnitId, testDeviceId, animationIn, animationOut, levelOfDebug, refresh } };
		Debug.Log ("ad " + name + " created");
		foreach (IAdmobCallback callback in callbacks.ToArray ())
			callback.OnFailedToReceiveAdCallback ("no ad network here", "NETWORK_ERROR");
	}

	public static void EnableAds (string name) { Show (name, true); }

	public static void DisableAds (string name) { Show (name, false); }

	/// <summary>
	/// Showing or hiding only sets this flag and logs a line, where the plugin puts a banner on the
	/// screen or takes it off.
	/// </summary>
	private static void Show (string name, bool shown)
	{
		Ad ad;
		if (ads.TryGetValue (name, out ad) && ad.shown != shown) {
			ad.shown = shown;
			Debug.Log ("ad " + name + (shown ? " shown" : " hidden"));
		}
	}

	public static void RegisterCallback (IAdmobCallback callback) { callbacks.Add (callback); }

	public static void UnregisterAllCallbacks () { callbacks.Clear (); }
}
