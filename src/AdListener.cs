/*
 * Each ad callback is forwarded as a prefixed status line to the AdDebug held in adDebug. Every
 * callback dereferences adDebug, so an AdDebug must assign itself here before any ad event
 * arrives.
 */
using UnityEngine;

public class AdListener : Singleton<AdListener>, IAdmobCallback
{
	private AdDebug adDebug;

	public AdDebug AdDebug
	{
		get
		{
			return adDebug;
		}
		set
		{
			adDebug = value;
		}
	}

	#region IAdmobCallback implementation
	public void OnFailedToReceiveAdCallback(string a_message, string a_errorCode)
	{
		adDebug.SetDebugText("Failed: " + a_message);
	}

	public void OnPresentScreenCallback(string a_message)
	{
		adDebug.SetDebugText("Present: " + a_message);
	}

	public void OnDismissScreenCallback(string a_message)
	{
		adDebug.SetDebugText("Dismiss: " + a_message);
	}

	public void OnLeaveApplicationCallback(string a_message)
	{
		adDebug.SetDebugText("LeaveApp: " + a_message);
	}

	public void OnReceiveAdCallback(string a_message)
	{
		adDebug.SetDebugText("Receieve: " + a_message);
	}
	#endregion
}
