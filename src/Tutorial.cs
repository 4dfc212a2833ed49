using UnityEngine;

/// <summary>
/// Holds a bird that died in the tutorial, summons the hand and starts the game once the hand is
/// gone again.
/// </summary>
public class Tutorial : MonoBehaviour
{
	// The hand's snap and retreat take 0.5 s each.
	private const float HandTime = 1f;

	private float loadCounter;

	// Update is called once per frame
	void Update ()
	{
		if (loadCounter > 0) {
			loadCounter -= Time.deltaTime;
			if (loadCounter <= 0) {
				Application.LoadLevel (1);
			}
		}
	}

	public void BirdDead (Rigidbody birdBody)
	{
		birdBody.isKinematic = true;
		GameObject.Find ("Hand").GetComponent<Hand> ().SummonHand ();
		loadCounter = HandTime;
	}
}
