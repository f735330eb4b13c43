using UnityEngine;

// A kill-feed row: the one killed, the killer, the weapon and the time.
public class Kill
{
	public string victime, tueur, arme;
	public float temps;

	public Kill(string victime, string tueur, string arme)
	{
		this.victime = victime;
		this.tueur = tueur;
		this.arme = arme;
		temps = Time.time;
	}
}
