// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Jutsu { public int niveau, chakra, degat, val1; public string name, limit; public float val2, last, rayon, reduc, saut1, saut2, speed, distance, largeur, longueur; }
