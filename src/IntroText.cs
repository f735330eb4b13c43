/*
 * Shows entry 293 of Memory._TEXTES on this object's TextMesh, reading the string in the
 * constructor and assigning it in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroText : MonoBehaviour {
	string texte;
	
	public IntroText() {
		texte = Memory._TEXTES[293];
	}
	
	public virtual void Start () {
		((UnityEngine.TextMesh)GetComponent(typeof(UnityEngine.TextMesh))).text = texte;
	}

}
