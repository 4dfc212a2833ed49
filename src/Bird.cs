/*
 * Flies the player bird. Pressing space or the mouse button enters the Diving state with a
 * stamina-scaled upward push, and releasing returns to gliding with drag climbing back. Crashing
 * into obstacles, ground or clouds ends the flight in a way chosen by the loaded scene. Eating a
 * princess refills stamina, gives a boost and, after a delay, drops a dress scrap that slides away
 * and then returns hidden under the bird. Update, the collision and trigger callbacks and both
 * tweens share curState, dead, stamina and the rigidbody's drag.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour
{
	private HUD hud;
	private TitleMenu title;
	private Tutorial tutorial;
	private bool dead;

	public enum BirdState{
		Gliding,
		Diving
	}
	private BirdState curState;

	/// <summary>
	/// While gliding, drag climbs back to this cap at DragIncrease per second, e.g. from 0 to 15 in
	/// 1.5 seconds after release.
	/// </summary>
	private const int MaxDrag = 15;
	private const int DragIncrease = 10;

	public const int UpThrust = 310;
		
	private bool flapped;
	private bool tooHigh;
	private tk2dSprite sprite;
	private tk2dSprite dressSprite;
	
	/// <summary>
	/// Also used as a force multiplier for the princess boost and the title-screen knock-back.
	/// </summary>
	private const float PrincessEatenTime = 1.5f;
	private float princessEatenCounter;
	
	private const float DressScrapFallTime = 4.0f;

	/// <summary>
	/// Each flap spends 0.4 stamina, and stamina regains 0.5 per second. A flap from full is scaled
	/// by 1.0 and leaves 0.6, which refills in 0.8 seconds.
	/// </summary>
	private const float FlapDrain = 0.4f;
	private const float RegenStamina = 0.5f;
	private float stamina = 1.0f;
	
	private bool stopped;

	GameObject windSound;

	Vector3 dressScrapInitialPosition;
	Quaternion initialRotation;
	IEnumerator dressScrapTween;

	/// <summary>
	/// Sets every sprite once, then restores the one matching curState. The name is built from the
	/// enum, e.g. Gliding gives "GlidingBird".
	/// </summary>
	public void FixLagPlease()
	{
		// Set the sprite to prevent swapping lag
		sprite.SetSprite("DivingBird");
		sprite.SetSprite("GlidingBirdMouthOpen");
		sprite.SetSprite("DivingBirdMouthOpen");
		sprite.SetSprite("GlidingBird");
		sprite.SetSprite(curState + "Bird");
	}

	void Start ()
	{
		rigidbody.drag = MaxDrag;
		
		sprite = transform.GetComponent<tk2dSprite>();
		FixLagPlease();
		dressSprite = transform.Find("DressScrap").GetComponent<tk2dSprite>();
		dressScrapInitialPosition = dressSprite.transform.localPosition;
		
		windSound = transform.Find("WindSound").gameObject;
		
		initialRotation = transform.rotation;

		// Only one of hud, title and tutorial is found, chosen by scene name; the crash code
		// repeats the same scene test.
		if(Application.loadedLevelName == "TheGame")
		{
			hud = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
		}else if(Application.loadedLevelName == "Title")
		{
			title = GameObject.Find("TitleMenu").GetComponent<TitleMenu>();
		}else if(Application.loadedLevelName == "Tutorial")
		{
			tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
		}
	}

	void Update ()
	{
		if(!stopped)
		{
			if(princessEatenCounter > 0.0f)
			{
				princessEatenCounter -= Time.deltaTime;
				if(princessEatenCounter <= 0.0f)
				{
					DropDressScrap();
				}
			}

			if(curState == BirdState.Diving && !dead)
			{
				// Noses down only while z is above 280 or below 1 degree. Upward velocity is
				// clamped to 0, so the rate is at least 10 degrees per second, e.g. 10*(-1-4) =
				// -50 per second at velocity y -4.
				if(transform.eulerAngles.z > 280 || transform.eulerAngles.z < 1)
				{
					float diveSpeed = rigidbody.velocity.y;
					if(diveSpeed > 0) diveSpeed = 0;

					transform.Rotate(new Vector3(0,0,10 * Time.deltaTime * (-1 + diveSpeed)));
				}
			}

			if(stamina < 1)
			{
				stamina += Time.deltaTime * RegenStamina;
				if(stamina > 1) stamina = 1;

				// Each colour channel is 0.66 + 0.34*stamina, so 0.6 stamina tints the bird to
				// about 0.86.
				sprite.color = new Color(1 * (0.66f + stamina * 0.34f), 
				                         1 * (0.66f + stamina * 0.34f), 
				                         1 * (0.66f + stamina * 0.34f), 1);
			}

			if(curState == BirdState.Gliding && rigidbody.drag < MaxDrag)
			{
				rigidbody.drag += Time.deltaTime * DragIncrease;

				if(rigidbody.drag > MaxDrag) rigidbody.drag = MaxDrag;
			}
				
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) 
			{
				if(!dead && curState == BirdState.Gliding)
				{
					rigidbody.drag = 0;
					curState = BirdState.Diving;
					sprite.SetSprite("DivingBird");
					// When tooHigh, the press still switches to diving, but with no push and no
					// stamina cost.
					if(!tooHigh)
					{
						rigidbody.AddForce(Vector3.up * UpThrust * stamina);
						audio.Play();

						stamina -= FlapDrain;
						if(stamina < 0) stamina = 0; // no negatives allowed.
					}
				}
			}

			if(Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0))
			{
				if(!dead)
				{
					curState = BirdState.Gliding;
					sprite.SetSprite("GlidingBird");
					
					StartCoroutine(TweenRotate(transform,transform.rotation,initialRotation,0.3f));
				}
			}

			// Above local height 9.5 a constant downward force of 27 pushes back, the wind sound
			// plays once on each entry, and tooHigh blocks the flap push.
			if(transform.localPosition.y > 9.5)
			{
				if(!tooHigh)
				{
					windSound.audio.Play();
					tooHigh = true;
				}

				rigidbody.AddForce(Vector3.down * 27f);
			}
			else if(tooHigh)
			{
				tooHigh = false;
			}
		}
	}
	// Any bird collisions with these things will trigger game over...
	void OnCollisionEnter(Collision collision) {

		// Clouds get toppled when hit
		if(collision.collider.tag == "Cloud") {
			// A hit cloud stops being kinematic and is pushed away from the bird with force 20. It
			// still counts as a crash below.
			collision.collider.rigidbody.isKinematic = false;
			Vector3 dir = collision.transform.position - transform.position;
			collision.collider.attachedRigidbody.AddForceAtPosition(dir.normalized * 20, transform.position);
		}

		// ~~ CRASH ~~ if we hit any of these things.
		if(collision.collider.tag == "Obstacle" || collision.collider.tag == "Ground"
			 || collision.collider.tag == "Cloud" ) {
			// dead makes the crash run once. Press and release input and the dive rotation then
			// ignore the bird, and lifting the constraints lets it tumble.
			if(!dead) {
				dead = true;
				
				rigidbody.drag = 0;
				curState = BirdState.Diving;
				sprite.SetSprite("DivingBird");
				rigidbody.constraints = RigidbodyConstraints.None;

				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,-1);

				if(Application.loadedLevelName == "TheGame")
				{
					hud.DeadAlert(true);
				}else if(Application.loadedLevelName == "Title")
				{
					rigidbody.AddForce(Vector3.left * UpThrust * PrincessEatenTime);
					title.audio.Play();
				}else if(Application.loadedLevelName == "Tutorial")
				{
					tutorial.BirdDead(rigidbody);
				}
		}
	}
}

	void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Princess")
		{
			// Velocity is zeroed first so the boost of 310*1.5 = 465 always starts from rest.
			rigidbody.velocity = new Vector3(0,0,0);
			rigidbody.drag = 0;

			rigidbody.AddForce(Vector3.up * UpThrust * PrincessEatenTime);

			stamina = 1;

			other.transform.parent.audio.Play();
			Destroy(other.gameObject);
			
			sprite.SetSprite(curState + "Bird");
			
			sprite.color = Color.white;
			
			// Arms the countdown in Update that calls DropDressScrap 1.5 seconds later.
			princessEatenCounter = PrincessEatenTime;
			
			// A scrap still falling stops and goes back under the bird.
			if(dressScrapTween != null) StopCoroutine(dressScrapTween);
			dressSprite.transform.parent = transform;
			dressSprite.transform.localPosition = dressScrapInitialPosition;
			dressSprite.color = Color.white;

			
			if(Application.loadedLevelName == "TheGame")
			{
				hud.Score++;
			}
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if(other.tag == "PrincessSensor")
		{
			sprite.SetSprite(curState + "Bird");
		}
	}

	void OnTriggerStay(Collider other) 
	{
		 if(other.tag == "Updraft") 
		 {
			if(curState == BirdState.Gliding)
			{
				rigidbody.drag = 3;
				// Lift applies only while gliding. At a 0.02 step this is 100*50*0.02 = 100 per
				// physics step, with drag held at 3.
				rigidbody.AddForce(Vector3.up * 100 * Time.deltaTime * 50);
			}

		} 
		else if(other.tag == "PrincessSensor")
		{
			sprite.SetSprite(curState + "BirdMouthOpen");
		}
	}

	public void DropDressScrap()
	{
		Transform dressScrap = dressSprite.transform;

		// Reparenting to the bird's parent leaves the scrap behind as the bird moves, and it then
		// slides 7 units left and down over 4 seconds.
		dressScrap.parent = dressScrap.parent.parent;

		Vector3 finalPosition = new Vector3(dressScrap.localPosition.x -7,dressScrap.localPosition.y-7,dressScrap.localPosition.z);

		dressScrapTween = TweenDressScrap(dressScrap,dressScrap.localPosition,finalPosition,DressScrapFallTime);
		StartCoroutine(dressScrapTween);
	}

	IEnumerator TweenRotate(Transform trans, Quaternion fromRotation, Quaternion toRotation, float time) 
	{
		float elapsed = 0.0f;
		
		while (elapsed < time) 
		{
			float nt = Mathf.Clamp01(elapsed / time);
			// Sine ease-out: halfway through the time is about 71% of the way, and the line after
			// the loop snaps to the exact target.
			nt = Mathf.Sin(nt * Mathf.PI * 0.5f);
			
			trans.rotation = Quaternion.Lerp(fromRotation, toRotation, nt);
			
			yield return 0;
			
			elapsed += Time.deltaTime;
		}
		
		trans.rotation = toRotation;
	}

	IEnumerator TweenDressScrap(Transform trans, Vector3 fromPos, Vector3 toPos, float time)
	{
		float elapsed = 0.0f;
		
		while (elapsed < time) 
		{
			float nt = Mathf.Clamp01(elapsed / time);
			nt = Mathf.Sin(nt * Mathf.PI * 0.5f);
			
			trans.localPosition = Vector3.Lerp(fromPos, toPos, nt);
			
			yield return 0;
			
			elapsed += Time.deltaTime;
		}
		
		// The scrap is hidden by clearing its colour and reattached at its start offset, ready for
		// the next princess.
		dressSprite.color = Color.clear;
		trans.parent = transform;
		trans.localPosition = dressScrapInitialPosition;
	}

	public bool Stopped
	{
		get
		{
			return stopped;
		}
		set
		{
			// true halts all Update logic and turns off gravity; the setter does not touch
			// velocity.
			stopped = value;
			if(stopped)
			{
				rigidbody.useGravity = false;
			}
			else
			{
				rigidbody.useGravity = true;
			}
		}
	}

}
