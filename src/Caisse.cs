// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Caisse { public Caisse(CaisseBonus[] cb) {} public CaisseBonus[] cb; public float t; }
