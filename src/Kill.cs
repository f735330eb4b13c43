// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Kill { public Kill(string k1, string k2, string a) {} public string k1, k2, a; public float t; }
