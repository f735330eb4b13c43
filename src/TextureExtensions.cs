// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public static class TextureExtensions { public static Sprite ToSprite(this Texture2D t) => null; }
