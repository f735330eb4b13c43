// Stand-in for Photon PUN 2: callbacks base classes, RPC attribute, message info, stream and enums.
using System;
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others }
    public enum PunLogLevel { ErrorsOnly, Informational, Full }
    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }
    [AttributeUsage(AttributeTargets.Method)] public sealed class PunRPC : Attribute { }

    public struct PhotonMessageInfo
    {
        public PhotonMessageInfo(Player sender, double sentServerTime, PhotonView view) { Sender = sender; SentServerTime = sentServerTime; photonView = view; }
        public Player Sender { get; }
        public double SentServerTime { get; }
        public PhotonView photonView { get; }
    }

    public class PhotonStream
    {
        readonly List<object> data;
        int next;
        internal PhotonStream(bool write, object[] values) { IsWriting = write; data = values == null ? new List<object>() : new List<object>(values); }
        public bool IsWriting { get; }
        public bool IsReading => !IsWriting;
        public int Count => data.Count;
        public void SendNext(object obj) => data.Add(obj);
        public object ReceiveNext() => next < data.Count ? data[next++] : null;
        internal object[] ToArray() => data.ToArray();
    }

    public interface IPunObservable { void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info); }
    public interface IPunInstantiateMagicCallback { void OnPhotonInstantiate(PhotonMessageInfo info); }

    public class MonoBehaviourPun : MonoBehaviour { }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable() { if (!PhotonNetwork.Targets.Contains(this)) PhotonNetwork.Targets.Add(this); }
        public virtual void OnDisable() => PhotonNetwork.Targets.Remove(this);
        public virtual void OnConnected() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }

    // The hidden object whose Update pumps the network each frame.
    internal sealed class PhotonPump : MonoBehaviour
    {
        void Update() => PhotonNetwork.Pump();
    }
}
