// The password field of a locked room in the room list: shown once Join is clicked.
public class Pwd
{
	public string pwd = "";
	public bool show;

	public Pwd(string key)
	{
	}
}
