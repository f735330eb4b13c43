// The start scene as Unity would load it, built from the game's real components.
using UnityEngine;

public static class Scene
{
    /// <summary>The map roots besides MapSolo, named as the game server's map urls; Memory.LoadLevel plays a copy of one.</summary>
    public static readonly string[] Maps = { "Map01", "Map02", "Map03", "MapTutoriel" };

    const string Dos = "/Master_C/Hanche_C/Taille01/Taille02/Dos01/grade: MeshRenderer";
    const string Map = "Game | Terrain: layer=8 Terrain TerrainCollider | Water: | AutoKill: | Missions: | Course00: | pancartesSashimono/base01, pancartesSashimono/base02: CTFBase BoxCollider trigger"
        + " | Respawns/0, Respawns/1, Respawns/2, Respawns/3, Respawns/4, Respawns/5, Respawns/6, Respawns/7: | RespawnsPancartes/0, RespawnsPancartes/1, RespawnsPancartes/2: | pancartes/0, pancartes/1: BoxCollider trigger"
        + " | pancartesParchemin/0, pancartesParchemin/1: layer=22 AudioSource BoxCollider trigger | pancartesParchemin/0/sceau, pancartesParchemin/1/sceau: Projector sceau"
        + " | Tonneau: tag=tonneau layer=11 Tonneau MeshRenderer BoxCollider Rigidbody AudioSource | Tonneau/smoke: ParticleSystem"
        + " | Portals/A, Portals/B: Portal BoxCollider trigger AudioSource | Portals/A: Portal.otherPortal=Portals/B | Portals/B: Portal.otherPortal=Portals/A"
        + " | Missions/MissionA, Missions/MissionC: Mission BoxCollider trigger MeshRenderer Mission.soundSuccess=$Blank Mission.soundFail=$Blank | Missions/MissionC: Mission.Type=Course Mission.CheckPoints=Course00"
        + " | Missions/MissionA/panneau, Missions/MissionC/panneau: YOrientation MeshRenderer | Course00/0, Course00/1, Course00/2, Course00/3: tag=bonus CheckPoint SphereCollider trigger CheckPoint.checkPoint=$Blank"
        + " | Course00/0/anneau, Course00/1/anneau, Course00/2/anneau, Course00/3/anneau: Rotate MeshRenderer | Feu: tag=feu BoxCollider trigger ParticleSystem | Caisses: | MiniMap: Camera"
        + " | Fish/0, Fish/1: Fish MeshRenderer | Fish/0/queue, Fish/1/queue: MeshRenderer | Animaux/0, Animaux/1: RandomMovement Animation(idle,walk,run) SkinnedMeshRenderer";

