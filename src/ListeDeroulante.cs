// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class ListeDeroulante { public ListeDeroulante(int[] labels, float x, float y, bool open, int sel, int[] autorize) {} public int[] labels, autorize; public bool open; public float posX, posY; public Vector2 scrollPosition; public int selectedIndex; }
