/*
 * Moves a fish around its spawn point while Memory.PlayerOrigine is below Memory.WaterLevel.
 * Update picks a new random waypoint whenever the fish is within one unit of the last one. It
 * steers position and rotation toward that waypoint with Memory.ConstantSlerp and swings the first
 * child's y angle between -10 and 10. Through TimeUpdate it rechecks every 0.2 s with the player
 * above water and every 0.5 s with no player.
 */
using System;
using UnityEngine;

[Serializable]
public class Fish : MonoBehaviour
{
    public float freille;
    public int sens = 1;
    public float val;
    public float speed;
    private Transform thisTransform;
    private Vector3 startPosition;
    private Vector3 goTo;
    private Transform child;
    private float TimeUpdate = 0;
    private RaycastHit hit;

	public virtual void Start()
	{
		this.thisTransform = this.transform;
		this.startPosition = this.thisTransform.position;
		this.goTo = this.startPosition;
		this.val = UnityEngine.Random.Range(0.6f, 1f);
		this.thisTransform.localScale = new Vector3(this.val, this.val, this.val);
		// Integer Random.Range excludes the top, so the divisor is 10 to 19; with a fixed step of
		// 0.02, speed is about 0.001 to 0.002.
		this.speed = Time.fixedDeltaTime / UnityEngine.Random.Range(10, 20);

		foreach (var myitem in this.thisTransform)
		{
			this.child = myitem as Transform;
			break;
		}

		TimeUpdate = 0f;
	}
	
	public virtual void Update()
	{
		if (TimeUpdate > Time.time)
		{
			return;
		}
		if (Memory.PlayerOrigine)
		{
			if (Memory.PlayerOrigine.transform.position.y < Memory.WaterLevel)
			{
				if (Vector3.Distance(this.thisTransform.position, this.goTo) < 1f)
				{
					// Offsets lie within 20 units on x and z and keep the start height, which is
					// then capped 3 below the water.
					this.goTo = this.startPosition + new Vector3(UnityEngine.Random.value - 0.5f, 0f, UnityEngine.Random.value - 0.5f) * 40;

					if (this.goTo.y > Memory.WaterLevel - 3)
					{
						this.goTo.y = Memory.WaterLevel - 3;
					}

					// The line starts one unit behind the fish; on a hit, the waypoint moves 3
					// units back from the hit point along the fish's forward.
					if (Physics.Linecast(this.thisTransform.position - this.thisTransform.forward, this.goTo, out hit))
					{
						this.goTo = hit.point - this.thisTransform.forward * 3f;
					}
				}

				this.thisTransform.position = Memory.ConstantSlerp(this.thisTransform.position, this.goTo, this.speed);

				Vector3 forward = this.goTo - this.thisTransform.position;

				if (forward != Vector3.zero)
				{
					this.thisTransform.rotation = Memory.ConstantSlerp(this.thisTransform.rotation, Quaternion.LookRotation(forward), this.speed * 500f);
				}

				if (this.child)
				{
					Vector3 angles = this.child.localEulerAngles;
					angles.y = this.freille;
					this.child.localEulerAngles = angles;
					this.freille = this.freille + this.sens * this.speed * 100f;
					if (this.freille > 10f)
					{
						this.sens = -1;
						this.freille = 10f;
					}
					else
					{
						if (this.freille < -10f)
						{
							this.sens = 1;
							this.freille = -10f;
						}
					}
				}
			}
			else
			{
				TimeUpdate = Time.time + .2f;
			}
		}
		else
		{
			TimeUpdate = Time.time + .5f;
		}
	}
}
