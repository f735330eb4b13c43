// Values of Memory.partie; 0, the free-for-all, has no name.
public enum GameMode
{
	EQUIPE = 1,
	CHRONO = 2,
	RELIQUE = 3,
	CTF = 4
}
