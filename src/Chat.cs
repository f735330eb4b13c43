using UnityEngine;

// A chat line: its text, its colour, and the time it was posted (it fades in from there).
public class Chat
{
	public string texte;
	public Color couleur;
	public float temps;

	public Chat(string texte, Color couleur)
	{
		this.texte = texte;
		this.couleur = couleur;
		temps = Time.time;
	}
}
