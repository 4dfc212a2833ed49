/*
 * Spawns the scrolling world each frame while not stopped. It chains ground pieces off the newest
 * one, puts clouds and updrafts at random heights at this object's x and hills and mountains at
 * twice its x, and adds a tower every eight seconds. Most spawns are rolled on fixed check
 * intervals with a 1-in-N chance. Updrafts wait half a second after each spawn, while hills and
 * mountains pause for a long timeout once a count is reached, then reset the count. Clouds, hills
 * and mountains take their scale from this object's own transform.
 */
using UnityEngine;

public class MapMaker : MonoBehaviour
{
	private const float GroundGenXThreshhold = 2f;

	private const int CloudRopeHeight = 5;
	/// <summary>
	/// Chance constants feed int Random.Range(1, N), whose upper bound is excluded, so 24 means a
	/// 1-in-23 roll per check.
	/// </summary>
	private const int CloudGenChance = 24;
	private const float CloudGenCheck = .1f;

	private const int DraftGenChance = 37;
	private const float DraftGenCheck = .1f;
	private const float DraftGenDelay = .5f;

	private const int HillGenChance = 35;
	private const float HillGenCheck = .2f;
	private const float HillGenTimeout = 62.18f;
	private const int MaxHills = 16;

	private const int MountainGenChance = 30;
	private const float MountainGenCheck = .18f;
	private const float MountainGenTimeout = 263.97f;
	private const int MaxMountaints = 30;

	private const float TowerGenInterval = 8f;

	private const int ScreenBottom = -10;

	private float towerGenCounter;
	private float hillGenCounter;
	private float mountainGenCounter;
	private float mountainGenTimeoutCounter;
	private float hillGenTimeoutCounter;
	private float cloudGenCounter;
	private float draftGenCounter;
	private float draftDelayCounter;
	private int mountainCount;
	private int hillCount;

	//cloud and updraft
	public GameObject draftPrefab;
	public GameObject cloudPrefab;
	//decor
	public GameObject hillPrefab;
	public GameObject groundPrefab;
	public GameObject towerPrefab;
	public GameObject mountainPrefab;

	//cloud assemblies
	public GameObject cloudAssemblyPrefab;
	public GameObject cloudAssemblyDualPrefab;

	private bool stopped;
	/// <summary>
	/// The newest ground piece; only its x decides when the next one is made.
	/// </summary>
	private Transform curGround;

