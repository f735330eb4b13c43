using UnityEngine;

// A chat line: text, colour, and e, the time it was posted (it fades in from there).
public class Chat
{
	public string t;
	public Color c;
	public float e;

	public Chat(string t, Color c)
	{
		this.t = t;
		this.c = c;
		e = Time.time;
	}
}
