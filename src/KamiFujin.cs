/*
 * Runs a timed zone like the base Kami but with no trigger effects. Start waits up to two seconds
 * for the owner's FPSParams, writes a shared expiry time, grows a sphere child and then starts one
 * of two fog particle systems. FixedUpdate shrinks and destroys the zone once the time passes or
 * the owner dies. Which fog shows depends on Memory.PlayerOrigine: the fog child is active when
 * that player is neither the owner nor a teammate, and the fog1 child in every other case.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KamiFujin : MonoBehaviour
{
    [NonSerialized]
    public FPSParams FPSParams;
    [NonSerialized]
    public float timeLast;
    [NonSerialized]
    public float timeKami;
    [NonSerialized]
    public string interface2Name;
    [NonSerialized]
    public float rayon;
    private float anim = .1f;
    private Transform thisTransform;
    private AudioSource thisAudio;
    private Transform sphere;
    private GameObject fog1;
    private GameObject fog2;
    private ParticleSystem fogps1;
    private ParticleSystem fogps2;

    public virtual IEnumerator Start()
    {
        thisTransform = gameObject.transform;
        thisAudio = gameObject.GetComponent<AudioSource>();
        sphere = thisTransform.Find("sphere");
        fog1 = thisTransform.Find("fog").gameObject;
        fog2 = thisTransform.Find("fog1").gameObject;
        fogps1 = fog1.GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem;
        fogps2 = fog2.GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem;

        float timeStart = Time.time + 2f;
        while (!FPSParams)
        {
            if (timeStart < Time.time) Kill();
            yield return null;
        }

        FPSParams.timeKami = Time.time + timeLast;
        timeKami = FPSParams.timeKami;

        if (FPSParams.isMine && FPSParams.isPlayer)
        {
            StartCoroutine(Memory.Interface2.StopTimeout(interface2Name));
            StartCoroutine(Memory.Interface2.StartTimeout(interface2Name));
        }

        // Both fogs stay stopped during growth and start only after the zone reaches full size,
        // sized to three times rayon.
        fogps1.Stop();
        fogps2.Stop();
        UpdateActive();

        while (anim < 1f)
        {
            size(anim);
            anim += Time.deltaTime;
            yield return null;
        }

        anim = 1f;
        size(anim);

        if (fog1.activeSelf)
        {
            ParticleSystem.MainModule main1 = fogps1.main;
            main1.startSize = rayon * 3f;
            fogps1.Play();
        }

        if (fog2.activeSelf)
        {
            ParticleSystem.MainModule main2 = fogps2.main;
            main2.startSize = rayon * 3f;
            fogps2.Play();
        }
    }

    public virtual void size(float s)
    {
        // The sphere gets twice the scale the base Kami uses; with rayon 10 at full size that is
        // 20.
        sphere.localScale = Vector3.one * rayon * s * 2f;
        thisAudio.minDistance = rayon * s;
        thisAudio.maxDistance = rayon * 2.5f * s;
        thisAudio.volume = .3f * s;
    }

    public virtual void FixedUpdate()
    {
        if (!FPSParams)
        {
            Kill();
            return;
        }

        if (FPSParams.alreadyDied) timeKami = 0f;

        if (timeKami < Time.time)
        {
            if (anim > 0f)
            {
                size(anim);
                anim -= Time.deltaTime * 2f;
            }
            else Kill();
        }
    }

    public virtual void Kill()
    {
        // Only the zone still registered as the owner's KamiFujin stops the interface timeout.
        if (FPSParams && FPSParams.KamiFujin == this) StartCoroutine(Memory.Interface2.StopTimeout(interface2Name));

        Destroy(gameObject);
    }

    public virtual IEnumerator SetTime(int t)
    {
        yield return new WaitForSeconds(t);
        Kill();
    }

    public virtual void UpdateActive()
    {
        // The player held in Memory.PlayerOrigine decides which fog is active; if it has no
        // FPSParams, neither fog changes.
        FPSParams PlayerOrigineFPSParams = Memory.PlayerOrigine.GetComponent(typeof(FPSParams)) as FPSParams;

        if (PlayerOrigineFPSParams)
        {
            fog1.SetActive(PlayerOrigineFPSParams != FPSParams && !PlayerOrigineFPSParams.IsSameTeam(FPSParams));
            fog2.SetActive(!fog1.activeSelf);
        }
    }
}
