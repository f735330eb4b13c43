/*
 * Controls pooled thrown weapons. Kunai, Shuriken, KunaiExplosif and Fumigene are told apart by
 * the object name with "(Clone)" removed. A spawned object stays idle until FPSParams is assigned,
 * and the next FixedUpdate then runs Initialize to set damage, the launch impulse and a 10-second
 * lifetime. Each physics step sweeps a line from the previous position to the current one through
 * the layer masks and passes the first hit to Explode, which deals damage, spawns effects or makes
 * the weapon stick. Kill runs the explosive blast, resets the body and returns the object to the
 * pool that GetPool picks; OnDisable clears initialized for the next use.
 */
using UnityEngine;
using Photon.Pun;
using System;

[Serializable]
[RequireComponent(typeof(Rigidbody))] // Make sure a rigid body is added whenever this script is attached.
public class Arme : MonoBehaviour
{
    [NonSerialized]
    public FPSParams FPSParams;
    /// <summary>
    /// layermaskDeflagration is swept first in every mode. After it, layermask is used in solo and
    /// layermaskReseau online.
    /// </summary>
    public LayerMask layermask; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors
    public LayerMask layermaskReseau; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors
    public LayerMask layermaskDeflagration; // [SET] JOUEURS AUTRES > ALERTES > Objets et décors

    GameObject origine;
    bool soundWater;
    Vector3 oldPos;
    int damage;
    Transform thisTransform;
    Rigidbody thisRigidbody;
    RaycastHit hit;
    TrailRenderer trailRenderer;
    float KillTime;
    Sword Sword;

    string ArmeS;

    public virtual void Awake()
    {
        this.thisRigidbody = GetComponent<Rigidbody>();
        this.thisTransform = transform;
        this.trailRenderer = GetComponent(typeof(TrailRenderer)) as TrailRenderer;
        // Every weapon branch compares ArmeS. Any other name deals no damage, and GetPool returns
        // null for it.
        this.ArmeS = name.Replace("(Clone)", "");
        trailRenderer.enabled = false;
    }

    bool initialized = false;
    public virtual void OnDisable()
    {
        initialized = false;
    }
    /// <summary>
    /// Nothing happens while FPSParams is unset, and FixedUpdate retries each step. oldPos starts
    /// one unit behind the spawn point, so the first sweep covers the launch position.
    /// </summary>
    public virtual void Initialize()
    {
        if (FPSParams)
        {
            initialized = true;
            KillTime = Time.time + 10.0f;
            thisRigidbody.useGravity = true;
            thisRigidbody.isKinematic = false;
            origine = FPSParams.gameObject;
            // The int cast truncates, so a force of 3 gives Shuriken 5.25, stored as 5.
            damage = (int)getDamage(FPSParams.forceFinal);
            // Velocity left over from an earlier use is cleared, so it does not add to the new
            // impulse.
            thisRigidbody.velocity = Vector3.zero;
            thisRigidbody.AddForce(thisTransform.forward * getForceImpulse(FPSParams.forceFinal), ForceMode.Impulse);
            oldPos = thisTransform.position - thisTransform.forward;
            soundWater = false;
            // Starting under water counts the splash as already played, so EauImpact spawns only
            // when the weapon enters the water from above.
            if (oldPos.y < Memory.WaterLevel)
            {
                soundWater = true;
            }
            trailRenderer.Clear();
            trailRenderer.enabled = true;
        }
    }

