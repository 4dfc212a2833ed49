// Stand-in for 2D Toolkit, a paid asset: sprites, tiled sprites, text meshes and buttons, with
// only what the game's scripts call. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	/// <summary>The name of the sprite shown now, for a run or a test to read.</summary>
	public string CurrentSprite { get; private set; }

	public void SetSprite (string name) { CurrentSprite = name; }
}

public class tk2dTiledSprite : MonoBehaviour
{
	public Vector2 dimensions;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnClickUIItem;

	/// <summary>For the host: the player taps the button.</summary>
	public void Click ()
	{
		if (OnClickUIItem != null)
			OnClickUIItem (this);
	}
}
