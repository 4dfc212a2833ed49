using UnityEngine;

public class AdDebug : MonoBehaviour {

	public tk2dTextMesh debugText;

	// Use this for initialization
	void Start ()
	{
		#if UNITY_ANDROID
		Singleton<AdListener>.Instance.AdDebug = this;
		AdvertisementHandler.UnregisterAllCallbacks();
		AdvertisementHandler.RegisterCallback(Singleton<AdListener>.Instance);
		#endif
	}

	void OnDestroy()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetDebugText(string message)
	{
		debugText.text = message;
	}
}
