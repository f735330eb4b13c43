using UnityEngine;
using Photon.Pun;

/// <summary>
/// A scoreboard row (Memory.ScoreBoard): who the player is, the score, and the network measures.
/// decalage is a ring of clock offsets, newest first, filled by NetworkInit.OnPhotonSerializeView.
/// </summary>
public class JoueurCompteur
{
	public FPSParams FPSParams;
	public string login, clan, id;
	public Transform transform;
	public Collider collider;
	public float score, mort, invisible;
	public int report;
	public float[] decalage = new float[10];
	public int numDecalage;
	public bool spectateur, confirmerReport;

	// A spectator.
	public JoueurCompteur(string login, string clan, string classe, string id)
	{
		this.login = login;
		this.clan = clan;
		this.id = id;
		spectateur = true;
	}

	public JoueurCompteur(string login, string clan, Transform t, string classe, float invisible, FPSParams f, string id)
	{
		this.login = login;
		this.clan = clan;
		transform = t;
		collider = t.GetComponent(typeof(CapsuleCollider)) as Collider;
		this.invisible = invisible;
		FPSParams = f;
		this.id = id;
	}

	public void addFrag()
	{
		score++;
	}

	public void addMort()
	{
		mort++;
	}

	public void addReport(short r)
	{
		report += r;
	}

	// Mean clock offset in seconds; -1 while no sample has arrived.
	public float getDecalage()
	{
		if (numDecalage == 0) return -1;
		float total = 0;
		for (int i = 0; i < numDecalage; i++) total += decalage[i];
		return total / numDecalage;
	}

	// Ping in seconds, as the player publishes it in its "ping" property; 0 when unknown.
	public float getPing()
	{
		object p = Propriete("ping");
		return p != null ? System.Convert.ToSingle(p) : 0;
	}

	// Team from the player's "groupe" property, or the one its FPSParams holds.
	public int getGroupe()
	{
		object g = Propriete("groupe");
		return g != null ? System.Convert.ToInt32(g) : (FPSParams ? FPSParams.groupe : 0);
	}

	private object Propriete(string cle)
	{
		PhotonView v = transform ? transform.GetComponent(typeof(PhotonView)) as PhotonView : null;
		return v && v.Owner != null ? v.Owner.CustomProperties[cle] : null;
	}
}
