// Stand-in for PUN 2's PhotonNetwork: talks to the relay (stubs/PhotonServer) and delivers its callbacks from a frame pump.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static ServerSettings PhotonServerSettings = new ServerSettings();
        /// <summary>
        /// LogLevel is stored but read nowhere in this stub, while PUN 2 uses it to choose how much
        /// the networking layer logs.
        /// </summary>
        public static PunLogLevel LogLevel = PunLogLevel.ErrorsOnly;
        public static string NickName { get => local.NickName; set => local.NickName = value; }
        /// <summary>
        /// SendRate is kept but has no effect here, where only SerializationRate paces outgoing
        /// updates; in PUN 2 it sets how many packages are sent per second.
        /// </summary>
        public static int SendRate { get; set; } = 30;
        public static int SerializationRate { get; set; } = 10;
        /// <summary>
        /// Setting NetworkStatisticsEnabled changes nothing in this stub: NetworkStatisticsToString
        /// reports the link's counters either way, while PUN 2 gathers traffic statistics only
        /// while it is enabled.
        /// </summary>
        public static bool NetworkStatisticsEnabled { get; set; }

        internal static readonly List<MonoBehaviourPunCallbacks> Targets = new List<MonoBehaviourPunCallbacks>();
        static readonly Player local = new Player { ActorNumber = -1, NickName = "" };
        static readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        static Link link;
        static GameObject pump;
        static ClientState state = ClientState.PeerCreated;
        static Room room;
        static int masterActor, viewCounter;
        static bool creating;
        static bool kicked;
        static readonly Queue<Action> pending = new Queue<Action>();
        static double lastTime, nextPing;
        static float nextSerialize;

        public static double Time { get { double t = link?.ServerTime ?? 0; if (t > lastTime) lastTime = t; return lastTime; } }
        public static ClientState NetworkClientState => state;
        public static bool IsConnected => link != null && state != ClientState.ConnectingToMasterServer && state != ClientState.Disconnected && state != ClientState.PeerCreated;
        public static bool InRoom => state == ClientState.Joined && room != null;
        public static Room CurrentRoom => room;
        public static Player LocalPlayer => local;
        public static Player MasterClient => InRoom ? GetPlayer(masterActor) : null;
        public static bool IsMasterClient => InRoom && masterActor == local.ActorNumber;
        public static Player[] PlayerList => players.Values.OrderBy(p => p.ActorNumber).ToArray();
        internal static Player GetPlayer(int actor) => players.TryGetValue(actor, out var p) ? p : null;

        public static int GetPing() => link?.Ping ?? 0;
        public static void FetchServerTimestamp() => link?.Send(Op.Ping, w => w.Write(Link.LocalNow));
        public static string NetworkStatisticsToString() => link == null ? "not connected" :
            $"messages out {link.SentCount} ({link.SentBytes} bytes), in {link.ReceivedCount} ({link.ReceivedBytes} bytes), ping {link.Ping} ms";

        // The relay's address comes from NINJA_RELAY ("host:port", default 127.0.0.1:5055).
        public static bool ConnectUsingSettings()
        {
            if (link != null) return false;
            string addr = Environment.GetEnvironmentVariable("NINJA_RELAY");
            if (string.IsNullOrEmpty(addr)) addr = "127.0.0.1:5055";
            int colon = addr.LastIndexOf(':');
            EnsurePump();
            kicked = false;
            pending.Clear();
            state = ClientState.ConnectingToMasterServer;
            link = new Link(addr.Substring(0, colon), int.Parse(addr.Substring(colon + 1)));
            return true;
        }

        public static void Disconnect()
        {
            if (link == null) return;
            EnsurePump();
            Drop(DisconnectCause.DisconnectByClientLogic);
        }

        // Callbacks of a lost link come on the next frame.
        static void Drop(DisconnectCause cause)
        {
            link.Close();
            link = null;
            bool wasInRoom = room != null;
            LeaveCleanup();
            state = ClientState.Disconnected;
            pending.Enqueue(() =>
            {
                if (wasInRoom) Call(t => t.OnLeftRoom());
                Call(t => t.OnDisconnected(cause));
            });
        }

        public static bool JoinLobby(TypedLobby typedLobby)
        {
            if (!IsConnected || InRoom) return false;
            state = ClientState.JoiningLobby;
            link.Send(Op.JoinLobby, w => w.Write(typedLobby?.Name ?? ""));
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            if (!IsConnected || InRoom || state == ClientState.Joining) return false;
            roomOptions ??= new RoomOptions();
            state = ClientState.Joining;
            creating = true;
            link.Send(Op.CreateRoom, w =>
            {
                w.Write(roomName ?? Guid.NewGuid().ToString());
                w.Write(typedLobby?.Name ?? "");
                w.Write(local.NickName ?? "");
                Codec.WriteProps(w, local.CustomProperties);
                w.Write(roomOptions.MaxPlayers);
                w.Write(roomOptions.IsOpen);
                w.Write(roomOptions.IsVisible);
                w.Write(roomOptions.CleanupCacheOnLeave);
                Codec.WriteProps(w, roomOptions.CustomRoomProperties);
                var keys = roomOptions.CustomRoomPropertiesForLobby ?? new string[0];
                w.Write(keys.Length);
                foreach (var k in keys) w.Write(k);
            });
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!IsConnected || InRoom || state == ClientState.Joining) return false;
            state = ClientState.Joining;
            creating = false;
            link.Send(Op.JoinRoom, w => { w.Write(roomName ?? ""); w.Write(local.NickName ?? ""); Codec.WriteProps(w, local.CustomProperties); });
            return true;
        }

        /// <summary>
        /// The becomeInactive argument is ignored in this stub; in PUN 2 it decides whether the
        /// player stays in the room as inactive when the room keeps players for a time to live.
        /// </summary>
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (state != ClientState.Joined && state != ClientState.Joining) return false;
            state = ClientState.Leaving;
            link.Send(Op.LeaveRoom);
            return true;
        }

        // Only the master client may kick; the kicked client is disconnected by the relay.
        public static bool CloseConnection(Player kickPlayer)
        {
            if (!IsMasterClient || kickPlayer == null) return false;
            link.Send(Op.Kick, w => w.Write(kickPlayer.ActorNumber));
            return true;
        }

        /// <summary>
        /// The group argument is ignored here, while PUN 2 uses it as the interest group of the new
        /// object.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) =>
            Spawn(prefabName, position, rotation, data, false);

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) =>
            IsMasterClient ? Spawn(prefabName, position, rotation, data, true) : null;

        public static void Destroy(PhotonView targetView)
        {
            // A view that is not IsMine is skipped silently, so even the master client cannot
            // remove another player's object; PUN 2 lets the master client do that and logs an
            // error for other clients.
            if (!targetView || !targetView.IsMine) return;
            if (InRoom && targetView.instantiated) link.Send(Op.Destroy, w => w.Write(targetView.ViewID));
            UnityEngine.Object.Destroy(targetView.gameObject);
        }

        static GameObject Spawn(string prefab, Vector3 pos, Quaternion rot, object[] data, bool roomObject)
        {
            if (!InRoom) { Debug.Log("PhotonNetwork.Instantiate(" + prefab + "): not in a room"); return null; }
            int id = local.ActorNumber * 100000 + ++viewCounter;
            double t = Time;
            var blob = Codec.Pack(new object[] { id, prefab, pos, rot, data, roomObject, t });
            link.Send(Op.Instantiate, w => { w.Write(id); w.Write(roomObject); w.Write(blob.Length); w.Write(blob); });
            return Create(prefab, pos, rot, data, id, roomObject ? 0 : local.ActorNumber, local, t);
        }

        // The view gets its id, owner and data while the clone is inactive, so Awake already sees them.
        static GameObject Create(string prefab, Vector3 pos, Quaternion rot, object[] data, int id, int owner, Player creator, double sent)
        {
            var original = Resources.Load(prefab, typeof(GameObject)) as GameObject;
            if (!original) { Debug.Log("PhotonNetwork: no prefab at Resources/" + prefab); return null; }
            bool wasActive = original.activeSelf;
            if (wasActive) original.SetActive(false);
            var go = UnityEngine.Object.Instantiate(original, pos, rot);
            if (wasActive) original.SetActive(true);
            var view = go.GetComponent(typeof(PhotonView)) as PhotonView ?? go.AddComponent<PhotonView>();
            view.ViewID = id;
            view.ownerActor = owner;
            view.InstantiationData = data;
            PhotonView.All.Add(view);
            go.SetActive(true);
            var info = new PhotonMessageInfo(creator, sent, view);
            foreach (var c in go.GetComponents(typeof(Component)).OfType<IPunInstantiateMagicCallback>().ToArray())
            {
                try { c.OnPhotonInstantiate(info); }
                catch (Exception e) { Debug.Log("OnPhotonInstantiate threw: " + e); }
            }
            return go;
        }

        internal static void SendRpc(PhotonView view, int target, string name, object[] args)
        {
            var blob = Codec.Pack(new object[] { view.ViewID, name, args, Time });
            link.Send(Op.Rpc, w => { w.Write(target); w.Write(blob.Length); w.Write(blob); });
        }

        internal static void SendProps(Player player, Hashtable props)
        {
            if (player == null) link.Send(Op.RoomProps, w => Codec.WriteProps(w, props));
            else link.Send(Op.PlayerProps, w => { w.Write(player.ActorNumber); Codec.WriteProps(w, props); });
        }

        internal static void SendFlags(Room r)
        {
            if (r == room && InRoom) link.Send(Op.RoomFlags, w => { w.Write(r.IsOpen); w.Write(r.IsVisible); });
        }

        static void EnsurePump()
        {
            if (pump) return;
            pump = new GameObject("PhotonMono");
            pump.AddComponent<PhotonPump>();
            UnityEngine.Object.DontDestroyOnLoad(pump);
        }

        static void Call(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (var t in Targets.ToArray())
            {
                if (!t) continue;
                try { callback(t); }
                catch (Exception e) { Debug.Log("Photon callback threw: " + e); }
            }
        }

        // Runs once a frame: delivers what the relay sent, keeps the clock fresh and sends the observed state.
        internal static void Pump()
        {
            while (pending.Count > 0) pending.Dequeue()();
            var l = link;
            // Only what had arrived when the frame began: a reply to something sent during this frame waits for the next one, as over a real network.
            for (int n = l?.Inbox.Count ?? 0; n > 0 && l == link && l.Inbox.TryDequeue(out var msg); n--)
            {
                try { Handle(msg); }
                catch (Exception e) { Debug.Log("Photon message " + msg[0] + " failed: " + e); }
            }
            if (link == null || !IsConnected) return;
            if (Link.LocalNow >= nextPing) { nextPing = Link.LocalNow + 2; FetchServerTimestamp(); }
            if (nextSerialize > UnityEngine.Time.time + 1) nextSerialize = 0;
            if (InRoom && players.Count > 1 && UnityEngine.Time.time >= nextSerialize)
            {
                nextSerialize = UnityEngine.Time.time + 1f / Math.Max(1, SerializationRate);
                Serialize();
            }
        }

        static void Serialize()
        {
            double t = Time;
            var items = new List<object> { t };
            foreach (var view in PhotonView.All.ToArray())
            {
                if (!view || !view.IsMine || !view.gameObject.activeInHierarchy) continue;
                // One stream per observed component: a view observes all of them here, not an inspector list.
                var info = new PhotonMessageInfo(local, t, view);
                var parts = new List<object>();
                foreach (var o in view.Observed())
                {
                    var stream = new PhotonStream(true, null);
                    o.OnPhotonSerializeView(stream, info);
                    parts.Add(stream.ToArray());
                }
                if (parts.All(p => ((object[])p).Length == 0)) continue;
                items.Add(view.ViewID);
                items.Add(parts.ToArray());
            }
            if (items.Count == 1) return;
            var blob = Codec.Pack(items.ToArray());
            link.Send(Op.Serialize, w => { w.Write(blob.Length); w.Write(blob); });
        }

        static Player ReadPlayer(BinaryReader r)
        {
            int actor = r.ReadInt32();
            var p = actor == local.ActorNumber ? local : GetPlayer(actor) ?? new Player { ActorNumber = actor };
            p.NickName = r.ReadString();
            Player.Merge(p.CustomProperties, Codec.ReadProps(r));
            players[actor] = p;
            return p;
        }

        static void Handle(byte[] msg)
        {
            var r = new BinaryReader(new MemoryStream(msg, 1, msg.Length - 1));
            if (msg[0] == Op.Lost) { Drop(kicked ? DisconnectCause.DisconnectByServerLogic : (DisconnectCause)msg[1]); return; }
            r.ReadDouble(); // server time, already taken by the link
            switch (msg[0])
            {
                case Op.Welcome:
                    state = ClientState.ConnectedToMasterServer;
                    Call(t => t.OnConnected());
                    Call(t => t.OnConnectedToMaster());
                    break;
                case Op.JoinedLobby:
                    state = ClientState.JoinedLobby;
                    Call(t => t.OnJoinedLobby());
                    break;
                case Op.RoomList:
                {
                    var list = new List<RoomInfo>();
                    for (int n = r.ReadInt32(); n > 0; n--)
                    {
                        var info = new RoomInfo { Name = r.ReadString(), RemovedFromList = r.ReadBoolean(), PlayerCount = r.ReadInt32(), MaxPlayers = r.ReadInt32() };
                        Player.Merge(info.CustomProperties, Codec.ReadProps(r));
                        list.Add(info);
                    }
                    Call(t => t.OnRoomListUpdate(list));
                    break;
                }
                case Op.JoinedRoom:
                {
                    if (state == ClientState.Leaving) break;
                    players.Clear();
                    room = new Room { Name = r.ReadString(), MaxPlayers = r.ReadInt32() };
                    room.SetFlags(r.ReadBoolean(), r.ReadBoolean());
                    room.Cleanup = r.ReadBoolean();
                    Player.Merge(room.CustomProperties, Codec.ReadProps(r));
                    local.ActorNumber = r.ReadInt32();
                    masterActor = r.ReadInt32();
                    for (int n = r.ReadInt32(); n > 0; n--) ReadPlayer(r);
                    room.PlayerCount = players.Count;
                    state = ClientState.Joined;
                    if (creating) Call(t => t.OnCreatedRoom());
                    Call(t => t.OnJoinedRoom());
                    break;
                }
                case Op.CreateFailed:
                case Op.JoinFailed:
                {
                    short code = r.ReadInt16();
                    string text = r.ReadString();
                    state = ClientState.ConnectedToMasterServer;
                    if (msg[0] == Op.CreateFailed) Call(t => t.OnCreateRoomFailed(code, text));
                    else Call(t => t.OnJoinRoomFailed(code, text));
                    break;
                }
                case Op.PlayerJoined:
                {
                    if (room == null) break;
                    var p = ReadPlayer(r);
                    room.PlayerCount = players.Count;
                    Call(t => t.OnPlayerEnteredRoom(p));
                    break;
                }
                case Op.PlayerLeft:
                {
                    var p = GetPlayer(r.ReadInt32());
                    if (room == null || p == null) break;
                    players.Remove(p.ActorNumber);
                    room.PlayerCount = players.Count;
                    Call(t => t.OnPlayerLeftRoom(p));
                    if (room.Cleanup)
                        foreach (var v in PhotonView.All.ToArray())
                            if (v && v.instantiated && v.ownerActor == p.ActorNumber) UnityEngine.Object.Destroy(v.gameObject);
                    break;
                }
                case Op.MasterSwitched:
                    masterActor = r.ReadInt32();
                    var master = GetPlayer(masterActor);
                    Call(t => t.OnMasterClientSwitched(master));
                    break;
                // Room property changes are merged with no callback in this stub, while PUN 2
                // reports them through OnRoomPropertiesUpdate.
                case Op.SRoomProps:
                    if (room != null) Player.Merge(room.CustomProperties, Codec.ReadProps(r));
                    break;
                // Player property changes are merged with no callback here, while PUN 2 reports
                // them through OnPlayerPropertiesUpdate.
                case Op.SPlayerProps:
                {
                    var p = GetPlayer(r.ReadInt32());
                    var props = Codec.ReadProps(r);
                    if (p != null) Player.Merge(p.CustomProperties, props);
                    break;
                }
                case Op.SRoomFlags:
                    room?.SetFlags(r.ReadBoolean(), r.ReadBoolean());
                    break;
                case Op.SInstantiate:
                {
                    int actor = r.ReadInt32();
                    var sender = GetPlayer(actor) ?? new Player { ActorNumber = actor };
                    var a = (object[])Codec.Unpack(r.ReadBytes(r.ReadInt32()));
                    if (room == null) break;
                    Create((string)a[1], (Vector3)a[2], (Quaternion)a[3], (object[])a[4], (int)a[0], (bool)a[5] ? 0 : sender.ActorNumber, sender, (double)a[6]);
                    break;
                }
                case Op.SRpc:
                {
                    var sender = GetPlayer(r.ReadInt32());
                    var a = (object[])Codec.Unpack(r.ReadBytes(r.ReadInt32()));
                    var view = PhotonView.Find((int)a[0]);
                    if (view) view.Execute((string)a[1], (object[])a[2], sender, (double)a[3]);
                    else Debug.Log("RPC " + a[1] + " for a missing PhotonView " + a[0]);
                    break;
                }
                case Op.SSerialize:
                {
                    var sender = GetPlayer(r.ReadInt32());
                    var a = (object[])Codec.Unpack(r.ReadBytes(r.ReadInt32()));
                    for (int i = 1; i + 1 < a.Length; i += 2)
                    {
                        var view = PhotonView.Find((int)a[i]);
                        if (!view) continue;
                        var parts = (object[])a[i + 1];
                        var info = new PhotonMessageInfo(sender, (double)a[0], view);
                        int k = 0;
                        foreach (var o in view.Observed()) o.OnPhotonSerializeView(new PhotonStream(false, k < parts.Length ? (object[])parts[k++] : null), info);
                    }
                    break;
                }
                case Op.SDestroy:
                {
                    var view = PhotonView.Find(r.ReadInt32());
                    if (view) UnityEngine.Object.Destroy(view.gameObject);
                    break;
                }
                case Op.Kicked:
                    kicked = true;
                    break;
                case Op.LeftRoom:
                    LeaveCleanup();
                    state = ClientState.ConnectedToMasterServer;
                    Call(t => t.OnLeftRoom());
                    Call(t => t.OnConnectedToMaster());
                    break;
            }
        }

        // Leaving a room destroys what was network-instantiated in it.
        static void LeaveCleanup()
        {
            foreach (var v in PhotonView.All.ToArray())
                if (v && v.instantiated) UnityEngine.Object.Destroy(v.gameObject);
            room = null;
            players.Clear();
            local.ActorNumber = -1;
            masterActor = 0;
        }
    }
}
