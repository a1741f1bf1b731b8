// Replaces the NGUI UI kit: UIAtlas and UIFont, plain holders of a material and its sprite list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One named rectangle of an atlas texture, in pixels.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd != null && sd.name == name) return sd;
		return null;
	}

	internal bool TryGetSpriteRect(string name, out Rect rect)
	{
		UISpriteData sd = GetSprite(name);
		rect = sd != null ? new Rect(sd.x, sd.y, sd.width, sd.height) : new Rect();
		return sd != null;
	}
}

public class UIFont : MonoBehaviour
{
	public Material material;
	public int defaultSize = 16;
}
