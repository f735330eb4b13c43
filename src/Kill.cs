using UnityEngine;

// A kill-feed row: k1 the one killed, k2 the killer, a the weapon, t the time.
public class Kill
{
	public string k1, k2, a;
	public float t;

	public Kill(string k1, string k2, string a)
	{
		this.k1 = k1;
		this.k2 = k2;
		this.a = a;
		t = Time.time;
	}
}
