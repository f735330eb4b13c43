// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public class InputKey { public KeyCode keycode; public string name; public string label; public string description; public void setKeyCode(KeyCode k) {} }