    /// <summary>Registers the prefabs and builds the scene; returns the start camera's Interface0.</summary>
    public static Interface0 Build()
    {
        Prefabs.Register();
        // The pickup triggers of the relic (which hovers 2.5 above the ground) and of the flags, as large as their art.
        Prefabs.Get("Utils/Parchemin").GetComponent<SphereCollider>().radius = 2;
        Prefabs.Get("Utils/Parchemin").GetComponent<Parchemin>().Mask = Blank.Scenery;
        foreach (string flag in new[] { "Utils/Sashi01", "Utils/Sashi02" }) Prefabs.Get(flag).GetComponent<BoxCollider>().size = new Vector3(3, 6, 3);
        // The ultimates' art: a wave 12 wide reaching the ground from 6 above it, spikes 6 wide and 6 tall (their length is
        // their z, up once raised) that pave the grid's 6 m cells, a tornado standing on the ground.
        Prefabs.Get("Jutsu/Vague").transform.Find("Vague").GetComponent<BoxCollider>().size = new Vector3(12, 12, 2);
        Prefabs.Get("$Pic").GetComponent<BoxCollider>().center = new Vector3(0, 0, 3);
        Prefabs.Get("$Pic").GetComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        Prefabs.Get("Jutsu/Tornade").GetComponent<CapsuleCollider>().center = new Vector3(0, 5, 0);
        // The project's layer collision settings: the tutorial's signs (layer 9) meet the fighters (layer 16) only.
        for (int layer = 0; layer < 32; layer++)
            if (layer != 16) Physics.IgnoreLayerCollision(9, layer);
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

    /// <summary>A flat 1000 x 1000 map centred on the origin, water 5 below the ground (a pond north-east), spawn points around the centre,
    /// a barrel and two portals (the tutorial's six signs stand in a line from the first spawn point, its enemy beyond them).</summary>
    static GameObject NewMap(string name)
    {
        GameObject map = Root(name, Map);
        Transform t = map.transform;
        var data = new TerrainData { size = new Vector3(1000, 100, 1000) };
        // Ground at 0, but for a pond 10 deep (water 5 deep) around (140, 140).
        var heights = new float[33, 33];
        for (int z = 0; z < 33; z++) for (int x = 0; x < 33; x++) heights[z, x] = x is 20 or 21 && z is 20 or 21 ? 0 : 0.1f;
        data.SetHeights(0, 0, heights);
        t.Find("Terrain").GetComponent<Terrain>().terrainData = data;
        t.Find("Terrain").GetComponent<TerrainCollider>().terrainData = data;
        t.Find("Terrain").position = new Vector3(-500, -10, -500);
        t.Find("Water").position = new Vector3(0, -5, 0);
        t.Find("MiniMap").position = new Vector3(0, 100, 0); // the top view; a spectator's fly camera stays 5 below it
        t.Find("AutoKill").position = new Vector3(0, 10, 0);
        t.Find("Tonneau").position = new Vector3(10, 1, 10);
        // A barrel 3 tall, so the ground ray Tonneau casts from 1.3 above its centre starts inside it.
        t.Find("Tonneau").GetComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        t.Find("Portals/A").position = new Vector3(-40, 1, 0);
        t.Find("Portals/B").position = new Vector3(40, 1, 0);
        // The portals stand at right angles (A faces north, B east): Portal turns the player by the angle between them,
        // so who walks into either one's front comes out of the other walking away from it.
        t.Find("Portals/B").rotation = Quaternion.Euler(0, 90, 0);
        // The relic's sign zones: the game scales them by (0.444, 0.444, 1.649) x (1 + 0.15 x players), about 26 units wide.
        foreach (BoxCollider zone in t.Find("pancartesParchemin").GetComponentsInChildren<BoxCollider>()) zone.size = new Vector3(45, 45, 12);
        // Missions north of the centre, the race's checkpoints in a line beyond them, crates in a row to the south.
        foreach (string m in new[] { "MissionA", "MissionC" })
        {
            Transform mission = t.Find("Missions/" + m);
            mission.position = new Vector3(m == "MissionA" ? -20 : 20, 1, 60);
            mission.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
            mission.GetComponent<Mission>().initSpawn = mission.position + new Vector3(0, 0, 60);
        }
        for (int i = 0; i < 4; i++)
        {
            t.Find("Course00/" + i).position = new Vector3(20, 1, 80 + 20 * i);
            t.Find("Course00/" + i).GetComponent<SphereCollider>().radius = 2;
        }
        for (int i = 0; i < Prefabs.Crates.Length; i++)
        {
            GameObject crate = Object.Instantiate(Prefabs.Get("$Crate" + Prefabs.Crates[i]), new Vector3(-35 + 10 * i, 1, -60), Quaternion.identity, t.Find("Caisses"));
            crate.name = Prefabs.Crates[i];
        }
        t.Find("Feu").position = new Vector3(-60, 1, 60);
        t.Find("Feu").GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        t.Find("Fish/0").position = new Vector3(140, -8, 140);
        t.Find("Fish/1").position = new Vector3(145, -9, 135);
        t.Find("Animaux/0").position = new Vector3(-80, 0, -80);
        t.Find("Animaux/1").position = new Vector3(80, 0, -80);
        if (name == "MapTutoriel")
        {
            for (int i = 1; i <= 6; i++)
            {
                GameObject sign = Prefabs.Node(map, "Panneaux/" + i);
                Prefabs.Build(sign, $"layer=9 Panneau BoxCollider trigger Panneau.Numero={i} | indicateur: Indicateur");
                sign.transform.position = new Vector3(0, 1, 30 + 12 * i);
                sign.GetComponent<BoxCollider>().size = new Vector3(6, 4, 6);
            }
            // The enemy ninja the last sign speaks of, beyond it (AI takes its id from the number in its name).
            Object.Instantiate(Prefabs.Get("Ninja/Ennemy"), new Vector3(0, 1, 120), Quaternion.identity, t).name = "IA0";
        }
        foreach (string group in new[] { "Respawns", "RespawnsPancartes", "pancartes", "pancartesParchemin", "pancartesSashimono" })
        {
            Transform g = t.Find(group);
            for (int i = 0; i < g.childCount; i++)
                g.GetChild(i).position = Quaternion.Euler(0, 360f * i / g.childCount + 45 * group.Length, 0) * new Vector3(0, 0, group == "RespawnsPancartes" ? 60 : 30);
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
