/*
 * A pooled homing projectile that flies at 120 units per second toward the middle of cible's
 * capsule. It stops homing once the aim leaves an 8-degree cone and returns to ShurikenOmbrePool
 * after any hit or when its 5-second wait ends. FixedUpdate starts Initialize as a coroutine once
 * FPSParams is set, and it caches the thrower, the target collider and damage. Each step sweeps
 * from the previous position with the same mask order as the thrown weapons. Explode then damages
 * layer 16 objects or barrels before Kill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Fuuma : MonoBehaviour
{
    public LayerMask layermask; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors
    public LayerMask layermaskReseau; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors
    public LayerMask layermaskDeflagration; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors

    [NonSerialized]
    public FPSParams FPSParams;
    [NonSerialized]
    public GameObject cible;

    GameObject origine;
    CapsuleCollider cibleCollider;
    bool soundWater;
    Vector3 oldPos;
    int damage;
    Transform thisTransform;
    RaycastHit hit;
    GameObject hitGo;
    TrailRenderer trailRenderer;

    bool initialized = false;
    bool seek;
    bool firstStep;

    Vector3 ciblePos;

    public virtual void Awake()
    {
        this.thisTransform = transform;
        this.trailRenderer = GetComponent(typeof(TrailRenderer)) as TrailRenderer;
        trailRenderer.enabled = false;
    }

    public virtual void OnDisable()
    {
        initialized = false;
    }

    /// <summary>
    /// cible must be set together with FPSParams, because its CapsuleCollider is read here. If
    /// FPSParams is missing, initialized stays false and FixedUpdate starts another attempt on the
    /// next step.
    /// </summary>
    public virtual IEnumerator Initialize()
    {
        if (FPSParams)
        {
            initialized = true;
            trailRenderer.enabled = true;
            origine = FPSParams.gameObject;
            cibleCollider = cible.GetComponent("CapsuleCollider") as CapsuleCollider;
            // A forceFinal of 20 gives 140 damage.
            damage = (int)(FPSParams.forceFinal * 7);
            Vector3 angle = thisTransform.eulerAngles;
            angle.x = 90;
            // The pitch is forced to 90 degrees before flight. The first step's LookAt then
            // replaces it.
            thisTransform.eulerAngles = angle;
            oldPos = thisTransform.position - thisTransform.forward;
            seek = true;
            firstStep = true;
            soundWater = false;
            if (oldPos.y < Memory.WaterLevel)
            {
                soundWater = true;
            }
            yield return new WaitForSeconds(5f);
            Kill();
        };
    }

    public virtual void FixedUpdate()
    {
        if (!initialized)
        {
            StartCoroutine(Initialize());
            return;
        };
        // After Kill clears origine, the object does nothing until the pool reuses it.
        if (!origine)
        {
            return;
        };
        if (thisTransform.position.y < Memory.WaterLevel && !soundWater)
        {
            Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
            soundWater = true;
        }
        if (cible)
        {
            // The aim point is half the capsule height above the pivot along the target's up axis,
            // so a height of 2 aims 1 unit up.
            ciblePos = cible.transform.position + cible.transform.up * (cibleCollider.height * 0.5f);
        }
        // Detonates within 1.5 units of the aim point without needing a collider hit, while the
        // target is still there; a destroyed target's last aim point is flown through.
        if (cible && Vector3.Distance(thisTransform.position, ciblePos) < 1.5f)
        {
            Explode(cible, ciblePos, Quaternion.identity);
            return;
        }
        // The first step is exempt because the heading is still the forced pitch. Later, if the
        // aim point is more than 8 degrees off the flight direction, the target is dropped and the
        // projectile flies straight toward a point 1000 units ahead.
        if (seek && !firstStep && Vector3.Angle(ciblePos - thisTransform.position, thisTransform.forward) > 8f)
        {
            cible = null;
            ciblePos = thisTransform.position + thisTransform.forward * 1000;
            seek = false;
        }
        firstStep = false;
        thisTransform.LookAt(ciblePos);
        // At a 0.02 s step, this moves 2.4 units.
        thisTransform.position += thisTransform.forward * Time.deltaTime * 120.0f;
        if (Physics.Linecast(oldPos, thisTransform.position, out hit, layermaskDeflagration))
        {
            // A hit on this mask always ends the step, whatever Explode returns.
            Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
            return;
        }
        if (Memory.isSolo)
        {
            if (Physics.Linecast(oldPos, thisTransform.position, out hit, layermask) || Physics.Linecast(thisTransform.position, oldPos, out hit, layermask, QueryTriggerInteraction.Collide))
            {
                hitGo = hit.collider.gameObject;
                Explode(hitGo, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
                return;
            }
        }
        else
        {
            if (Physics.Linecast(oldPos, thisTransform.position, out hit, 65536, QueryTriggerInteraction.Collide))
            {
                if (Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                {
                    return;
                }
            }
            if (Physics.Linecast(oldPos, thisTransform.position, out hit, layermaskReseau) || Physics.Linecast(thisTransform.position, oldPos, out hit, layermaskReseau, QueryTriggerInteraction.Collide))
            {
                hitGo = hit.collider.gameObject;
                if (Explode(hitGo, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                {
                    return;
                }
            }
        }
        // oldPos moves forward only when no hit ended the step.
        oldPos = thisTransform.position;
    }

    public virtual bool Explode(GameObject go, Vector3 collPoint, Quaternion collRotation)
    {
        // Only the thrower returns false. Every other hit spawns effects or deals damage and then
        // kills the projectile.
        if (go == origine)
        {
            return false;
        }
        if (go.layer == 16)
        {
            DoDamage(go);
            Kill();
            return true;
        }
        else
        {
            Memory.DirtDust.Spawn(collPoint, collRotation);
            if (go.tag == "tonneau")
            {
                Tonneau t = go.GetComponent("Tonneau") as Tonneau;
                if (t)
                {
                    t.RemovePtsVie(damage, origine);
                }
            }
            Kill();
            return true;
        }
    }

    public virtual void Kill()
    {
        trailRenderer.enabled = false;
        origine = null;
        FPSParams = null;
        cible = null;
        Memory.ShurikenOmbrePool.Unspawn(gameObject);
    }

    public virtual void DoDamage(GameObject player)
    {
        FPSParams fps = player.GetComponent("FPSParams") as FPSParams;
        if (fps)
        {
            // Damage is credited to the thrower under the "ShurikenOmbre" label.
            fps.RemovePtsVie(damage, origine, "ShurikenOmbre", false);
        }
    }
}
