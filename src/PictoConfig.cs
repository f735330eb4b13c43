using UnityEngine;

/// <summary>
/// How a HUD skill icon is built: its textures (on, off when unusable, rage overlay), the
/// Memory.Inputs action whose key it shows, and whether it is shown at all.
/// </summary>
public class PictoConfig
{
	public Texture2D pictoOn, pictoOff, pictoRage;
	public string input;
	public bool show;

	public PictoConfig(Texture2D pictoOn, Texture2D pictoOff, Texture2D pictoRage, GameObject arme, string input, bool show)
	{
		this.pictoOn = pictoOn;
		this.pictoOff = pictoOff;
		this.pictoRage = pictoRage;
		this.input = input;
		this.show = show;
	}
}
