// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class PictoConfig { public PictoConfig(Texture2D on, Texture2D off, Texture2D rage, GameObject arme, string input, bool show) {} public Texture2D pictoOn, pictoOff; public Texture2D pictoRage; public string input; public bool show; }
