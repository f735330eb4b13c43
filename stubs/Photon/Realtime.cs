// Stand-in for Photon Realtime: players, rooms, lobbies, client states and disconnect causes.
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum LobbyType : byte { Default = 0 }
    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby(null, LobbyType.Default);
        public string Name;
        public LobbyType Type;
        public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
    }
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, JoiningLobby, JoinedLobby, Joining, ConnectingToGameServer, ConnectedToGameServer, Joined, Leaving, Disconnecting, Disconnected }
    public enum DisconnectCause { None, ExceptionOnConnect, DnsExceptionOnConnect, ServerAddressInvalid, Exception, ServerTimeout, ClientTimeout, DisconnectByServerLogic, DisconnectByServerReasonUnknown, InvalidAuthentication, CustomAuthenticationFailed, AuthenticationTicketExpired, MaxCcuReached, InvalidRegion, OperationNotAllowedInCurrentState, DisconnectByClientLogic, DisconnectByOperationLimit, DisconnectByDisconnectMessage }
    public class AppSettings { public string AppVersion; public string FixedRegion; }

    public class Player
    {
        public int ActorNumber { get; internal set; }
        public string NickName { get; set; }
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            Merge(CustomProperties, propertiesToSet);
            if (PhotonNetwork.InRoom) PhotonNetwork.SendProps(this, propertiesToSet);
            return true;
        }
        internal static void Merge(Hashtable into, Hashtable props)
        {
            foreach (var kv in props)
                if (kv.Value == null) into.Remove(kv.Key); else into[kv.Key] = kv.Value;
        }
        public override string ToString() => "#" + ActorNumber + " '" + NickName + "'";
    }

    public class RoomInfo
    {
        public bool RemovedFromList;
        public string Name { get; internal set; }
        public int PlayerCount { get; internal set; }
        public int MaxPlayers { get; internal set; }
        public Hashtable CustomProperties { get; } = new Hashtable();
    }

    public class Room : RoomInfo
    {
        bool open = true, visible = true;
        internal bool Cleanup;
        public bool IsOpen { get => open; set { open = value; PhotonNetwork.SendFlags(this); } }
        public bool IsVisible { get => visible; set { visible = value; PhotonNetwork.SendFlags(this); } }
        internal void SetFlags(bool o, bool v) { open = o; visible = v; }
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            Player.Merge(CustomProperties, propertiesToSet);
            if (PhotonNetwork.CurrentRoom == this) PhotonNetwork.SendProps(null, propertiesToSet);
            return true;
        }
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
        public bool CleanupCacheOnLeave = true;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby;
    }
}
