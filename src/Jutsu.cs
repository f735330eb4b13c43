/// <summary>
/// One row of a level table: the level the row starts at and its per-level values. Row 0 of a
/// skill table also carries the table's limit (the class it belongs to).
/// </summary>
public class Jutsu
{
	public int niveau;
	public string name;
	public string limit;
	public int val1;
	public float val2;
	public int chakra;
	public int degat;
	public float last;
	public float rayon;
	public float reduc;
	public float saut1;
	public float saut2;
	public float speed;
	public float distance;
	public float largeur;
	public float longueur;
}
