// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public static class Cure {
  public static string stal = ""; public static string Separator;
  public static string obfuscate(float v) => null; public static float deObfuscate(string s) => 0;
  public static string encryptAES(string s) => null; public static string decryptAES(string s) => null;
  public static string toBase64(string s) => null; public static string fromBase64(string s) => null;
}
