/*
 * Raises a spike out of the ground under its spawn point, damages the players and barrels it
 * touches, and fades out. Start waits up to two seconds for the owner's FPSParams, stands the
 * spike upright with a random yaw, spawns dust and sinks the spike below its resting height.
 * FixedUpdate then lifts it back each physics step.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class Pic : MonoBehaviour
{
    public GameObject poussiere;
    [NonSerialized]
    public FPSParams FPSParams;
    [NonSerialized]
    public float rapport;
    private int damage = 40;
    private float positionFinal;
    private GameObject origine;

    public virtual IEnumerator Start()
    {
        float timeStart = Time.time + 2f;
        while (!FPSParams)
        {
            if (timeStart < Time.time) Destroy(gameObject);
            yield return null;
        }

        origine = FPSParams.gameObject;
        damage = FPSParams.pieuxFinal.degat;

        Vector3 angles = transform.localEulerAngles;
        angles.x = 270;
        transform.localEulerAngles = angles;

        angles = transform.localEulerAngles;
        angles.y = UnityEngine.Random.Range(0, 180);
        transform.localEulerAngles = angles;

        Vector3 position = transform.position;
        position.y = transform.position.y - 5f;
        transform.position = position;

        // The coroutine runs to its first yield here, so the dust is spawned 5 units below the
        // spawn point before the extra sink.
        StartCoroutine(launchTapisPieux());

        positionFinal = transform.position.y;
        position = transform.position;
        position.y = transform.position.y - 15f;
        transform.position = position;
    }

    public virtual void FixedUpdate()
    {
        Vector3 position = transform.position;
        // Each step closes 60% of the gap: a 15 unit drop shrinks to 6, then 2.4, then 0.96, so
        // the spike rises within a few steps.
        position.y = Mathf.Lerp(transform.position.y, positionFinal, .6f);
        transform.position = position;
    }

    public virtual IEnumerator launchTapisPieux()
    {
        Instantiate(poussiere, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);

        // After 1.5 s, alpha drops by 0.05 per frame, about 20 frames from opaque, and then the
        // spike is destroyed.
        while (GetComponent<Renderer>().material.color.a > 0f)
        {
            float alpha = GetComponent<Renderer>().material.color.a - .05f;
            Color color = GetComponent<Renderer>().material.color;
            color.a = alpha;
            GetComponent<Renderer>().material.color = color;
            yield return null;
        }

        Destroy(gameObject);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger)
        {
            GameObject go = other.gameObject;

            if (go.layer == 16)
            {
                if (go != origine) DoDamage(go);
            }
            else
            {
                // Non-player hits spark at the other object's position; only objects tagged
                // tonneau also take damage.
                Memory.Etincelle.Spawn(other.transform.position, other.transform.rotation);

                if (go.tag == "tonneau")
                {
                    Tonneau tonneau = go.GetComponent(typeof(Tonneau)) as Tonneau;
                    if (tonneau) tonneau.RemovePtsVie(damage, origine);
                }
            }
        }
    }

    public virtual void DoDamage(GameObject player)
    {
        FPSParams FPSParamsTarget = player.GetComponent(typeof(FPSParams)) as FPSParams;
        if (FPSParamsTarget) FPSParamsTarget.RemovePtsVie(damage, origine, "Pieux", false);
    }
}
