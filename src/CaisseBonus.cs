// One item of a crate: a the weapon name, n the count (negative when taken away).
public class CaisseBonus
{
	public string a;
	public int n;

	public CaisseBonus(string a, int n)
	{
		this.a = a;
		this.n = n;
	}
}
