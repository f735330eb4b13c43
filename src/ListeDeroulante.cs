using UnityEngine;

/// <summary>
/// State of a drop-down list drawn by Interface1: labels holds pairs of _TEXTES indexes (name,
/// description), autorize the indexes that may be chosen.
/// </summary>
public class ListeDeroulante
{
	public int[] labels, autorize;
	public float posX, posY;
	public bool open;
	public int selectedIndex;
	public Vector2 scrollPosition;

	public ListeDeroulante(int[] labels, float posX, float posY, bool open, int selectedIndex, int[] autorize)
	{
		this.labels = labels;
		this.posX = posX;
		this.posY = posY;
		this.open = open;
		this.selectedIndex = selectedIndex;
		this.autorize = autorize;
	}
}
