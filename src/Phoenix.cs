/*
 * Guides a projectile along a curved path to the point cible, then explodes there. Start waits up
 * to two seconds for the owner's FPSParams, takes damage and radius from phoenixFinal and picks a
 * pivot below the midpoint. FixedUpdate swings the body around that pivot until it is near the
 * target, then flies it straight in. Kill, run once, removes the model, spawns the explosion and
 * sphere effect, damages everything in the radius and destroys the object two seconds later.
 * Falling below the water level removes it with a splash instead.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class Phoenix : MonoBehaviour
{
    public LayerMask layermask;
    [NonSerialized]
    public FPSParams FPSParams;
    [NonSerialized]
    public Vector3 cible;
    private int damage = 40;
    private float rayon;
    private GameObject origine;
    private Vector3 centre;
    private bool killing;
    private Transform thisTransform;
    private bool soundWater;

    public virtual IEnumerator Start()
    {
        float timeStart = Time.time + 2f;
        while (!FPSParams)
        {
            if (timeStart < Time.time) Destroy(gameObject);
            yield return null;
        }

        thisTransform = transform;
        origine = FPSParams.gameObject;
        thisTransform.Find("crowfire").GetComponent<Animation>()["idle"].speed = 2f;
        // The pivot sits 30 units below the midpoint of start and target, so the path bends around
        // it; from (0,10,0) to (20,10,0) it is (10,-20,0).
        centre = (cible + thisTransform.position) / 2f;
        centre.y = centre.y - 30f;

        if (thisTransform.position.y < Memory.WaterLevel)
        {
            Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2f, thisTransform.position.z), Quaternion.identity);
            soundWater = true;
            Destroy(gameObject);
        }
        else
        {
            damage = FPSParams.phoenixFinal.degat;
            rayon = FPSParams.phoenixFinal.rayon;
            Invoke("Kill", 10f);
        }

        while (!Memory.PlayerOrigine) yield return null;
    }

    public virtual void FixedUpdate()
    {
        if (!killing)
        {
            if (thisTransform.position.y < Memory.WaterLevel && !soundWater)
            {
                Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2f, thisTransform.position.z), Quaternion.identity);
                soundWater = true;
                Destroy(gameObject);
                return;
            }

            float distance = Vector3.Distance(thisTransform.position, cible);

            // Beyond 8 units the body faces a point a short way along the arc toward the target
            // and moves by Memory.ConstantSlerp around the pivot; closer in, it aims straight at
            // the target at 50 units per second.
            if (distance > 8f)
            {
                Vector3 lookPoint = Vector3.Slerp(thisTransform.position - centre, cible - centre, Time.deltaTime * 3f) + centre;
                thisTransform.LookAt(lookPoint);
                thisTransform.position = Memory.ConstantSlerp(thisTransform.position - centre, cible - centre, Time.deltaTime * 160f) + centre;
            }
            else
            {
                thisTransform.LookAt(cible);
                thisTransform.position = thisTransform.position + thisTransform.forward * Time.deltaTime * 50f;
            }

            if (distance < .5f) StartCoroutine(Kill());
        }
    }

    public virtual IEnumerator Kill()
    {
        // The killing flag prevents a second explosion when Kill is started again, and it also
        // halts the flight in FixedUpdate.
        if (killing) yield break;

        killing = true;

        yield return new WaitForSeconds(.2f);

        Transform crowfire = thisTransform.Find("crowfire");
        if (crowfire) Destroy(crowfire.gameObject);

        Memory.ExplosionPhoenix.Spawn(thisTransform.position, Quaternion.identity);
        if (Memory.Interface2) Memory.Interface2.ShakeCamera(thisTransform.position, 10f);
        StartCoroutine("effectBoule");

        Collider[] hitColliders = Physics.OverlapSphere(thisTransform.position, rayon);

        foreach (Collider collid in hitColliders)
        {
            GameObject go = collid.gameObject;

            if (go.layer == 16)
            {
                // Every player in the radius except the caster is damaged; barrels take double
                // damage.
                if (go != origine) DoDamage(go);
            }
            else if (go.tag == "tonneau")
            {
                Memory.Etincelle.Spawn(go.transform.position, go.transform.rotation);
                Tonneau tonneau = go.GetComponent(typeof(Tonneau)) as Tonneau;
                if (tonneau) tonneau.RemovePtsVie(damage * 2, origine);
            }
        }
        // The object stays two seconds so effectBoule can finish.
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    public virtual IEnumerator effectBoule()
    {
        Transform effect = thisTransform.Find("boule");

        if (!effect) yield break;

        bool isLive = true;
        effect.GetComponent<Renderer>().enabled = true;
        effect.localScale = Vector3.one;

        // Grows toward rayon until within 0.1 of it, pauses 0.1 s, then shrinks until below 0.1;
        // isLive only flips to end each phase.
        while (isLive)
        {
            effect.localScale = Vector3.Slerp(effect.localScale, Vector3.one * rayon, Time.deltaTime * 11f);
            if (rayon - effect.localScale.x < .1f) isLive = false;
            yield return null;
        }

        yield return new WaitForSeconds(.1f);

        while (!isLive)
        {
            effect.localScale = Vector3.Slerp(effect.localScale, Vector3.zero, Time.deltaTime * 14f);
            if (effect.localScale.x < .1f) isLive = true;
            yield return null;
        }
    }

    public virtual void DoDamage(GameObject player)
    {
        FPSParams FPSParamsTarget = player.GetComponent(typeof(FPSParams)) as FPSParams;
        if (FPSParamsTarget) FPSParamsTarget.RemovePtsVie(damage, origine, "Phoenix", false);
    }
}
