/*
 * Spins the object about its local y axis and sizes its Projector to vitesse. While isPlaying,
 * vitesse grows 10 per second up to rayon / 2, which is 5 with the rayon of 10 set in Awake;
 * otherwise it falls 40 per second to 0. The spin rate is vitesse * 30 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class sceau : MonoBehaviour
{
    [NonSerialized] public bool isPlaying = false;
    [NonSerialized] public float rayon = 0f;

    private Projector projector;
    private Transform thisTransform;
    private float vitesse;

    public virtual void Awake()
    {
        projector = (Projector)this.GetComponent(typeof(Projector));
        projector.orthographicSize = 0.1f;
        this.thisTransform = this.transform;
        this.vitesse = 1f;
        this.rayon = 10f;
        this.isPlaying = true;
    }

    public virtual void FixedUpdate()
    {
        if (this.isPlaying)
        {
            this.vitesse = Mathf.Min(this.vitesse + Time.deltaTime * 10f, this.rayon / 2f);
        }
        else
        {
            this.vitesse = Mathf.Max(this.vitesse - Time.deltaTime * 40f, 0f);
        }
        Vector3 angles = this.thisTransform.localEulerAngles;
        angles.y += this.vitesse * 30f * Time.deltaTime;
        this.thisTransform.localEulerAngles = angles;
        projector.orthographicSize = this.vitesse;
    }
}