    public virtual void FixedUpdate()
    {
        if (!initialized)
        {
            Initialize();
            return;
        };
        // There is no return after Kill. Kill turns the body kinematic without gravity, so the
        // sweep block below is skipped.
        if (Time.time > KillTime || !origine)
        {
            Kill();
        }
        // A KunaiExplosif stuck in place fails this test and just waits for its one-second
        // KillTime.
        if (thisRigidbody.useGravity && !thisRigidbody.isKinematic)
        {
            if (thisTransform.position.y < Memory.WaterLevel && !soundWater)
            {
                Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
                soundWater = true;
            }
            if (Physics.Linecast(oldPos, thisTransform.position, out hit, (int)layermaskDeflagration))
            {
                if (Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                {
                    return;
                }
            }
            if (Memory.isSolo)
            {
                // The segment is cast in both directions with triggers included. The reverse cast
                // finds a collider that the forward cast started inside.
                if (Physics.Linecast(oldPos, thisTransform.position, out hit, (int)layermask, QueryTriggerInteraction.Collide) || Physics.Linecast(thisTransform.position, oldPos, out hit, (int)layermask, QueryTriggerInteraction.Collide))
                {
                    if (Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                    {
                        return;
                    }
                }
            }
            else
            {
                // Online, hits on the fixed mask 65536 are tested before layermaskReseau.
                if (Physics.Linecast(oldPos, thisTransform.position, out hit, 65536, QueryTriggerInteraction.Collide))
                {
                    if (Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                    {
                        return;
                    }
                }
                if (Physics.Linecast(oldPos, thisTransform.position, out hit, (int)layermaskReseau, QueryTriggerInteraction.Collide) || Physics.Linecast(thisTransform.position, oldPos, out hit, (int)layermaskReseau, QueryTriggerInteraction.Collide))
                {
                    if (Explode(hit.collider.gameObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)))
                    {
                        return;
                    }
                }
            }
            // oldPos moves forward only when no Explode call ended the step.
            oldPos = thisTransform.position;
        }
    }

    /// <summary>
    /// With forceFinal 100, Fumigene gives 700, clamped to 350; Shuriken gives 150; others give
    /// 200. With forceFinal 3, a Kunai's 6 is raised to 10.
    /// </summary>
    public virtual float getForceImpulse(float force)
    {
        if (ArmeS == "Fumigene")
        {
            force *= 7;
        }
        else
        if (ArmeS == "Shuriken")
        {
            force *= 1.5f;
        }
        else
        {
            force *= 2;
        }
        return Mathf.Clamp(force, 10, 350);
    }

    /// <summary>
    /// With force 100, Kunai deals 250, Shuriken 175 and KunaiExplosif always 6. Fumigene deals 0.
    /// </summary>
    public virtual float getDamage(float force)
    {
        float damage = 0;

        if (ArmeS == "Kunai")
        {
            damage = force * 2.5f;
        }
        if (ArmeS == "Shuriken")
        {
            damage = force * 1.75f;
        }
        if (ArmeS == "KunaiExplosif")
        {
            damage = 6;
        }
        return damage;
    }

    public virtual bool Explode(GameObject go, Vector3 collPoint, Quaternion collRotation)
    {
        // Hitting the thrower returns false, so the caller keeps sweeping and the weapon flies on.
        if (go == origine)
        {
            return false;
        }
        // On layer 16, Kunai and Shuriken deal damage and Fumigene spawns smoke. A KunaiExplosif
        // is killed at once, which triggers its blast.
        if (go.layer == 16)
        {
            if (go != origine)
            {
                if (ArmeS == "Kunai" || ArmeS == "Shuriken")
                {
                    DoDamage(go, damage);
                }
                else if (ArmeS == "Fumigene")
                {
                    Memory.DirtDust.Spawn(collPoint, collRotation);
                    Memory.FumeePool.Spawn(collPoint, collRotation);
                }
                Kill();
                return true;
            }
        }
        else
        {
            // Other layers always return true. A KunaiExplosif sticks at the hit point, and the
            // KillTime check in FixedUpdate detonates it one second later.
            if (ArmeS == "Kunai" || ArmeS == "Shuriken")
            {
                if (go.tag == "tonneau")
                {
                    Tonneau t = go.GetComponent("Tonneau") as Tonneau;
                    if (t)
                    {
                        t.RemovePtsVie(damage, origine);
                    }
                }
                Memory.DirtDust.Spawn(collPoint, collRotation);
                Kill();
            }
            else
            if (ArmeS == "KunaiExplosif")
            {
                thisRigidbody.useGravity = false;
                thisRigidbody.isKinematic = true;
                thisTransform.position = collPoint;
                KillTime = Time.time + 1f;
            }
            else
            if (ArmeS == "Fumigene")
            {
                Memory.DirtDust.Spawn(collPoint, collRotation);
                Memory.FumeePool.Spawn(collPoint, collRotation);
                Kill();
            }
            return true;
        }
        return false;
    }

    public virtual void Kill()
    {
        if (ArmeS == "KunaiExplosif")
        {
            Memory.Explosion.Spawn(thisTransform.position, Quaternion.identity);
            if (Memory.Interface2)
            {
                Memory.Interface2.ShakeCamera(thisTransform.position, 1.5f);
            }
            if (origine)
            {
                Collider[] colliders = Physics.OverlapSphere(thisTransform.position, 10);
                for (int i = 0; i < colliders.Length; i++)
                {
                    GameObject go = colliders[i].gameObject;
                    if (colliders[i].gameObject.layer == 16)
                    {
                        // Damage is (15 − distance × 0.5) × damage. With damage 6, a target 4
                        // units away takes 13 × 6 = 78, and one at the 10-unit edge takes 60.
                        DoDamage(go, (15 - Vector3.Distance(thisTransform.position, colliders[i].GetComponent<Collider>().transform.position) * 0.5f) * damage);
                    }
                    else if (colliders[i].GetComponent<Collider>().name == "Makibishi(Clone)")
                    {
                        Makibishi m = (go.GetComponent("Makibishi") as Makibishi);
                        if (m)
                        {
                            // Each Makibishi in range gets six dust puffs within ±3 units of it on
                            // x and z before its own Kill.
                            for (int j = 0; j < 6; j++)
                            {
                                Memory.DirtDust.Spawn(go.transform.position + new Vector3(3 - UnityEngine.Random.value * 6, 0, 3 - UnityEngine.Random.value * 6), Quaternion.identity);
                            }
                            m.Kill();
                        }
                    }
                    if (go.tag == "tonneau")
                    {
                        Tonneau t = (go.GetComponent("Tonneau") as Tonneau);
                        if (t)
                        {
                            // Barrels in the blast take ten times the base damage, which is 60 for
                            // the fixed 6.
                            t.RemovePtsVie(10 * damage, origine);
                        }
                    }
                }
            }
        }
        // Everything is reset before the object goes back to the pool. It stays inert until a
        // spawner assigns FPSParams again.
        trailRenderer.enabled = false;
        KillTime = 0.0f;
        origine = null;
        FPSParams = null;
        thisRigidbody.useGravity = false;
        thisRigidbody.isKinematic = true;
        GetPool().Unspawn(gameObject);
    }

    public virtual GameObjectPool GetPool()
    {
        if (ArmeS == "Kunai")
        {
            return Memory.KunaiPool;
        }
        if (ArmeS == "Shuriken")
        {
            return Memory.ShurikenPool;
        }
        if (ArmeS == "KunaiExplosif")
        {
            return Memory.KunaiExplosifPool;
        }
        if (ArmeS == "Fumigene")
        {
            return Memory.FumigenePool;
        }
        return null;
    }

    public virtual void DoDamage(GameObject player, float damage)
    {
        FPSParams fps = player.GetComponent("FPSParams") as FPSParams;
        if (fps)
        {
            fps.RemovePtsVie(damage, origine, ArmeS, false);
            if (ArmeS == "KunaiExplosif")
            {
                // A KunaiExplosif also calls fps.AddForce with a point one unit behind the weapon
                // and damage / 3, so 78 gives 26.
                fps.AddForce(thisTransform.position - thisTransform.forward, damage / 3, 15);
            }
        }
    }
}
