/*
 * Each cloud gets a random speed on start: 1.5 to 4.5 normally, 2.85 to 3 in the tutorial.
 */
using UnityEngine;

public class Cloud : ScrollingObject 
{
	// Use this for initialization
	void Start () 
	{
		if(Application.loadedLevelName != "Tutorial")
		{
			float r = UnityEngine.Random.Range(0.5f, 1.5f);
			Speed = 3f * r;
		}else{
			float r = UnityEngine.Random.Range(0.95f, 1.0f);
			Speed = 3f * r;
		}
	}
}
