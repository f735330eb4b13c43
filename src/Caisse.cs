using UnityEngine;

// A pickup-feed row: the items of a crate and the time it was taken.
public class Caisse
{
	public CaisseBonus[] cb;
	public float t;

	public Caisse(CaisseBonus[] cb)
	{
		this.cb = cb;
		t = Time.time;
	}
}
