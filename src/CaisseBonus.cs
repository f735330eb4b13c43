// One item of a crate: the weapon name and the count (negative when taken away).
public class CaisseBonus
{
	public string arme;
	public int nombre;

	public CaisseBonus(string arme, int nombre)
	{
		this.arme = arme;
		this.nombre = nombre;
	}
}
