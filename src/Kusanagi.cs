/*
 * FixedUpdate keeps calling Initialize until an owner's FPSParams is assigned. Initialize then
 * launches the body, and each physics step after that widens the shockwave and its box collider
 * and fades it in. OnTriggerEnter damages players and barrels that the shockwave touches. After
 * kusanagiFinal.last seconds, Kill fades the shockwave out and resets it. OnDisable clears
 * initialized, so the next spawn launches again.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Pooled flying shockwave: launched forward, grows while flying, damages players and barrels, then
/// fades and returns to KusanagiPool.
/// </summary>
[Serializable]
public class Kusanagi : MonoBehaviour
{
    public LayerMask layermask;
    public LayerMask layermaskDeflagration;
    [NonSerialized]
    public FPSParams FPSParams;
    [NonSerialized]
    public Transform fromTransform;
    private GameObject origine;
    private float damage = 40f;
    private Transform thisTransform;
    private Rigidbody thisRigidbody;
    private BoxCollider thisCollider;
    /// <summary>
    /// Box size per unit of shockwave scale; the collider takes its x from x, its y from z and its
    /// z from y.
    /// </summary>
    private Vector3 boundsSize = new Vector3(9f, 5f, 0.6f);
    private Color couleurSW;
    private bool soundWater = false;
    private Transform shockwave;
    private bool initialized;

    public virtual void Start()
    {
        thisTransform = transform;
        thisRigidbody = GetComponent<Rigidbody>();
        thisCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
        shockwave = thisTransform.Find("shockwave");
    }

    public virtual void OnDisable() { initialized = false; }

    public virtual IEnumerator Initialize()
    {
        if (FPSParams)
        {
            initialized = true;
            thisRigidbody.isKinematic = false;
            origine = FPSParams.gameObject;
            thisRigidbody.velocity = Vector3.zero;
            // VelocityChange ignores mass, so the shockwave leaves at 60 units per second along
            // the forward axis of fromTransform.
            thisRigidbody.AddForce(fromTransform.TransformDirection(new Vector3(0f, 0f, 60f)), ForceMode.VelocityChange);
            soundWater = false;
            damage = FPSParams.kusanagiFinal.degat;
            shockwave.localScale = new Vector3(1.5f, 1f, 1f);
            // With the reset scale (1.5, 1, 1) the collider is 13.5 by 0.6 by 5.
            thisCollider.size = new Vector3(boundsSize.x * shockwave.localScale.x, boundsSize.z * shockwave.localScale.z, boundsSize.y * shockwave.localScale.y);
            couleurSW = Calculate.GetCouleur(FPSParams.classeFinal[1]);
            // Starts transparent; FixedUpdate raises alpha by 2 per second, so it is fully visible
            // after about 0.5 s.
            couleurSW.a = 0f;
            shockwave.GetComponent<Renderer>().material.SetColor("_TintColor", couleurSW);

            yield return new WaitForSeconds(FPSParams.kusanagiFinal.last);
            StartCoroutine(Kill());
        }
    }

    public virtual void OnTriggerEnter(Collider collid)
    {
        if (!FPSParams || !initialized) return;

        GameObject go = collid.gameObject;

        if (!collid.isTrigger && go != origine)
        {
            Vector3 point = collid.ClosestPointOnBounds(thisTransform.position);

            // Layer 16 objects take damage through DoDamage and spawn no spark; layer 18 is
            // ignored entirely; anything else sparks at the nearest bounds point.
            if (go.layer == 16)
            {
                DoDamage(go);
                return;
            }
            else if (go.layer != 18)
            {
                Memory.Etincelle.Spawn(point, Quaternion.identity);

                if (go.tag == "tonneau")
                {
                    Tonneau tonneau = go.GetComponent(typeof(Tonneau)) as Tonneau;
                    if (tonneau) tonneau.RemovePtsVie(damage, origine);
                }
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (!initialized) StartCoroutine(Initialize());
        if (!origine) return;

        // The splash is spawned once per launch, just above the water level, when the shockwave
        // first drops below it.
        if (thisTransform.position.y < Memory.WaterLevel && !soundWater)
        {
            Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2f, thisTransform.position.z), Quaternion.identity);
            soundWater = true;
        }

        // Each second the shockwave widens by 5 in x and 7 in y, so the collider's x grows by 45
        // and its z by 35.
        shockwave.localScale = shockwave.localScale + new Vector3(Time.deltaTime * 5f, Time.deltaTime * 7f, 0f);
        thisCollider.size = new Vector3(boundsSize.x * shockwave.localScale.x, boundsSize.z * shockwave.localScale.z, boundsSize.y * shockwave.localScale.y);
        if (couleurSW.a < 1f)
        {
            couleurSW.a = couleurSW.a + Time.deltaTime * 2f;
            shockwave.GetComponent<Renderer>().material.SetColor("_TintColor", couleurSW);
        }
    }

    public virtual IEnumerator Kill()
    {
        // Fades at 5 per second, about 0.2 s from full alpha.
        while (couleurSW.a > 0f)
        {
            couleurSW.a = couleurSW.a - Time.deltaTime * 5f;
            shockwave.GetComponent<Renderer>().material.SetColor("_TintColor", couleurSW);
            yield return null;
        }

        shockwave.localScale = new Vector3(1.5f, 1f, 1f);
        thisCollider.size = new Vector3(boundsSize.x * shockwave.localScale.x, boundsSize.z * shockwave.localScale.z, boundsSize.y * shockwave.localScale.y);
        // Clearing origine and FPSParams makes FixedUpdate return early until the pool reuses the
        // object with a new owner.
        origine = null;
        FPSParams = null;
        thisRigidbody.isKinematic = true;
        Memory.KusanagiPool.Unspawn(gameObject);
    }

    public virtual void DoDamage(GameObject player)
    {
        FPSParams FPSParamsTarget = player.GetComponent(typeof(FPSParams)) as FPSParams;
        if (FPSParamsTarget) FPSParamsTarget.RemovePtsVie(damage, origine, "Kusanagi", false);
    }
}
