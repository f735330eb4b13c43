// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Chat { public Chat(string t, Color c) {} public string t; public Color c; public float e; }
