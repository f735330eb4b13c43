/*
 * Runs a timed spherical zone spawned for a player. Start waits for the owner's FPSParams, writes
 * a shared expiry time to both objects and grows the zone. FixedUpdate shrinks and removes the
 * zone once that time passes or the owner has died. Players on layer 16 entering or leaving the
 * trigger are passed to Activate and Deactivate, which subclasses override, and are recorded in
 * the player's kamiList and in this zone's currentTrigger array. Kill deactivates the recorded
 * players before destroying the zone.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class Kami : MonoBehaviour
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
    private Xft.XffectComponent Effect;
    private Transform thisTransform;
    private AudioSource thisAudio;
    /// <summary>
    /// Players currently inside, packed in the first numTrigger slots; sized to Memory.MaxJoueur in
    /// Start.
    /// </summary>
    private FPSParams[] currentTrigger;
    private int numTrigger;

    public virtual IEnumerator Start()
    {
        Effect = (Xft.XffectComponent)gameObject.GetComponent(typeof(Xft.XffectComponent));
        thisTransform = gameObject.transform;
        thisAudio = gameObject.GetComponent<AudioSource>();
        currentTrigger = new FPSParams[Memory.MaxJoueur];

        // The spawner must assign FPSParams within two seconds, after which Kill is called.
        float timeStart = Time.time + 2f;
        while (!FPSParams)
        {
            if (timeStart < Time.time) Kill();
            yield return null;
        }

        // The expiry is written to the owner too, so both read the same end time.
        FPSParams.timeKami = Time.time + timeLast;
        timeKami = FPSParams.timeKami;

        if (FPSParams.isMine && FPSParams.isPlayer)
        {
            StartCoroutine(Memory.Interface2.StopTimeout(interface2Name));
            StartCoroutine(Memory.Interface2.StartTimeout(interface2Name));
        }

        if (Effect) Effect.Active();

        // Grows at one unit of anim per second, from 0.1 to 1 in about 0.9 s; the last step is set
        // to exactly 1.
        while (anim < 1f)
        {
            size(anim);
            anim += Time.deltaTime;
            yield return null;
        }

        anim = 1f;
        size(anim);
    }

    public virtual void size(float s)
    {
        // All sizes are linear in rayon * s; with rayon 10 and s 0.5 the scale is 5, audio min 5,
        // max 12.5, volume 0.175.
        thisTransform.localScale = Vector3.one * rayon * s;
        if (Effect) Effect.Scale = rayon * s;
        thisAudio.minDistance = rayon * s;
        thisAudio.maxDistance = rayon * 2.5f * s;
        thisAudio.volume = .35f * s;
    }

    public virtual void FixedUpdate()
    {
        if (!FPSParams)
        {
            Kill();
            return;
        }

        // A dead owner ends the zone at once by moving its expiry into the past.
        if (FPSParams.alreadyDied) timeKami = 0f;

        if (timeKami < Time.time)
        {
            // Shrinks at twice the growth rate, so a full-size zone takes about 0.5 s before Kill.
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
        // The interface timeout is stopped only when this zone is still registered in one of the
        // owner's four slots.
        if (FPSParams && (FPSParams.KamiKagutsuchi == this || FPSParams.KamiRaijin == this || FPSParams.KamiSusanoo == this || FPSParams.KamiSarutahiko == this)) StartCoroutine(Memory.Interface2.StopTimeout(interface2Name));

        for (int i = 0; i < numTrigger; i++)
        {
            if (currentTrigger[i]) Deactivate(currentTrigger[i]);
        }

        Destroy(gameObject);
    }

    public virtual IEnumerator SetTime(int t)
    {
        yield return new WaitForSeconds(t);
        Kill();
    }

    public virtual void Activate(FPSParams FPSParamsTrigger)
    {
    }

    public virtual void Deactivate(FPSParams FPSParamsTrigger)
    {
    }

    public virtual int GetKamiList(FPSParams FPSParamsTrigger)
    {
        for (int count = FPSParamsTrigger.kamiList.Count, a = 0; a < count; a++)
        {
            if (FPSParamsTrigger.kamiList[a] == gameObject) return a;
        }
        return -1;
    }

    public virtual int GetCurrentKamiList(FPSParams FPSParamsTrigger)
    {
        for (int i = 0; i < numTrigger; i++) if (currentTrigger[i] == FPSParamsTrigger) return i;
        return -1;
    }

    public virtual void AddKamiList(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            // Both lists gain the player at most once, so repeated enter events do not duplicate
            // entries.
            if (GetKamiList(FPSParamsTrigger) < 0) FPSParamsTrigger.kamiList.Add(gameObject);
            if (GetCurrentKamiList(FPSParamsTrigger) < 0)
            {
                currentTrigger[numTrigger] = FPSParamsTrigger;
                numTrigger++;
            }
        }
    }

    public virtual void RemoveKamiList(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            int i = GetKamiList(FPSParamsTrigger);
            if (i >= 0)
            {
                FPSParamsTrigger.kamiList.RemoveAt(i);

                // currentTrigger is compacted only when the player's kamiList held this zone;
                // later entries shift left by one to keep the slots packed.
                i = GetCurrentKamiList(FPSParamsTrigger);
                if (i >= 0)
                {
                    for (int a = i; a < numTrigger - 1; a++) currentTrigger[a] = currentTrigger[a + 1];
                    numTrigger--;
                }
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger)
        {
            GameObject go = other.gameObject;
            if (go.layer == 16)
            {
                FPSParams FPSParamsTrigger = go.GetComponent(typeof(FPSParams)) as FPSParams;
                Activate(FPSParamsTrigger);
                AddKamiList(FPSParamsTrigger);
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (!other.isTrigger)
        {
            GameObject go = other.gameObject;
            if (go.layer == 16)
            {
                FPSParams FPSParamsTrigger = go.GetComponent(typeof(FPSParams)) as FPSParams;
                Deactivate(FPSParamsTrigger);
                RemoveKamiList(FPSParamsTrigger);
            }
        }
    }
}
