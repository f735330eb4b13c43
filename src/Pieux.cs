/*
 * Lays out a grid of pieu copies on walkable ground, facing from the caster toward cible with yaw
 * only. Start waits up to 2 s for FPSParams. It then spawns one row every 0.03 s: rows every 6
 * units up to pieuxFinal.longueur, starting 5 units past cible, and columns every 6 units across
 * pieuxFinal.largeur, centred on the line. Each copy is shrunk, lowered and faded by rapport, and
 * gets FPSParams and rapport through its Pic component. The spawner destroys itself after the last
 * row.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Pieux : MonoBehaviour
{
    public GameObject pieu;
    [NonSerialized] public Vector3 cible;
    [NonSerialized] public FPSParams FPSParams;

    public virtual IEnumerator Start()
    {
        Vector3 pos = new();
        float scaley = 0f;
        int i = 0;
        float dist = 0f;

        float timeStart = Time.time + 2f;
        while (!FPSParams)
        {
            if (timeStart < Time.time)
            {
                Destroy(gameObject);
            }

            yield return 0;
        }

        Quaternion directionDepart = Quaternion.LookRotation(cible - FPSParams.transform.position);
        directionDepart = Quaternion.Euler(new Vector3(0, directionDepart.eulerAngles.y, 0));
        float Largeur = FPSParams.pieuxFinal.largeur;
        float Longueur = FPSParams.pieuxFinal.longueur;
        GameObject go = null;
        float maxDistance = 200f;
        for (float j = 0; j <= Longueur; j += 6)
        {
            for (i = 0; i <= Largeur; i += 6)
            {
                pos = Vector3.zero;
                // Rays start 100 units above the grid point and reach 200 units down. The walkable
                // hit nearest the grid point wins, and a cell with no hit leaves pos at zero and
                // is skipped.
                RaycastHit[] hits = Physics.RaycastAll(cible + (directionDepart * new Vector3(i - Largeur / 2, 0, j + 5)) + Vector3.up * maxDistance / 2, -Vector3.up, maxDistance, Memory.LayerWalkable);
                dist = maxDistance;
                foreach (RaycastHit hit in hits)
                {
                    float nd = (cible + (directionDepart * new Vector3(i - Largeur / 2, 0, j + 5)) - hit.point).magnitude;
                    if (nd < dist)
                    {
                        dist = nd;
                        pos = hit.point;
                    }
                }
                if (pos != Vector3.zero)
                {
                    // rapport falls from 1 at the first row to 0.4 at j = Longueur; for Longueur
                    // 30, j = 12 gives (30 - 7.2) / 30 = 0.76.
                    float rapport = (Longueur - j * .6f) / Longueur;
                    go = Instantiate(pieu, pos + Vector3.up * 5, Quaternion.identity);
                    scaley = go.transform.localScale.y;
                    go.transform.localScale = go.transform.localScale * rapport;
                    float y = go.transform.position.y - (scaley - go.transform.localScale.y) * rapport;
                    var position = go.transform.position;
                    position.y = y;
                    go.transform.position = position;
                    Color color = go.GetComponent<Renderer>().material.color;
                    color.a = rapport;
                    go.GetComponent<Renderer>().material.color = color;

                    Pic currentPieu = go.GetComponent("Pic") as Pic;
                    currentPieu.FPSParams = FPSParams;
                    currentPieu.rapport = rapport;
                }
            }
            yield return new WaitForSeconds(0.03f);
        }

        Destroy(gameObject);
    }
}
