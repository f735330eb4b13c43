/*
 * Builds requests to a game server whose base address comes from the NINJA_GAMESERVER_URL
 * environment variable, or a local address when that variable is unset. Each public factory goes
 * through Post or Get and then Send, which adds the stored session id as a header and starts the
 * request. The session id is static state that only getSID sets, so a caller must pass a finished
 * reply to getSID before later requests carry it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Builds the game server's requests. Every factory sends its request before returning, with the
/// session id of the last reply that carried one; callers wait with loadRequest or poll isDone.
/// </summary>
public static class Request
{
    public static string AbsolutUrl = (Environment.GetEnvironmentVariable("NINJA_GAMESERVER_URL") ?? "http://127.0.0.1:8765").TrimEnd('/');

    /// <summary>
    /// Null until getSID sees a reply with a session header; until then requests go out without
    /// one.
    /// </summary>
    static string sid;

    static UnityWebRequest Send(UnityWebRequest www)
    {
        if (!string.IsNullOrEmpty(sid))
            www.SetRequestHeader("X-Session", sid);
        // Starts the request without waiting; the returned operation is dropped, and callers track
        // progress through the request itself.
        www.SendWebRequest();
        return www;
    }

    static UnityWebRequest Post(string path, params object[] fields)
    {
        WWWForm form = new WWWForm();
        // Fields alternate name, value; the i + 1 bound drops an unpaired last name, so three
        // items send only the first pair. A null value is sent as "" and others as their ToString
        // text, so 1 becomes "1".
        for (int i = 0; i + 1 < fields.Length; i += 2)
            form.AddField((string)fields[i], fields[i + 1] == null ? "" : fields[i + 1].ToString());
        return Send(UnityWebRequest.Post(AbsolutUrl + "/" + path, form));
    }

    static UnityWebRequest Get(string url)
    {
        // A url beginning with "http" is used as given, for absolute addresses; anything else is
        // taken as relative to AbsolutUrl.
        return Send(UnityWebRequest.Get(url.StartsWith("http") ? url : AbsolutUrl + "/" + url));
    }

    static int Level(string obfuscated)
    {
        return string.IsNullOrEmpty(obfuscated) ? 0 : Mathf.RoundToInt(Cure.deObfuscate(obfuscated));
    }

    public static IEnumerator loadRequest(UnityWebRequest www)
    {
        // Yields one frame at a time until the request is done, which includes failed requests, so
        // callers must check the result themselves.
        while (!www.isDone)
            yield return null;
    }

    public static void getSID(UnityWebRequest www)
    {
        // Only a non-empty header replaces the stored id, so a reply without one keeps the
        // previous session.
        string s = www.GetResponseHeader("X-Session");
        if (!string.IsNullOrEmpty(s))
            sid = s;
    }

    public static UnityWebRequest Login(string login, string password)
    {
        // The guest flag is sent as 1 or 0.
        return Post("login", "login", login, "password", password, "visiteur", Memory.isVisiteur ? 1 : 0);
    }

    public static UnityWebRequest SaveClasse(string classe)
    {
        return Post("saveClasse", "classe", classe);
    }

    public static UnityWebRequest saveLevels()
    {
        // Each value goes through Level so the server receives plain integers; some server field
        // names differ from the Memory names, as boule is sent as bouleElementaire.
        return Post("saveLevels",
            "vie", Level(Memory.vie), "chakra", Level(Memory.chakra), "vitesse", Level(Memory.vitesse), "force", Level(Memory.force),
            "bouleElementaire", Level(Memory.boule), "doubleSaut", Level(Memory.doubleSaut), "bouclierElementaire", Level(Memory.bouclier),
            "marcherMur", Level(Memory.marcherMur), "deflagrationElementaire", Level(Memory.deflagration),
            "kusanagi", Level(Memory.kusanagi), "acierRenforce", Level(Memory.acierRenforce), "chakraVie", Level(Memory.chakraVie),
            "resistanceExplosion", Level(Memory.resistanceExplosion), "phoenix", Level(Memory.phoenix), "kamiKagutsuchi", Level(Memory.kamiKagutsuchi),
            "transformationAqueuse", Level(Memory.transformationAqueuse), "vague", Level(Memory.vague), "kamiSusanoo", Level(Memory.kamiSusanoo),
            "changerObjet", Level(Memory.changerObjet), "pieux", Level(Memory.pieux), "kamiSarutahiko", Level(Memory.kamiSarutahiko),
            "multishoot", Level(Memory.multishoot), "teleportation", Level(Memory.teleportation), "kamiRaijin", Level(Memory.kamiRaijin),
            "invisibleman", Level(Memory.invisibleman), "tornade", Level(Memory.tornade), "kamiFujin", Level(Memory.kamiFujin));
    }

    public static UnityWebRequest saveSkins()
    {
        return Post("saveSkins", "masque", Memory.masque, "costume", Memory.costume, "couleurCostume", Memory.couleurCostume,
            "detailCostume", Memory.detailCostume, "couleurMasque", Memory.couleurMasque, "detailMasque", Memory.detailMasque);
    }

    public static UnityWebRequest updateGrade()
    {
        // Sends an empty form; the server identifies the account by the session header alone.
        return Post("updateGrade");
    }

    public static UnityWebRequest loadFriendsPollList()
    {
        return Get("friendsPollList");
    }

    public static UnityWebRequest AddToFriends(string base64Login)
    {
        // The login is decoded from base64 before it is sent.
        return Post("addToFriends", "login", Cure.fromBase64(base64Login));
    }

    public static UnityWebRequest SpawnSpecial()
    {
        return Get("spawnSpecial");
    }

    public static UnityWebRequest Stal()
    {
        return Get("stal");
    }

    public static UnityWebRequest Texts(string langue)
    {
        // The language is escaped into a single path segment; null sends a request to "texts/".
        return Get("texts/" + Uri.EscapeDataString(langue ?? ""));
    }

    public static UnityWebRequest SaveExp(int xp)
    {
        return Post("saveExp", "xp", xp);
    }

    public static UnityWebRequest SaveMission(string missionName)
    {
        return Post("saveMission", "mission", missionName);
    }

    public static UnityWebRequest SaveAccomplissement(int n)
    {
        return Post("saveAccomplissement", "n", n);
    }

    public static UnityWebRequest UpdateLobby(string players)
    {
        // The game is the current Photon room's name, or empty when the player is in no room.
        return Post("updateLobby", "players", players, "game", Photon.Pun.PhotonNetwork.CurrentRoom != null ? Photon.Pun.PhotonNetwork.CurrentRoom.Name : "");
    }

    public static UnityWebRequest DeleteFromLobby()
    {
        return Post("deleteFromLobby");
    }

    public static UnityWebRequest CheckPlayer(int id)
    {
        return Get("checkPlayer/" + id);
    }

    public static UnityWebRequest Skins()
    {
        return Get("skins");
    }

    public static UnityWebRequest SkinTexture(string path)
    {
        // The path is appended unescaped, so its slashes make further path segments.
        return Get("skin/" + path);
    }

    public static UnityWebRequest Avatar(string url)
    {
        return Get(url);
    }

    public static UnityWebRequest ServerVersion()
    {
        return Get("version");
    }
}
