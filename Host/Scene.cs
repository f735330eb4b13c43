// The start scene as Unity would load it, built from the game's real components.
using UnityEngine;

public static class Scene
{
    /// <summary>The map roots besides MapSolo, named as the game server's map urls; Memory.LoadLevel shows one.</summary>
    public static readonly string[] Maps = { "Map01", "Map02", "Map03", "MapTutoriel" };

    const string Dos = "/Master_C/Hanche_C/Taille01/Taille02/Dos01/grade: MeshRenderer";
    const string Map = "Game | Terrain: layer=8 Terrain TerrainCollider | Water: | AutoKill: | Missions: | Course00: | pancartesSashimono/base01, pancartesSashimono/base02: CTFBase BoxCollider trigger"
        + " | Respawns/0, Respawns/1, Respawns/2, Respawns/3, Respawns/4, Respawns/5, Respawns/6, Respawns/7: | RespawnsPancartes/0, RespawnsPancartes/1, RespawnsPancartes/2: | pancartes/0, pancartes/1: BoxCollider trigger"
        + " | pancartesParchemin/0, pancartesParchemin/1: AudioSource | pancartesParchemin/0/sceau, pancartesParchemin/1/sceau: Projector sceau"
        + " | Tonneau: tag=tonneau layer=11 Tonneau MeshRenderer BoxCollider Rigidbody AudioSource | Tonneau/smoke: ParticleSystem"
        + " | Portals/A, Portals/B: Portal BoxCollider trigger AudioSource | Portals/A: Portal.otherPortal=Portals/B | Portals/B: Portal.otherPortal=Portals/A";

    /// <summary>Registers the prefabs and builds the scene; returns the start camera's Interface0.</summary>
    public static Interface0 Build()
    {
        Prefabs.Register();
        EngineHooks.BeginLoad();
        GameObject rig = Root("IntroRig", "IntroPivot: Animation(intro:30) | IntroPivot/Camera: Camera AudioListener Interface0 | Sol: layer=8 BoxCollider"
            + " | Ninja: IntroCaractere Rigidbody CapsuleCollider Animation(course)");
        rig.transform.Find("Sol").position = new Vector3(0, -0.5f, 32);
        rig.transform.Find("Sol").GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        rig.transform.Find("Ninja").position = new Vector3(0, 1, 32);
        GameObject menu = Root("Menu", "Camera AudioListener Interface1 Interface1.camPersonnalisation=Personnalisation | Personnalisation: Camera | frog: AudioSource"
            + " | ninjaH/NinjaCorps, ninjaF/NinjaCorps: SkinnedMeshRenderer | ninjaH" + Dos + " | ninjaF" + Dos);
        GameObject solo = NewMap("MapSolo");
        solo.AddComponent<IntroTexts>();
        foreach (string name in Maps) NewMap(name).SetActive(false);
        Root("NetworkGlobal", "PhotonView NetworkGlobal");
        Root("MemoryLighting", "Light");

        Interface0 start = rig.transform.Find("IntroPivot/Camera").GetComponent<Interface0>();
        start.NextCamera = menu;
        start.MapSolo = solo;
        foreach (GameObject go in new[] { menu, solo }) go.SetActive(false);
        EngineHooks.EndLoad();
        return start;
    }

    static GameObject Root(string name, string spec)
    {
        var go = new GameObject(name);
        Prefabs.Build(go, spec);
        return go;
    }

    /// <summary>A flat 1000 x 1000 map centred on the origin, water 5 below the ground, spawn points around the centre,
    /// a barrel and two portals (the tutorial's six signs stand in a line from the first spawn point).</summary>
    static GameObject NewMap(string name)
    {
        GameObject map = Root(name, Map);
        Transform t = map.transform;
        var data = new TerrainData { size = new Vector3(1000, 100, 1000) };
        t.Find("Terrain").GetComponent<Terrain>().terrainData = data;
        t.Find("Terrain").GetComponent<TerrainCollider>().terrainData = data;
        t.Find("Terrain").position = new Vector3(-500, 0, -500);
        t.Find("Water").position = new Vector3(0, -5, 0);
        t.Find("AutoKill").position = new Vector3(0, 10, 0);
        t.Find("Tonneau").position = new Vector3(10, 1, 10);
        t.Find("Portals/A").position = new Vector3(-40, 1, 0);
        t.Find("Portals/B").position = new Vector3(40, 1, 0);
        if (name == "MapTutoriel")
            for (int i = 1; i <= 6; i++)
            {
                GameObject sign = Prefabs.Node(map, "Panneaux/" + i);
                Prefabs.Build(sign, $"Panneau BoxCollider trigger Panneau.Numero={i} | indicateur: Indicateur");
                sign.transform.position = new Vector3(0, 1, 30 + 12 * i);
                sign.GetComponent<BoxCollider>().size = new Vector3(6, 4, 6);
            }
        foreach (string group in new[] { "Respawns", "RespawnsPancartes", "pancartes", "pancartesParchemin", "pancartesSashimono" })
        {
            Transform g = t.Find(group);
            for (int i = 0; i < g.childCount; i++)
                g.GetChild(i).position = Quaternion.Euler(0, 360f * i / g.childCount + 45 * group.Length, 0) * new Vector3(0, 0, 30);
        }
        return map;
    }
}

/// <summary>The intro's 3-D texts: IntroText reads the text table in its constructor, so they are
/// added when the solo map first shows, after login (Unity had them load with the table filled).</summary>
public class IntroTexts : MonoBehaviour
{
    void OnEnable()
    {
        if (transform.Find("IntroText")) return;
        GameObject text = Prefabs.Node(gameObject, "IntroText");
        text.AddComponent<TextMesh>();
        text.AddComponent<IntroText>();
    }
}
