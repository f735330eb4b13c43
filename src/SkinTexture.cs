using UnityEngine;

// A skin texture being fetched: state 0 loading, 1 loaded, anything else failed.
public class SkinTexture
{
	public int state;
	public Texture2D texture;
}
