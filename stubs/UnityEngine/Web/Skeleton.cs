// SKELETON (to be replaced): compile-level shape of the Unity engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => false;
    }
}
namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { Success = 1 }
        public Result result => default;
        public bool isDone => false;
        public DownloadHandler downloadHandler { get; set; }
        public void Dispose() { }
    }
    public class DownloadHandler { public string text => null; }
}
