/*
 * Fades the material's _TintColor alpha by half a unit per second of physics time and destroys the
 * parent object once it reaches zero; an alpha starting at 1 lasts about 2 s.
 */
using System;
using UnityEngine;

[Serializable]
public class Teleportation : MonoBehaviour
{
	private Material mat;
	private Color col;
	private Transform thisTransform;
	private Renderer thisRenderer;

	public virtual void Awake()
	{
		this.thisTransform = this.transform;
		this.thisRenderer = GetComponent<Renderer>();
		this.mat = this.thisRenderer.material;
		this.col = this.mat.GetColor("_TintColor");
	}
	
	public virtual void FixedUpdate()
	{
		this.mat.SetColor("_TintColor", new Color(this.col.r, this.col.g, this.col.b, this.col.a - Time.deltaTime / 2f));
		this.col = this.mat.GetColor("_TintColor");
		if (this.col.a <= 0f)
		{
			Destroy(this.thisTransform.parent.gameObject);
		}
	}
}
