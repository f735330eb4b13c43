// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public static class Request {
  public static string AbsolutUrl;
  public static UnityWebRequest Login(string l, string p) => null; public static UnityWebRequest SaveClasse(string c) => null; public static UnityWebRequest saveLevels() => null; public static UnityWebRequest saveSkins() => null; public static UnityWebRequest updateGrade() => null; public static UnityWebRequest loadFriendsPollList() => null; public static UnityWebRequest AddToFriends(string l) => null; public static UnityWebRequest SpawnSpecial() => null;
  public static void getSID(UnityWebRequest w) {} public static IEnumerator loadRequest(UnityWebRequest w) => null;
}
