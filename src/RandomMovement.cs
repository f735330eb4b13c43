/*
 * Wanders around its starting point. It picks a random spot within 30 units at the start height,
 * turns toward it at 300 degrees per second, and walks at 1.4 units per second once it faces
 * within 5 degrees. After coming within 10 units it idles, then chooses again. The idle, run and
 * walk animations crossfade to match: run plays while turning, walk while moving.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomMovement : MonoBehaviour
{
    #region Variables

    // Private
    private Transform thisTransform;
    private Vector3 initPosition;
    private Animation ani;

    private Vector3 target;
    private Quaternion rotation;
    private float timeWait;

    #endregion
    #region Basic

    public virtual void Start()
    {
        // Cache stuff
        thisTransform = transform;
        // Init
        initPosition = thisTransform.position;
        ani = GetComponent<Animation>();
        ResetTarget();
    }

    public virtual void Update()
    {
        // A squared distance under 100 means within 10 units, counting any height difference.
        if ((target - thisTransform.position).sqrMagnitude < 100)
        {
            // A timeWait of 0 means no wait is scheduled yet. ResetTarget sets it back to 0.
            if (timeWait == 0)
            {
                // The int overload excludes the upper bound, so the idle lasts 13 or 14 seconds.
                timeWait = Time.time + UnityEngine.Random.Range(13, 15);
            }
            if (timeWait > Time.time)
            {
                if (!ani.IsPlaying("idle"))
                {
                    ani.CrossFade("idle", 0.1f);
                }
            }
            else
            {
                ResetTarget();
            }
        }
        else
        {
            // Rotation
            if (Quaternion.Angle(thisTransform.rotation, rotation) > 5)
            {
                if (!ani.IsPlaying("run"))
                {
                    ani.CrossFade("run", 0.1f);
                }
            }
            else
            {
                if (!ani.IsPlaying("walk"))
                {
                    ani.CrossFade("walk", 0.1f);
                }
                // Move towards
                thisTransform.position += thisTransform.forward * Time.deltaTime * 1.4f;
            }
            thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, rotation, Time.deltaTime * 300);
        }
    }

    #endregion
    #region Functions

    public virtual void ResetTarget()
    {
        Vector2 vec = UnityEngine.Random.insideUnitCircle * 30;
        target = new Vector3(initPosition.x + vec.x, initPosition.y, initPosition.z + vec.y);
        // The facing is computed once when the target is chosen and is not recalculated while
        // moving.
        rotation = Quaternion.LookRotation(target - thisTransform.position);
        timeWait = 0.0f;
    }

    #endregion
}
