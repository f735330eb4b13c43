/*
 * Stamps an avatar image into a copy of this renderer's main texture. Start assigns the copy to
 * the material and yields once a second until Memory.avatar is set. It then decodes the avatar
 * into a point-filtered texture, passes it through rotateTexture at 270 degrees and resizeTexture
 * at 165 by 80, and writes the result into the copy. Each intermediate texture is destroyed once
 * the next step has made its successor.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ApplyAvatarImage : MonoBehaviour
{

	public virtual IEnumerator Start()
	{
		// The copy keeps the SetPixel calls below from changing the original texture; the cast
		// gives null unless the main texture is a Texture2D.
		Texture2D texture = Instantiate<Texture>(GetComponent<Renderer>().material.mainTexture) as Texture2D;
		GetComponent<Renderer>().material.mainTexture = texture;
		while (Memory.avatar == null)
		{
			yield return new WaitForSeconds(1f);
		}
		Texture2D barretAvatar = new Texture2D(4, 4, Memory.avatar.format, true)
		{
			anisoLevel = 0,
			filterMode = FilterMode.Point
		};
        // The avatar is encoded to PNG for LoadImage, which decodes only PNG or JPG data and
        // resizes the 4x4 placeholder to fit.
        ImageConversion.LoadImage(barretAvatar, ImageConversion.EncodeToPNG(Memory.avatar));
		Texture2D rotated = rotateTexture(barretAvatar, 270);
		Destroy(barretAvatar);
		barretAvatar = resizeTexture(rotated, 165, 80);
		Destroy(rotated);
		for (int i = 0; i < barretAvatar.width; i++)
		{
			for (int j = 0; j < barretAvatar.height; j++)
			{
				// Offset (70, 75) places the 165 by 80 image in columns 70 to 234 and rows 75 to
				// 154 of the copy.
				texture.SetPixel(i + 70, j + 75, getPixel(barretAvatar, i, j));
			}
		}
		texture.Apply(true);
		Destroy(barretAvatar);
	}
	
	/// <summary>
	/// Bilinear resampling: output texel (inX, inY) maps to source point (inX * stepX, inY * stepY)
	/// and blends its four neighbours by the fractional parts, reusing the edge texel past the last
	/// row or column. For a 100-wide source and width 165, stepX is about 0.606, so inX = 5 gives
	/// x0 = 3, x1 = 4 and ratioX about 0.03. Only r, g and b are blended; Color(r, g, b) sets alpha
	/// to 1.
	/// </summary>
	public virtual Texture2D resizeTexture(Texture2D tex, int width, int height)
	{
		float ratioX = 0f;
		float ratioY = 0f;
		float ratioY1 = 0f; 
		int x1 = 0;
		int y1 = 0;
		int x0 = 0;
		int y0 = 0;
		float red = 0f;
		float green = 0f;
		float blue = 0f;
		float part1 = 0f;
		float part2 = 0f;
		Texture2D result = new Texture2D(width, height);
		Texture2D newTex = Instantiate(tex);
		Color v1;
		Color v2;
		Color v3;
		Color v4;
		v1 = new Color();
		v2 = new Color();
		v3 = new Color();
		v4 = new Color();
		float stepX = (float)newTex.width / width;
		float stepY = (float)newTex.height / height;
		for (int inX = 0 ; inX < width ; inX++) 
		{
			for (int inY = 0 ; inY < height ; inY++) 
			{
				x0 = (int) Mathf.Floor(inX * stepX);
				y0 = (int) Mathf.Floor(inY * stepY);
				x1 = x0 + 1;
				if (x1 >= newTex.width)
				{
					x1 = x0;
				}
				y1 = y0 + 1;
				if (y1 >= newTex.height)
				{
					y1 = y0;
				}
				ratioX = inX * stepX - x0;
				ratioY = inY * stepY - y0;
				float ratioX1 = 1 - ratioX;
				ratioY1 = 1 - ratioY;
				v1 = newTex.GetPixel(x0, y0);
				v2 = newTex.GetPixel(x1, y0);
				v3 = newTex.GetPixel(x0, y1);
				v4 = newTex.GetPixel(x1, y1);
				part1 = ratioX1 * v1.b +  ratioX * v2.b;
				part2 = ratioX1 * v3.b +  ratioX * v4.b;
				blue = ratioY1 * part1 + ratioY * part2;
				part1 = ratioX1 * v1.g +  ratioX * v2.g;
				part2 = ratioX1 * v3.g +  ratioX * v4.g;
				green = ratioY1 * part1 + ratioY * part2;
				part1 = ratioX1 * v1.r +  ratioX * v2.r;
				part2 = ratioX1 * v3.r +  ratioX * v4.r;
				red = ratioY1 * part1 + ratioY * part2;
				result.SetPixel(inX, inY, new Color(red, green, blue));
			}
		}
		result.Apply();
		Destroy(newTex);
		return result;
	}
    
	/// <summary>
	/// Inverse mapping: each destination texel reads the source at a point that starts from (xc,
	/// yc) and steps by (ix, iy) per y and by (jx, jy) per x. Here (xc, yc) is the rotated corner
	/// (-w/2, -h/2) shifted by half the size, and (ix, iy) and (jx, jy) are the rotated unit
	/// vectors, about (0, -1) and (1, 0) at 270 degrees. Points off the texture come back clear.
	/// </summary>
	public virtual Texture2D rotateTexture(Texture2D tex, float angle)
	{
		int x = 0;
		int y = 0;
		float originalX = 0f;
		float originalY = 0f;
		float columnX = 0f;
		float columnY = 0f;
		Texture2D result = new Texture2D(tex.width, tex.height);
		int w = tex.width;
		int h = tex.height;
		float xc = rot_x(angle, -w / 2f, -h / 2f) + w / 2f;
		float yc = rot_y(angle, -w / 2f, -h / 2f) + h / 2f;
		float ix = rot_x(angle, 1f, 0f);
		float iy = rot_y(angle, 1f, 0f);
		float jx = rot_x(angle, 0f, 1f);
		float jy = rot_y(angle, 0f, 1f);
		originalX = xc;
		originalY = yc;
		for (x = 0; x < tex.width; x++) 
		{
			columnX = originalX;
			columnY = originalY;
			for (y = 0; y < tex.height; y++) 
			{
				columnX = columnX + ix;
				columnY = columnY + iy;
				result.SetPixel(x, y, getPixel(tex, columnX, columnY));
			}
			originalX = originalX + jx;
			originalY = originalY + jy;
		}
		result.Apply();
		return result;
	}

	private Color getPixel(Texture2D tex, float x, float y)
	{
		Color color;
		color = new Color();
		int intX = Mathf.FloorToInt(x);
		int intY = Mathf.FloorToInt(y);
		if (intX > tex.width || intX < 0 || intY > tex.height || intY < 0) 
		{
			color = Color.clear;
		} 
		else 
		{
			color = tex.GetPixel(intX, intY);
		}
		return color;
	}
    
	private float rot_x(float angle, float x, float y)
	{
		float cos = Mathf.Cos(angle / 180f * Mathf.PI);
		float sin = Mathf.Sin(angle / 180f * Mathf.PI);
		return x * cos + y * -sin;
	}
    
	private float rot_y(float angle, float x, float y)
	{
		float cos = Mathf.Cos(angle / 180f * Mathf.PI);
		float sin = Mathf.Sin(angle / 180f * Mathf.PI);
		return x * sin + y * cos;
	}
}
