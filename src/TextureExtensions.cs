using UnityEngine;

public static class TextureExtensions
{
	// A sprite over the whole texture, pivot at its centre.
	public static Sprite ToSprite(this Texture2D t)
	{
		return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
	}
}
