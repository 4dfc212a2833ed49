/*
 * Animates this object up to local y = 9 and back down to its starting spot, easing each leg over
 * half a second. While an animation is under way, SummonHand is ignored, because the summoned flag
 * is set at the start and cleared only at the end of the return leg.
 */
using UnityEngine;
using System.Collections;

public class Hand : MonoBehaviour
{
	private const float HandSpeed = 0.5f;
	private const float HandEndLocation = 9f;
	private bool summoned;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SummonHand ()
	{
		if (!summoned) {
			ShowHand ();
			summoned = true;
		}
	}

	private void ShowHand ()
	{
		Vector3 fromPos = new Vector3 (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		Vector3 toPos = new Vector3 (transform.localPosition.x, HandEndLocation, transform.localPosition.z);
		StartCoroutine (TweenHand (transform, fromPos, toPos, HandSpeed));
	}

	private IEnumerator TweenHand (Transform trans, Vector3 fromPos, Vector3 toPos, float time)
	{
		//snap
		for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime) {
			float nt = Mathf.Clamp (elapsed / time, 0f, 1f);
			nt = Mathf.Sin (nt * Mathf.PI * 0.5f);
			trans.localPosition = Vector3.Lerp (fromPos, toPos, nt);
			yield return 0;
		}
		trans.localPosition = toPos;
		//retreat
		for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime) {
			float nt = Mathf.Clamp (elapsed / time, 0f, 1f);
			nt = Mathf.Sin (nt * Mathf.PI * 0.5f);
			trans.localPosition = Vector3.Lerp (toPos, fromPos, nt);
			yield return 0;
		}
		trans.localPosition = fromPos;
		// Cleared only here, about one second after the summon, so a later call can start a new
		// one.
		summoned = false;
	}
}
