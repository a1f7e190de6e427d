// Stand-ins for 2D Toolkit's sprite and text mesh: they keep the HUD's state; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	/// <summary>The names of the sprites the scene gives this one, in their ids' order.</summary>
	public string[] spriteNames = new string[0];

	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(spriteNames, name);
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;

	public void Commit()
	{
	}
}