	// Use this for initialization
	void Start ()
	{
		// A Ground-tagged object must already exist in the scene for the chain to start.
		curGround = GameObject.FindGameObjectWithTag ("Ground").transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!stopped) {
			//generate ground
			if (curGround.localPosition.x <= GroundGenXThreshhold) {
				GenerateGround ();
			}

			cloudGenCounter += Time.deltaTime;
			// Every 0.1 s there is a 1-in-23 roll; the counter resets whether or not a cloud
			// spawns.
			if (cloudGenCounter >= CloudGenCheck) {
				if (Random.Range (1, CloudGenChance) == 1) {
					GenerateCloud ();
				}
				cloudGenCounter = 0;
			}

			draftGenCounter += Time.deltaTime;
			if (draftGenCounter >= DraftGenCheck) {
				// While the post-spawn delay runs, draftGenCounter is not reset, so the delay is
				// decremented every frame until it reaches zero. After that, rolls resume every
				// 0.1 s with a 1-in-36 chance.
				if (draftDelayCounter > 0) {
					//delay draft generation;
					draftDelayCounter -= Time.deltaTime;
				} else {
					if (Random.Range (1, DraftGenChance) == 1) {
						GenerateDraft ();
					}
					draftGenCounter = 0;
				}
			}
			//hill generation
			if (hillGenTimeoutCounter > 0) {
				// While the hill timeout is active, no rolls happen; when it expires the count
				// restarts from zero.
				hillGenTimeoutCounter -= Time.deltaTime;
				if (hillGenTimeoutCounter <= 0) {
					//stop timing out!
					hillCount = 0;
					Debug.Log ("Start making hills again!");
				}
			} else {
				hillGenCounter += Time.deltaTime;
				if (hillGenCounter >= HillGenCheck) {
					// A 1-in-34 roll every 0.2 s; the 16th hill starts a 62.18 s pause.
					if (Random.Range (1, HillGenChance) == 1) {
						GenerateHill ();
						hillCount++;
						if (hillCount >= MaxHills) {
							//stop generating hills for a bit!
							Debug.Log ("Stop making hills!");
							hillGenTimeoutCounter = HillGenTimeout;
						}
					}
					hillGenCounter = 0f;
				}
			}

			//mountain generation
			if (mountainGenTimeoutCounter > 0) {
				mountainGenTimeoutCounter -= Time.deltaTime;
				if (mountainGenTimeoutCounter <= 0) {
					//stop timing out!
					mountainCount = 0;
					Debug.Log ("Start making mountains again!");
				}
			} else {
				mountainGenCounter += Time.deltaTime;
				if (mountainGenCounter >= MountainGenCheck) {
					// Same scheme as hills with a 1-in-29 roll every 0.18 s, but the count is
					// raised inside GenerateMountain; the 30th mountain starts a 263.97 s pause.
					if (Random.Range (1, MountainGenChance) == 1) {
						GenerateMountain ();
						if (mountainCount >= MaxMountaints ) {
							//stop generating mountains for a bit!
							Debug.Log ("Stop making mountains!");
							mountainGenTimeoutCounter = MountainGenTimeout;
						}
					}
					mountainGenCounter = 0f;
				}
			}

			towerGenCounter += Time.deltaTime;
			// Towers are not random: one spawns each time eight seconds accumulate.
			if (towerGenCounter >= TowerGenInterval) {
				GenerateTower ();
				towerGenCounter = 0f;
			} 
		}
	}

	//cloud and updraft generation
	private void GenerateCloud ()
	{
		// A size from 0.4 to 1.35 multiplies this object's x and y scale for the cloud.
		float size = Random.Range (.4f, 1.35f);
		GameObject cloud = (GameObject) Instantiate (cloudPrefab);
		// The int overload makes heights whole numbers from -9 to 8.
		float heightOffset = Random.Range (-9, 9);
		Vector3 cloudLoc = new Vector3 (transform.localPosition.x, heightOffset, cloud.transform.localPosition.z);
		cloud.transform.localPosition = cloudLoc;

		cloud.transform.localScale = new Vector3 (transform.localScale.x * size, transform.localScale.y * size, transform.localScale.z);
		// Only clouds below size 1 get a smaller collider radius; larger ones keep the prefab
		// radius.
		if (size < 1) {
			cloud.GetComponent<SphereCollider> ().radius *= size;
		}

		RaycastHit hit = new RaycastHit ();
		// Sweeps 0.001 units to the left; if it reports any hit, the new cloud is destroyed
		// straight away.
		if (cloud.rigidbody.SweepTest (Vector3.left, out hit, .001f)) {
			Destroy (cloud);
		}
	}

	private void GenerateCloudAssembly ()
	{
		float size = Random.Range (.4f, 1.35f);

		GameObject asm;
		// Sizes below 0.7 use the single assembly prefab and others the dual one; only the first
		// child is scaled, resized and possibly destroyed.
		if (size < 0.7f) {
			asm = (GameObject) Instantiate (cloudAssemblyPrefab);
		} else {
			asm = (GameObject) Instantiate (cloudAssemblyDualPrefab);
		}

		GameObject cloud = asm.transform.GetChild (0).gameObject;

		float heightOffset = Random.Range (-9, 9);
		Vector3 cloudLoc = new Vector3 (transform.localPosition.x, heightOffset, asm.transform.localPosition.z);
		asm.transform.localPosition = cloudLoc;

		cloud.transform.localScale = new Vector3 (transform.localScale.x * size, transform.localScale.y * size, transform.localScale.z);
		if (size < 1) {
			cloud.GetComponent<SphereCollider> ().radius *= size;
		}

		RaycastHit hit = new RaycastHit ();
		if (cloud.rigidbody.SweepTest (Vector3.left, out hit, .001f)) {
			Destroy (cloud);
		}
	}

	private void GenerateDraft ()
	{
		GameObject draft = (GameObject) Instantiate (draftPrefab);
		float heightOffset = Random.Range (-9, 9);
		Vector3 draftLoc = new Vector3 (transform.localPosition.x, heightOffset, transform.localPosition.z);
		draft.transform.localPosition = draftLoc;

		// Starts the half-second pause that Update counts down before the next updraft roll.
		draftDelayCounter = DraftGenDelay;
	}

	//scenery generation
	private void GenerateGround ()
	{
		// Example: an old piece at x = 1.7 gives distanceLeft 0.3, so the new piece is shifted 0.3
		// left of the prefab position, carrying over how far the old piece passed the threshold.
		float overlapDistance = curGround.localPosition.x;
		float distanceLeft = GroundGenXThreshhold - overlapDistance;
		GameObject ground = (GameObject) Instantiate (groundPrefab);
		curGround = ground.transform;
		curGround.Translate (-distanceLeft, 0f, 0f);
	}

	private void GenerateHill ()
	{
		// Hill sizes run from 0.4 up to Hill.MaxSize, 2.2.
		float size = Random.Range (0.4f, Hill.MaxSize);
		GameObject hill = (GameObject) Instantiate (hillPrefab);
		Vector3 hillLoc = new Vector3 (0f, 0f, 0f);
		//move to the right side of screen
		hillLoc.x = transform.localPosition.x * 2;
		//position it on ground
		hillLoc.y = ScreenBottom - (ScreenBottom - hill.transform.localPosition.y) * size;
		//move towards back of screen
		hillLoc.z = hill.transform.localPosition.z - (Hill.MaxSize - size);
		// Y keeps the prefab's height above ScreenBottom, scaled by size: prefab y -6 and size 2
		// give -10 - (-4 × 2) = -2. Z is the prefab z minus (2.2 - size), so a full-size hill
		// keeps the prefab z and a 0.4 hill sits 1.8 lower.
		hill.transform.localPosition = hillLoc;
		//scale
		hill.transform.localScale = new Vector3 (transform.localScale.x * size, transform.localScale.y * size, transform.localScale.z);
		//set size
		Hill hillScript = hill.GetComponent<Hill> ();
		// Set right after Instantiate, so Hill.Start, which runs later, sees this size when it
		// derives speed and tint.
		hillScript.Size = size;
	}

	private void GenerateMountain ()
	{
		float size = Random.Range (0.4f, 1.4f);
		GameObject mountain = (GameObject) Instantiate (mountainPrefab);
		Vector3 mountainLoc = new Vector3 (0f, 0f, 0f);
		//move to the right side of screen
		mountainLoc.x = transform.localPosition.x * 2;
		//position it on ground
		mountainLoc.y = ScreenBottom - (ScreenBottom - mountain.transform.localPosition.y) * size;
		//move towards back of screen
		mountainLoc.z = mountain.transform.localPosition.z - (1.4f - size);
		// Same placement as hills, with 1.4 as the top size, so a size 1.4 mountain keeps the
		// prefab z.
		mountain.transform.localPosition = mountainLoc;
		//scale
		mountain.transform.localScale = new Vector3 (transform.localScale.x * size, transform.localScale.y * size, transform.localScale.z);
		//set size
		Mountain mountainScript = mountain.GetComponent<Mountain> ();
		mountainScript.Size = size;

		// Counted here rather than in Update; Update compares it with MaxMountaints after this
		// call returns.
		mountainCount++;
	}

	private void GenerateTower ()
	{
		float randomHeight = Random.Range (1f, 3.13f);

		GameObject tower = (GameObject) Instantiate (towerPrefab);
		tk2dTiledSprite towerScript = tower.GetComponent<tk2dTiledSprite> ();
		towerScript.dimensions = new Vector2 (towerScript.dimensions.x, towerScript.dimensions.y * randomHeight);
		// The 1–3.13 height factor stretches the tiled sprite, and y uses the same ScreenBottom
		// formula: prefab y -8 and factor 2 give -10 - (-2 × 2) = -6.
		Vector3 towerLoc = new Vector3 (tower.transform.localPosition.x, ScreenBottom - (ScreenBottom - tower.transform.localPosition.y) * randomHeight, tower.transform.localPosition.z);
		tower.transform.localPosition = towerLoc;
	}

	/// <summary>
	/// Set by HUD.StopMovement; while it is true, Update generates nothing and every counter holds
	/// its value.
	/// </summary>
	public bool Stopped {
		get { return stopped; }
		set { stopped = value; }
	}
}
