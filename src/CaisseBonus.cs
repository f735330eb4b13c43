// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class CaisseBonus { public CaisseBonus(string a, int n) {} public string a; public int n; }
