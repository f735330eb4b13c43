/*
 * Explosive barrel that snaps to the ground and takes damage. When its points run out it blows up,
 * hurts nearby players, sets off other barrels, hides for 20 seconds and then resets. RemovePtsVie
 * starts Detonate, which starts Hide, which ends by calling Show, and alreadyDie keeps that chain
 * from starting twice.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Tonneau : MonoBehaviour {

	public GameObject deadReplacement;
	[System.NonSerialized]
	public GameObject origine;
	 
	/// <summary>
	/// 70 points. The field damage (10) scales blast damage and is shadowed by the parameter in
	/// RemovePtsVie.
	/// </summary>
	int ptsVie = 70;
	int damage = 10;
	bool alreadyDie;

	GameObject dead;
	Rigidbody thisRigidbody;
	Collider thisCollider;
	ParticleSystem particleSmoke;
	MeshRenderer meshRenderer;

	public virtual IEnumerator Start() {
		RaycastHit hit = new RaycastHit();
		thisRigidbody = this.GetComponent< Rigidbody >();
		thisCollider = this.GetComponent< Collider >();
		particleSmoke = (this.transform.Find("smoke").GetComponent(typeof(ParticleSystem)) as ParticleSystem);
		meshRenderer = (MeshRenderer)this.GetComponent(typeof(MeshRenderer));
		thisRigidbody.isKinematic = true;
		while(!Memory.Terrain) {
			yield return null;
		}

		// Once a terrain exists, casts 30 units down from 1.3 above the collider centre against
		// layers 8 and 11. It then lifts the body so the bottom of its collider sits 0.2 above the
		// hit point.
		if (Physics.Raycast (thisCollider.bounds.center + Vector3.up * 1.3f, -Vector3.up, out hit, 30f, 256 + 2048)) {
			float newPosY = hit.point.y + thisCollider.bounds.extents.y -(thisCollider.bounds.center.y - thisRigidbody.position.y) + 0.2f;
			Vector3 newPos = thisRigidbody.position;
			newPos.y = newPosY;
			thisRigidbody.position = newPos;
		}
	}

	public virtual void RemovePtsVie(float damage, GameObject player) {
		ptsVie -= (int)damage;

		if (ptsVie <= 0 && !alreadyDie) {
			alreadyDie = true;
			origine = player;
			particleSmoke.Play();
			GetComponent<AudioSource>().Play();
			StartCoroutine(Detonate());
		}
	}

	public virtual IEnumerator Detonate() {
		yield return new WaitForSeconds(0.8f);
		if (Memory.Interface2)
			Memory.Interface2.ShakeCamera(thisRigidbody.position, 10);
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 20f);
		
		for (int i=0; i < hitColliders.Length; i++) {
			if(!hitColliders[i].isTrigger) {
				GameObject target = hitColliders[i].gameObject;
				// Layer 16 takes (20 - distance*0.5)*10, which is 150 at distance 10 and 100 at
				// the 20-unit edge. Other barrels take 200, more than their 70 points, so each one
				// not already dead detonates, credited to the same origine.
				if (target.layer == 16) {
					DoDamage(target, (20 - Vector3.Distance(transform.position, target.GetComponent<Collider>().transform.position)*0.5f)*damage);
				}else if (target.tag == "tonneau" && target != this.gameObject) {
					Tonneau tonneau = target.GetComponent("Tonneau") as Tonneau;
					if (tonneau)
						tonneau.RemovePtsVie(20 * damage, origine);
				}
			}
		}
		Memory.ExplosionTonneau.Spawn(thisCollider.bounds.center, Quaternion.identity);
		StartCoroutine(Hide());
	}

	public virtual void Show() {
		Destroy(dead);
		alreadyDie = false;
		ptsVie = 70;
		meshRenderer.enabled = true;
		thisCollider.isTrigger = false;
	}

	public virtual IEnumerator Hide() {
		// Zero points and alreadyDie stop further hits from restarting detonation while hidden.
		// The collider becomes a trigger, so blast scans skip it.
		alreadyDie = true;
		ptsVie = 0;
		if (GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Stop();
		particleSmoke.Stop();
		meshRenderer.enabled = false;
		thisCollider.isTrigger = true;
		if (deadReplacement) {
			dead = Instantiate(deadReplacement, thisCollider.bounds.center - new Vector3(4f,1.5f,13.3f), Quaternion.identity);
		}
		yield return new WaitForSeconds(20);
		Show();
	}

	public virtual void DoDamage(GameObject player, float degat) {
		FPSParams fpsParams = player.GetComponent("FPSParams") as FPSParams;
		if (fpsParams) {
			fpsParams.RemovePtsVie(degat, origine, "Tonneau", false);
			fpsParams.AddForce(transform.position, degat, 20f);
		}
	}

}
