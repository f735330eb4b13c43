// Stand-in for Photon's cloud: lobbies, rooms, players, master client, server time and the relay of instantiations, RPCs, state and destroys.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PhotonServer
{
    // Messages are an int32 length and a payload; a payload starts with an operation code (the numbers of the client's Op class).
    // Server payloads then carry the server time (double seconds). Property values stay packed bytes the server never reads.
    public sealed class RelayServer
    {
        sealed class Peer
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
            public string Lobby = "";
            public bool InLobby;
            public Room Room;
            public int Actor;
            public string Nick;
            public Dictionary<string, byte[]> Props = new Dictionary<string, byte[]>();
        }

        sealed class Room
        {
            public string Name, Lobby;
            public int MaxPlayers, NextActor = 1, Master;
            public bool Open, Visible, Cleanup;
            public Dictionary<string, byte[]> Props = new Dictionary<string, byte[]>();
            public HashSet<string> LobbyKeys = new HashSet<string>();
            public List<Peer> Players = new List<Peer>();
            public List<(int ViewId, int Owner, bool RoomObject, byte[] Blob)> Cache = new List<(int, int, bool, byte[])>();
        }

        readonly object gate = new object();
        readonly List<Peer> peers = new List<Peer>();
        readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        TcpListener listener;

        public int Port { get; private set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "RelayAccept" }.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            lock (gate) foreach (var p in peers.ToArray()) p.Tcp.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); } catch (Exception) { return; }
                tcp.NoDelay = true;
                var peer = new Peer { Tcp = tcp, Stream = tcp.GetStream() };
                lock (gate) { peers.Add(peer); Send(peer, 1, null); }
                new Thread(() => ReadLoop(peer)) { IsBackground = true, Name = "RelayPeer" }.Start();
            }
        }

        void ReadLoop(Peer peer)
        {
            try
            {
                var head = new byte[4];
                while (true)
                {
                    ReadAll(peer.Stream, head);
                    var msg = new byte[BitConverter.ToInt32(head, 0)];
                    ReadAll(peer.Stream, msg);
                    lock (gate) Handle(peer, new BinaryReader(new MemoryStream(msg)));
                }
            }
            catch (Exception) { }
            lock (gate) Drop(peer);
        }

        static void ReadAll(Stream s, byte[] buf)
        {
            for (int n = 0; n < buf.Length;)
            {
                int k = s.Read(buf, n, buf.Length - n);
                if (k <= 0) throw new EndOfStreamException();
                n += k;
            }
        }

        // The server time counts from the machine's start, as Photon's server timestamp does.
        void Send(Peer peer, byte op, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms)) { w.Write(0); w.Write(op); w.Write(Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency); body?.Invoke(w); }
            var buf = ms.ToArray();
            BitConverter.TryWriteBytes(new Span<byte>(buf, 0, 4), buf.Length - 4);
            try { peer.Stream.Write(buf, 0, buf.Length); } catch (Exception) { peer.Tcp.Close(); }
        }

        void SendOthers(Peer from, byte op, Action<BinaryWriter> body)
        {
            foreach (var p in from.Room.Players) if (p != from) Send(p, op, body);
        }

        static Dictionary<string, byte[]> ReadProps(BinaryReader r)
        {
            var d = new Dictionary<string, byte[]>();
            for (int n = r.ReadInt32(); n > 0; n--) d[r.ReadString()] = r.ReadBytes(r.ReadInt32());
            return d;
        }

        static void WriteProps(BinaryWriter w, IEnumerable<KeyValuePair<string, byte[]>> props)
        {
            var list = props.ToList();
            w.Write(list.Count);
            foreach (var kv in list) { w.Write(kv.Key); w.Write(kv.Value.Length); w.Write(kv.Value); }
        }

        static byte[] ReadBlob(BinaryReader r) => r.ReadBytes(r.ReadInt32());

        void Handle(Peer peer, BinaryReader r)
        {
            byte op = r.ReadByte();
            var room = peer.Room;
            switch (op)
            {
                case 1: // join lobby
                    peer.Lobby = r.ReadString();
                    peer.InLobby = true;
                    Send(peer, 2, null);
                    var listed = rooms.Values.Where(x => x.Lobby == peer.Lobby && x.Visible).ToList();
                    Send(peer, 3, w => { w.Write(listed.Count); foreach (var x in listed) WriteListEntry(w, x, false); });
                    break;
                case 2: // create room
                {
                    string name = r.ReadString(), lobby = r.ReadString();
                    string nick = r.ReadString();
                    var playerProps = ReadProps(r);
                    var created = new Room { Name = name, Lobby = lobby == "" ? peer.Lobby : lobby, MaxPlayers = r.ReadInt32(), Open = r.ReadBoolean(), Visible = r.ReadBoolean(), Cleanup = r.ReadBoolean(), Props = ReadProps(r) };
                    for (int n = r.ReadInt32(); n > 0; n--) created.LobbyKeys.Add(r.ReadString());
                    if (room != null || rooms.ContainsKey(name)) { Send(peer, 5, w => { w.Write((short)32766); w.Write("A game with the specified id already exist."); }); break; }
                    rooms[name] = created;
                    Enter(peer, created, nick, playerProps);
                    break;
                }
                case 3: // join room
                {
                    string name = r.ReadString(), nick = r.ReadString();
                    var playerProps = ReadProps(r);
                    rooms.TryGetValue(name, out var target);
                    string error = room != null ? "Already in a room." : target == null ? "Game does not exist" : !target.Open ? "Game closed"
                        : target.MaxPlayers > 0 && target.Players.Count >= target.MaxPlayers ? "Game full" : null;
                    short code = (short)(target == null ? 32758 : !target.Open ? 32764 : 32765);
                    if (error != null) { Send(peer, 6, w => { w.Write(code); w.Write(error); }); break; }
                    Enter(peer, target, nick, playerProps);
                    break;
                }
                case 4: // leave room
                    Leave(peer);
                    Send(peer, 19, null);
                    break;
                case 5: // room properties
                {
                    var props = ReadProps(r);
                    if (room == null) break;
                    foreach (var kv in props) room.Props[kv.Key] = kv.Value;
                    SendOthers(peer, 10, w => WriteProps(w, props));
                    if (props.Keys.Any(room.LobbyKeys.Contains)) ListChanged(room, false);
                    break;
                }
                case 6: // player properties
                {
                    int actor = r.ReadInt32();
                    var props = ReadProps(r);
                    var target = room?.Players.FirstOrDefault(p => p.Actor == actor);
                    if (target == null) break;
                    foreach (var kv in props) target.Props[kv.Key] = kv.Value;
                    SendOthers(peer, 11, w => { w.Write(actor); WriteProps(w, props); });
                    break;
                }
                case 7: // open / visible
                {
                    bool open = r.ReadBoolean(), visible = r.ReadBoolean();
                    if (room == null) break;
                    bool wasVisible = room.Visible;
                    room.Open = open;
                    room.Visible = visible;
                    SendOthers(peer, 12, w => { w.Write(open); w.Write(visible); });
                    ListChanged(room, !visible && wasVisible);
                    break;
                }
                case 8: // kick, master only
                {
                    int actor = r.ReadInt32();
                    var target = room?.Players.FirstOrDefault(p => p.Actor == actor);
                    if (target == null || room.Master != peer.Actor) break;
                    Send(target, 18, null);
                    Leave(target);
                    target.Tcp.Close();
                    break;
                }
                case 9: // instantiate, cached for joiners
                {
                    int viewId = r.ReadInt32();
                    bool roomObject = r.ReadBoolean();
                    var blob = ReadBlob(r);
                    if (room == null) break;
                    room.Cache.Add((viewId, peer.Actor, roomObject, blob));
                    SendOthers(peer, 13, w => { w.Write(peer.Actor); w.Write(blob.Length); w.Write(blob); });
                    break;
                }
                case 10: // rpc: target 0 = the others, else one actor
                {
                    int target = r.ReadInt32();
                    var blob = ReadBlob(r);
                    if (room == null) break;
                    foreach (var p in room.Players.Where(p => target == 0 ? p != peer : p.Actor == target).ToList())
                        Send(p, 14, w => { w.Write(peer.Actor); w.Write(blob.Length); w.Write(blob); });
                    break;
                }
                case 11: // serialization
                {
                    var blob = ReadBlob(r);
                    if (room != null) SendOthers(peer, 15, w => { w.Write(peer.Actor); w.Write(blob.Length); w.Write(blob); });
                    break;
                }
                case 12: // destroy
                {
                    int viewId = r.ReadInt32();
                    if (room == null) break;
                    room.Cache.RemoveAll(c => c.ViewId == viewId);
                    SendOthers(peer, 16, w => w.Write(viewId));
                    break;
                }
                case 13: // ping
                {
                    double t = r.ReadDouble();
                    Send(peer, 17, w => w.Write(t));
                    break;
                }
            }
        }

        void Enter(Peer peer, Room room, string nick, Dictionary<string, byte[]> props)
        {
            peer.InLobby = false;
            peer.Room = room;
            peer.Actor = room.NextActor++;
            peer.Nick = nick;
            peer.Props = props;
            room.Players.Add(peer);
            if (room.Players.Count == 1) room.Master = peer.Actor;
            Send(peer, 4, w =>
            {
                w.Write(room.Name); w.Write(room.MaxPlayers); w.Write(room.Open); w.Write(room.Visible); w.Write(room.Cleanup);
                WriteProps(w, room.Props);
                w.Write(peer.Actor); w.Write(room.Master);
                w.Write(room.Players.Count);
                foreach (var p in room.Players) WritePlayer(w, p);
            });
            foreach (var c in room.Cache) Send(peer, 13, w => { w.Write(c.Owner); w.Write(c.Blob.Length); w.Write(c.Blob); });
            SendOthers(peer, 7, w => WritePlayer(w, peer));
            ListChanged(room, false);
        }

        static void WritePlayer(BinaryWriter w, Peer p) { w.Write(p.Actor); w.Write(p.Nick ?? ""); WriteProps(w, p.Props); }

        void Leave(Peer peer)
        {
            var room = peer.Room;
            if (room == null) return;
            peer.Room = null;
            room.Players.Remove(peer);
            if (room.Cleanup) room.Cache.RemoveAll(c => c.Owner == peer.Actor && !c.RoomObject);
            if (room.Players.Count == 0)
            {
                rooms.Remove(room.Name);
                ListChanged(room, true);
                return;
            }
            foreach (var p in room.Players) Send(p, 8, w => w.Write(peer.Actor));
            if (room.Master == peer.Actor)
            {
                room.Master = room.Players.Min(p => p.Actor);
                foreach (var p in room.Players) Send(p, 9, w => w.Write(room.Master));
            }
            ListChanged(room, false);
        }

        void Drop(Peer peer)
        {
            Leave(peer);
            peers.Remove(peer);
            peer.Tcp.Close();
        }

        void ListChanged(Room room, bool removed)
        {
            if (!room.Visible && !removed) return;
            foreach (var p in peers.Where(p => p.InLobby && p.Lobby == room.Lobby).ToList())
                Send(p, 3, w => { w.Write(1); WriteListEntry(w, room, removed); });
        }

        static void WriteListEntry(BinaryWriter w, Room room, bool removed)
        {
            w.Write(room.Name); w.Write(removed); w.Write(room.Players.Count); w.Write(room.MaxPlayers);
            WriteProps(w, room.Props.Where(kv => room.LobbyKeys.Contains(kv.Key)));
        }
    }
}
