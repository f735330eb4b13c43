// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class Tick { public Tick(short aX, short aY, short posX, short posY, short posZ, double t) {} public short aX, aY, posX, posY, posZ; public double t; }
