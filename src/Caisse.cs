using UnityEngine;

// A pickup-feed row: the items of a crate and the time it was taken.
public class Caisse
{
	public CaisseBonus[] bonus;
	public float time;

	public Caisse(CaisseBonus[] bonus)
	{
		this.bonus = bonus;
		time = Time.time;
	}
}
