using UnityEngine;

/// <summary>
/// Moves left at Speed units a second until Stopped. Ground, towers and drafts keep the base
/// speed of 3; clouds and hills set their own in Start.
/// </summary>
public class ScrollingObject : MonoBehaviour
{
	private float speed = 3f;
	private bool stopped;

	// Update is called once per frame
	void Update ()
	{
		if (!stopped) {
			transform.Translate (-speed * Time.deltaTime, 0f, 0f);
		}
	}

	public float Speed {
		get { return speed; }
		set { speed = value; }
	}

	public bool Stopped {
		get { return stopped; }
		set { stopped = value; }
	}
}
