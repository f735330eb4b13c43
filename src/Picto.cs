// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Picto { public Picto(float left, UnityEngine.UI.Text t2, UnityEngine.UI.Text t, UnityEngine.UI.Image img, UnityEngine.UI.Image vide, UnityEngine.UI.Image remplie, UnityEngine.UI.Image rage) {} public UnityEngine.UI.Image barreRemplie, barreVide, pictoRage, texGen; public UnityEngine.UI.Text input, restant; public float left; public bool timeout; }
