using UnityEngine;

/// <summary>
/// One rebindable action of Memory.Inputs. name is the bound key as shown on the key button;
/// description is the server's text for the action with ##TOUCHE## replaced by that key, and is
/// what the game's texts put in place of their ##TOUCHE...## markers.
/// </summary>
public class InputKey
{
	public KeyCode keycode;
	public string name;
	public string label;
	public string description;
	public string modele = "##TOUCHE##";

	public InputKey(string action, KeyCode touche)
	{
		label = action;
		setKeyCode(touche);
	}

	public void setKeyCode(KeyCode touche)
	{
		keycode = touche;
		name = touche.ToString();
		description = modele.Replace("##TOUCHE##", name);
	}
}
