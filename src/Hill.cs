/*
 * A scrolling hill whose Size, set after spawning, makes smaller hills scroll faster and tint
 * lighter.
 */
using UnityEngine;

public class Hill : ScrollingObject
{
	public const float MaxSize = 2.2f;
	public const float MinSize = 0.6f;

	private float size;
	private tk2dSprite sprite;

	// Use this for initialization
	void Start ()
	{
		// With MaxSize + MinSize = 2.8, size 2.2 gives Speed 0.45 and size 0.4 gives 1.8.
		Speed = 0.75f * ((MaxSize + MinSize) - size);
		sprite = transform.GetComponent<tk2dSprite> ();
		sprite.color = new Color ((MaxSize + MinSize) - size, (MaxSize + MinSize) - size, (MaxSize + MinSize) - size);
	}
	
	public float Size {
		get { return size; }
		set { size = value; }
	}
}
