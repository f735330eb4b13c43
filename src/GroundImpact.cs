/*
 * Runs a pooled ground-impact effect. When it becomes active, it stretches to 1.5 in Y, plays its
 * Dust particles, waits one second, then shrinks and sinks each frame. Once its Y scale reaches 0,
 * it stops the particles and hands itself back to Memory.GroundImpact through Unspawn. OnDisable
 * clears initialized so the next FixedUpdate after reuse restarts the sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GroundImpact : MonoBehaviour
{
    bool initialized = false;
    Transform thisTransform;

    ParticleSystem pe;

    public virtual void Awake()
    {
        thisTransform = transform;
        // A child named Dust with a ParticleSystem is required, or Awake throws.
        pe = (thisTransform.Find("Dust").GetComponent(typeof(ParticleSystem)) as ParticleSystem);

        pe.Stop();

        Vector3 setScale = thisTransform.localScale;
        setScale.y = 1.0f;
        thisTransform.localScale = setScale;
    }

    public virtual void FixedUpdate()
    {
        if (!initialized)
        {
            StartCoroutine(Initialize());
        }
    }

    public virtual void OnDisable()
    {
        initialized = false;
    }

    public virtual IEnumerator Initialize()
    {
        initialized = true;

        Vector3 setScale = thisTransform.localScale;
        setScale.y = 1.5f;
        thisTransform.localScale = setScale;
        pe.Play();

        yield return new WaitForSeconds(1.0f);

        while (true)
        {
            if (thisTransform.localScale.y > 0)
            {
                setScale = thisTransform.localScale;
                // Shrinking by 1.5 per second takes about one second from 1.5 to 0. Over that time
                // the object sinks about 0.5 units along its up axis.
                setScale.y = thisTransform.localScale.y - Time.deltaTime * 1.5f;
                thisTransform.localScale = setScale;

                thisTransform.position = thisTransform.position - thisTransform.up * Time.deltaTime * 0.5f;
            }
            else
            {
                pe.Stop();
                Memory.GroundImpact.Unspawn(this.gameObject);
                yield break;
            }
            yield return null;
        }
    }
}
