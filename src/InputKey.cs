using UnityEngine;

/// <summary>
/// One rebindable action of Memory.Inputs: label names the action, name and description name the
/// bound key (description is what the texts put in place of their ##TOUCHE...## markers).
/// </summary>
public class InputKey
{
	public KeyCode keycode;
	public string name;
	public string label;
	public string description;

	public InputKey(string action, KeyCode touche)
	{
		label = action;
		setKeyCode(touche);
	}

	public void setKeyCode(KeyCode touche)
	{
		keycode = touche;
		name = description = touche.ToString().Replace("Alpha", "");
	}
}
