using UnityEngine.UI;

/// <summary>
/// A HUD skill icon as built by Interface2.createPicto: its slot position, the ammo and key texts,
/// the icon, the timer bars and the rage overlay; timeout is set while the skill is unusable.
/// </summary>
public class Picto
{
	public float left;
	public Text restant, input;
	public Image texGen, barreVide, barreRemplie, pictoRage;
	public bool timeout;

	public Picto(float left, Text restant, Text input, Image texGen, Image barreVide, Image barreRemplie, Image pictoRage)
	{
		this.left = left;
		this.restant = restant;
		this.input = input;
		this.texGen = texGen;
		this.barreVide = barreVide;
		this.barreRemplie = barreRemplie;
		this.pictoRage = pictoRage;
	}
}
