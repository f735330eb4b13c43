/*
 * Handles a player's trigger contacts and external pushes. OnTriggerEnter switches on the touched
 * object's tag to grant ammo, health or chakra from pickups, deal fire damage with knockback, or
 * register mission checkpoints. Each pickup then plays its effect and starts its disappear
 * coroutine. In a networked relic match, the master client also tracks which player holds the
 * scroll and whether that player stays in a zone, and sends both to the other clients by RPC.
 * OnTriggerExit clears the tree flag and the stay timer. The AddForce overloads all lead to
 * AddForceInternal, which adds to m_ExternalForce until StopForce clears it.
 */
using System;
using UnityEngine;

using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public partial class FPSParams: MonoBehaviour
{
	// Fields
    // buttons
    [NonSerialized]
    private string buttonPressed = "";
    /// <summary>
    /// Marked NonSerialized so Unity keeps these strings out of serialized data.
    /// </summary>
    [NonSerialized]
    private string buttonReleased = "";


	// Methods
		// Bonus life, mana, etc...
	public virtual void OnTriggerEnter(Collider other)
	{
        // A hidden player ignores all trigger contacts, including scroll pickup.
        if (isHidden())
        {
            return;
        }

		GameObject touched = other.gameObject;
		
		switch (touched.tag) {
			case "arbre":
				Arbre = true;
				break;
			case "munition1":
				// The pickup collider sits on a child object, so the Bonus component is looked up
				// on the parent; if the parent has no Bonus, nothing happens.
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					ChangeMunition1(25);
					// Only the owning instance records the pickup through AddBonus, while the ammo
					// change runs on every copy of the player.
					if (isMine)
						AddBonus(new CaisseBonus("Kunai", 25));

					bonus.FXMunition();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "munition2":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					if (isMine)
						AddBonus(new CaisseBonus("KunaiExplosif", 5));
					ChangeMunition2(5);
					bonus.FXMunition();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "munition3":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					if (isMine)
						AddBonus(new CaisseBonus("Shuriken", 20));
					ChangeMunition3(20);
					bonus.FXMunition();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "munition4":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					if (isMine)
						AddBonus(new CaisseBonus("ShurikenOmbre", 1));
					ChangeMunition4(1);
					bonus.FXMunition();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "munition5":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					// The reward is picked from the rounded time modulo 20, giving a value from 0
					// to 19. For example, a network time of 1234 gives (1234 + 200) / 10 = 143.4,
					// which rounds to 143; 143 % 20 = 3, which selects the KunaiExplosif branch.
					float sLoot = Mathf.Round((float)(isNetwork ? (PhotonNetwork.Time + 200d) / 10d : Time.time)) % 20;
					
					// Each branch covers two of the twenty values, so the ten outcomes split the
					// range evenly.
					if (sLoot < 2)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Kunai", 70));
						
						ChangeMunition1(70);
					}
					else if (sLoot < 4)
					{
						if (isMine)
							AddBonus(new CaisseBonus("KunaiExplosif", 20));
						
						ChangeMunition2(20);
					}
					else if (sLoot < 6)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Shuriken", 70));
						
						ChangeMunition3(70);
					}
					else if (sLoot < 8)
					{
						if (isMine)
							AddBonus(new CaisseBonus("ShurikenOmbre", 1));
						
						ChangeMunition4(1);
					}
					else if (sLoot < 10)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Vie", 150));
						
						AddPtsVie(150);
					}
					else if (sLoot < 12)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Chakra", 250));
						
						AddChakra(250);
					}
					else if (sLoot < 14)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Vie", 300));
							
						AddPtsVie(300);
					}
					else if (sLoot < 16)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Chakra", 500));
							
						AddChakra(500);
					}
					else if (sLoot < 18)
					{
						if (isMine)
							AddBonus(new CaisseBonus("Kunai", 15),
									 new CaisseBonus("KunaiExplosif", 5),
									 new CaisseBonus("Shuriken", 15),
									 new CaisseBonus("ShurikenOmbre", 1),
									 new CaisseBonus("Vie", 30),
									 new CaisseBonus("Chakra", 50));
						
						ChangeMunition1(15);
						ChangeMunition2(5);
						ChangeMunition3(15);
						ChangeMunition4(1);
						AddPtsVie(30);
						AddChakra(50);
					}
					else
					{
						// Random.value lies between 0 and 1, so the damage ranges from 100 to 350.
						int damage = Mathf.RoundToInt(UnityEngine.Random.value * 250 + 100);

						if (isMine)
							AddBonus(new CaisseBonus("Vie", -damage));

						// This is the one losing outcome: health is removed with "Bonus" as the
						// cause, and AddBonus records it as a negative Vie entry.
						RemovePtsVie(damage, this.gameObject, "Bonus", false);
					}
					bonus.FXRandom();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "munition6":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					if (isMine)
						AddBonus(new CaisseBonus("Fumigene", 5));
					ChangeMunition5(5);
					bonus.FXMunition();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "feu":
				if (isMine)
					AddBonus(new CaisseBonus("Feu", -30));

				// Fire damages every copy of the player, but only the owner in network play
				// applies the push away from the fire: force 15 within a radius of 20.
				RemovePtsVie(30f, this.gameObject, "Feu", false);
				if (isMine && isNetwork)
					AddForce(touched.transform.position, 15.0f, 20.0f);
				break;
			case "vie":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
                if (bonus)
                {
					if (isMine)
						AddBonus(new CaisseBonus("Vie", 50));
					AddPtsVie(50);
					bonus.FXVie();
                    StartCoroutine(bonus.Disappear());
				}
				break;
			case "chakra":
				bonus = touched.transform.parent.gameObject.GetComponent("Bonus") as Bonus;
				
				if (bonus)
				{
					if (isMine)
						AddBonus(new CaisseBonus("Chakra", 75));
					AddChakra(75);
					bonus.FXChakra();
					StartCoroutine(bonus.Disappear());
				}
				break;
			case "bonus":
				// Checkpoint contacts count only while a mission is active.
				if (Memory.Mission)
                {
					check = touched.GetComponent("CheckPoint") as CheckPoint;
                    if (check)
                    {
						check.FX();
						check.Disappear();
						Memory.Mission.AddCheckPoint();
                    }
				}
				break;
		}

		// Only the master client decides scroll ownership; it then informs the other clients.
		if (isNetwork && Memory.partie == (int)GameMode.RELIQUE && PhotonNetwork.IsMasterClient)
		{
			if (Memory.parcheminOwner == 0 && touched.layer == 21)
			{
				// When no one holds the scroll, the first player to touch a layer 21 object
				// becomes its owner. The stay timer is set to -1, the same value OnTriggerExit
				// uses when the holder leaves.
				Memory.parcheminOwner = (int)Cure.deObfuscate(this.id);
				Memory.parcheminTimer = PhotonNetwork.Time;
				Memory.parcheminStayTimer = -1;
				Memory.parcheminPancarteNum = Memory.GetPancarte();
				
				// The previous marker is hidden before a new one is chosen, so only one stays
				// visible.
				if (Memory.parcheminPancarte)
					Memory.parcheminPancarte.SetActive(false);
				
				Memory.parcheminPancarte = Memory.parcheminPancartes[Memory.parcheminPancarteNum];
				Memory.parcheminPancarte.SetActive(true);
				
				// The marker grows with the player count: with 4 players the scale is 1.6 and the
				// projector size is 51.2.
				float scale = 1 + Memory.NumJoueur * 0.15f;
				Memory.parcheminPancarte.transform.localScale = new Vector3(0.444f, 0.444f, 1.649f) * scale;
				((Projector)Memory.parcheminPancarte.transform.Find("sceau").GetComponent(typeof(Projector))).orthographicSize = 32 * scale;
				Memory.parcheminPancarte.GetComponent<AudioSource>().enabled = true;
				
				NetworkGlobal.PlayerParchemin();
				NetworkGlobal.ScenePhotonView.RPC("Parchemin", RpcTarget.Others, new System.Object[] { Memory.parcheminOwner, Memory.parcheminPancarteNum, Memory.parcheminTimer, Memory.parcheminStayTimer });
			}
			else if (Memory.parcheminOwner != 0 && touched.layer == 22)
			{
				// Only the current holder entering a layer 22 object starts the stay timer.
				if (Cure.deObfuscate(this.id) == Memory.parcheminOwner)
                {
					Memory.parcheminStayTimer = PhotonNetwork.Time;
					NetworkGlobal.ScenePhotonView.RPC("ParcheminStay", RpcTarget.Others, new System.Object[] { Memory.parcheminStayTimer });
				}
			}
		}
	}


	public virtual void OnTriggerExit(Collider other)
	{
        if (isHidden())
        {
            return;
        }

		if (other.gameObject.tag == "arbre")
		{
			Arbre = false;
		}
		if (isNetwork && Memory.partie == (int)GameMode.RELIQUE && PhotonNetwork.IsMasterClient && Memory.parcheminOwner != 0 && other.gameObject.layer == 22)
		{
			// When the holder leaves that layer, the stay timer goes back to -1 and the other
			// clients are told.
			if (Cure.deObfuscate(this.id) == Memory.parcheminOwner)
			{
				Memory.parcheminStayTimer = -1;
				NetworkGlobal.ScenePhotonView.RPC("ParcheminStay", RpcTarget.Others, new System.Object[] { Memory.parcheminStayTimer });
			}
		}
	}


	public virtual void AddForce(Vector3 position, float force, float radius)
	{
		// The push points away from the source and weakens linearly to zero at the radius. For
		// example, a distance of 5 with radius 20 and force 15 gives 15 * 15 * 0.1 = 22.5, which
		// becomes 112.5 after AddForceInternal.
		Vector3 dir = thisTransform.position - position;
		float wearoff = dir.magnitude;
		
		if (wearoff < radius)
			AddForce(dir.normalized * (radius - wearoff) * force * 0.1f);
	}


	public virtual void AddForceInternal(Vector3 force)
	{
		// Each push is multiplied by 5 and added to what is already pending, so several calls
		// stack.
		m_ExternalForce += force * 5.0f;
	}
	
	public virtual void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}
	
	public virtual void AddForce(Vector3 force)
	{
		AddForceInternal(force);
	}
	
	public virtual void StopForce()
	{
		// Velocity is zeroed only on non-kinematic bodies; both pending forces are cleared either
		// way.
		if (!thisRigidbody.isKinematic)
			thisRigidbody.velocity = Vector3.zero;
		
		m_ExternalForce = Vector3.zero;
		m_SlideForce = Vector3.zero;
	}
}
