/*
 * Runs a dead body's cleanup as a Start coroutine. After 4 s it plays the first child particle
 * system, and 1.2 s later it removes the ninjaRag and Master_C children. When a map exists and
 * hardcoreCaisse is off, it spawns one bonus prefab 4 units above the hip, parented to the map,
 * and it destroys the whole object 1.5 s later.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

[System.Serializable]
public class Ragdoll : MonoBehaviour
{
    float stopTime;
	/// <summary>
	/// Indexed 0 to 6 below, so it needs at least seven prefabs.
	/// </summary>
	public GameObject[] bonus;
    // Use this for initialization
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(4.0f);

        (gameObject.GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem).Play();

        yield return new WaitForSeconds(1.2f);

        // Read before Master_C is destroyed on the next lines, since the hip is its child.
        Vector3 posStuff = transform.Find("Master_C/Hanche_C").position + Vector3.up * 4;

        DestroyImmediate(transform.Find("ninjaRag").gameObject);
        DestroyImmediate(transform.Find("Master_C").gameObject);

        if (Memory.Map && !Memory.hardcoreCaisse)
        {
            // Produces a 0..99 roll from game time in solo, or from PhotonNetwork.Time in
            // multiplayer, instead of Random. The bands give 25/15/25/5/5/15/10 percent. For
            // example, a network time of 5234 becomes (6234 / 10) rounded to 623, and 623 % 100 =
            // 23 selects bonus[0].
            float rand = Mathf.Round((float)(Memory.isSolo ? Time.time : (PhotonNetwork.Time + 1000) / 10)) % 100;
            GameObject bonusPrefab = null;
            if (rand < 25)
            {
                bonusPrefab = bonus[0];
            }
            else if (rand < 40)
            {
                bonusPrefab = bonus[1];
            }
            else if (rand < 65)
            {
                bonusPrefab = bonus[2];
            }
            else if (rand < 70)
            {
                bonusPrefab = bonus[3];
            }
            else if (rand < 75)
            {
                bonusPrefab = bonus[4];
            }
            else if (rand < 90)
            {
                bonusPrefab = bonus[5];
            }
            else
            {
                bonusPrefab = bonus[6];
            }
			GameObject bonusInstance = Instantiate(bonusPrefab, posStuff, Quaternion.identity);
            if (bonusInstance)
            {
                Bonus bonusScript = (Bonus)bonusInstance.GetComponent(typeof(Bonus));
                bonusScript.spawnFromNMI = true;
                bonusInstance.transform.parent = Memory.Map.transform;
            }
        }
        yield return new WaitForSeconds(1.5f);

        Destroy(this.gameObject);
    }
}
