// Stand-in for PUN 2's PhotonView: network identity, ownership, RPC dispatch and observed components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        internal static readonly HashSet<PhotonView> All = new HashSet<PhotonView>();
        static readonly Dictionary<(Type, string), MethodInfo[]> rpcCache = new Dictionary<(Type, string), MethodInfo[]>();

        internal bool instantiated;
        internal int ownerActor; // 0: room or scene object, owned by the master client
        int viewId;

        // A scene view gets an id from its hierarchy path, the same on every client.
        public int ViewID
        {
            get => instantiated ? viewId : SceneId();
            // The setter is internal in this stub, unlike PUN 2, where game code can assign
            // ViewID.
            internal set { viewId = value; instantiated = true; }
        }
        public object[] InstantiationData { get; internal set; }
        public Player Owner => ownerActor == 0 ? PhotonNetwork.MasterClient : PhotonNetwork.GetPlayer(ownerActor);
        public bool IsMine => ownerActor == 0 ? PhotonNetwork.IsMasterClient : ownerActor == PhotonNetwork.LocalPlayer.ActorNumber;

        void Awake() => All.Add(this);
        void OnDestroy() => All.Remove(this);

        int SceneId()
        {
            string path = "";
            for (var t = transform; t != null; t = t.parent) path = "/" + t.name + path;
            uint h = 2166136261;
            foreach (char c in path) h = (h ^ c) * 16777619;
            return -(int)(h & 0x3fffffff) - 1;
        }

        internal static PhotonView Find(int id)
        {
            foreach (var v in All) if (v && v.ViewID == id) return v;
            return null;
        }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            parameters ??= new object[0];
            // Only RpcTarget.All runs the method locally, and every target value goes out the same
            // way with target 0; in PUN 2, AllBuffered also runs locally and MasterClient sends
            // the call only to the master client.
            if (target == RpcTarget.All) Execute(methodName, parameters, PhotonNetwork.LocalPlayer, PhotonNetwork.Time);
            if (PhotonNetwork.InRoom) PhotonNetwork.SendRpc(this, 0, methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (PhotonNetwork.InRoom && targetPlayer != null) PhotonNetwork.SendRpc(this, targetPlayer.ActorNumber, methodName, parameters ?? new object[0]);
        }

        internal IEnumerable<IPunObservable> Observed() => GetComponents(typeof(Component)).OfType<IPunObservable>();

        // Calls the [PunRPC] methods of that name whose parameters fit, on every component of this GameObject.
        internal void Execute(string name, object[] args, Player sender, double sentTime)
        {
            var info = new PhotonMessageInfo(sender, sentTime, this);
            bool found = false;
            foreach (var c in GetComponents(typeof(MonoBehaviour)))
            {
                foreach (var m in Methods(c.GetType(), name))
                {
                    var ps = m.GetParameters();
                    bool withInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
                    int n = ps.Length - (withInfo ? 1 : 0);
                    if (n != args.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < n && fits; i++)
                        fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (!fits) continue;
                    found = true;
                    try
                    {
                        var result = m.Invoke(c, withInfo ? args.Append(info).ToArray() : args);
                        if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
                    }
                    catch (TargetInvocationException e) { Debug.Log("RPC " + name + " threw: " + e.InnerException); }
                    break;
                }
            }
            if (!found) Debug.Log("PhotonView " + ViewID + " (" + name + "): no [PunRPC] method " + name + " takes (" + string.Join(", ", args.Select(a => a?.GetType().Name ?? "null")) + ")");
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!rpcCache.TryGetValue((type, name), out var ms))
                rpcCache[(type, name)] = ms = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.Name == name && m.IsDefined(typeof(PunRPC), true)).ToArray();
            return ms;
        }
    }
}
