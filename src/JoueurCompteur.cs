// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class JoueurCompteur {
  public JoueurCompteur(string login, string clan, string classe, string id) {}
  public JoueurCompteur(string login, string clan, Transform t, string classe, float invisible, FPSParams f, string id) {}
  public FPSParams FPSParams; public string login, clan, id; public Transform transform; public Collider collider; public float score, mort, invisible; public float[] decalage; public int numDecalage; public bool spectateur, state; public int report;
  public void addFrag() {} public void addMort() {} public void addReport(short r) {} public float getDecalage() => 0; public int getGroupe() => 0; public float getPing() => 0;
}
