// The Resources prefabs, built from the game's real components; art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds text specs that Build turns into GameObject trees; Get builds and caches one template per
/// key, and Register hands the keys without a leading $ to EngineHooks as Resources. Keys starting
/// with $ are templates that are reached only through $ references in wiring tokens.
/// </summary>
public static class Prefabs
{
    // Spec: "root tokens | child/path: tokens | a,b: tokens". Tokens: a component type, Animation(clip[:seconds],...),
    // tag=X, layer=N, y=N (local height), trigger, off, Type.field=child/path (. = this node), Type.field=$Template[,$Template] or Type.field=value (numbers, text, enum names, layer masks; also a property).
    const string Audio = "Jutsu, JutsuQuick, Rage, Fire, FireWater, Coeur, Respiration, Parchemin, Rock, NoMore, Dashing, Blood: AudioSource";
    /// <summary>
    /// Add reverses this list, so the first name, arriere, becomes the Animation's default clip;
    /// clips without a :seconds suffix are 1 s long.
    /// </summary>
    const string Clips = "Animation(arriere,course,attente,attente_arme,saut,sort,jet,sortSigne,sortBouclier,sortKyuchuse,katana,switch)";
    /// <summary>
    /// Joined after a body root name: Body("ninjaH") yields the node
    /// ninjaH/Master_C/Hanche_C/Taille01/Taille02/Dos01/Dos02.
    /// </summary>
    const string Dos = "/Master_C/Hanche_C/Taille01/Taille02/Dos01";
    /// <summary>
    /// The body text starts with " | ", so it can be appended straight after Fighter's root tokens
    /// as further entries.
    /// </summary>
    static string Body(string n) => $" | {n}: {Clips} | {n}/NinjaCorps: SkinnedMeshRenderer | {n}{Dos}/Dos02: | {n}{Dos}/grade: MeshRenderer"
        + $" | {n}/Master_C/D_Main_C/IK Chain04/epee: MeshRenderer | {n}/Master_C/D_Main_C/IK Chain04/KusanagiEffect: KusanagiEffect MeshRenderer";
    /// <summary>
    /// Layer 16 is the one Blank.Fighters masks. extra is spliced in among the root tokens, before
    /// the first " | ", so it must hold root tokens only.
    /// </summary>
    static string Fighter(string extra) => "layer=16 CapsuleCollider Rigidbody AudioSource FPSParams " + extra + Body("ninjaH") + Body("ninjaF")
        + " | EpeeCollider: Sword TrailRenderer Sword.blood=$Blank | Run: y=-1 Nuage ParticleSystem AudioSource | " + Audio
        + " | deadInvicibilite, rotation: | kami: XffectComponent | shadow/plan: MeshRenderer | Login/Login: TextMesh MeshRenderer | fakeCollider:";
    /// <summary>
    /// Player passes its wiring tokens through Fighter's extra so they land on the root, where
    /// FPSParams is. A "+" stands for a space in a path, because Build splits tokens on spaces and
    /// turns each "+" back into a space. The Concat adds one FPSParams.A_&lt;name&gt;=$Held token
    /// for each of the nine names, e.g. FPSParams.A_kunai=$Held.
    /// </summary>
    static string Player(string extra) => "tag=Player AudioListener FPSWalker " + Fighter(extra
        + " FPSParams.ani=Main+Camera/ninja FPSParams.myNinja=Main+Camera/ninja/bras FPSParams.A_sort1=$Sort1"
        + string.Concat("kunai kunaiExplo sort shuriken epee kusanagi fumaa fumigene makibishi".Split(' ').Select(a => $" FPSParams.A_{a}=$Held")))
        + " | Main Camera: y=0.8 tag=MainCamera Camera vp_FPCamera UnderwaterEffects UnderwaterEffects.underWater=$Blank | Main Camera/Interface: Interface2 Interface2.GUIElement=$GUIElement"
        + " | Main Camera/ninja: " + Clips + " | Main Camera/ninja/bras: SkinnedMeshRenderer | Main Camera/EpeeCollider: Sword TrailRenderer Sword.blood=$Blank"
        + " | Main Camera/ninja/Bone_brasD/Bone_avbrasD/Bone_mainD/Bone_majeurD01: | Main Camera/ninja/Bone_brasG/Bone_avbrasG/Bone_mainG/Bone_majeurG01:"
        + " | Musique: Son | Musique/Ambiance, Musique/Baston, Musique/Gong: AudioSource";
    /// <summary>
    /// "trigger" comes after CapsuleCollider because it only marks colliders that are already added
    /// to the node.
    /// </summary>
    const string Thrown = "Rigidbody CapsuleCollider trigger TrailRenderer AudioSource MeshRenderer";
    /// <summary>
    /// Starts with " | ", so it appends three child entries to a spec whose root tokens are already
    /// written.
    /// </summary>
    const string Stop = " | onomatopee: Onomatopee | impactDeform: Deform | light: Light";
    // A bonus crate: the tagged trigger is the Armature (hidden while the crate waits); a dropped one falls and sets.
    static string Crate(string tag, bool dropped = false) => (dropped ? "BonusCollide Rigidbody BoxCollider " : "")
        + "Bonus Bonus.munition=$Blank Bonus.random=$Blank Bonus.vie=$Blank Bonus.chakra=$Blank Bonus.shadow=$Blank | Armature: tag=" + tag + " BoxCollider trigger MeshRenderer";
    /// <summary>
    /// The static constructor makes a $Crate and a $Drop template for each of these eight tags, and
    /// Scene uses this order to lay crates out in a row.
    /// </summary>
    public static readonly string[] Crates = { "munition1", "munition2", "munition3", "munition4", "munition5", "munition6", "vie", "chakra" };

    /// <summary>
    /// Keys containing a slash are Resources paths. This initializer runs before the static
    /// constructor body, which adds the crate templates.
    /// </summary>
    public static readonly Dictionary<string, string> Table = new()
    {
        ["Arme/Epee"] = "MeshRenderer",
        ["Arme/Kunai"] = "Arme " + Thrown,
        ["Arme/KunaiExplosif"] = "Arme " + Thrown,
        ["Arme/Shuriken"] = "Arme " + Thrown,
        ["Arme/Fumigene"] = "Arme " + Thrown,
        ["Arme/ShurikenOmbre"] = "Fuuma " + Thrown,
        ["Arme/Makibishi"] = "Makibishi Rigidbody SphereCollider trigger MeshRenderer AudioSource Makibishi.layermask=2304 | clou: MeshRenderer",
        ["Jutsu/Boule"] = "Boule Rigidbody SphereCollider trigger TrailRenderer ParticleSystem AudioSource | light: Light | Halo: ParticleSystem",
        ["Jutsu/Bouclier"] = "Bouclier | shields: MeshRenderer",
        ["Jutsu/Deflagration"] = "layer=24 Deflagration AudioSource MeshRenderer SphereCollider trigger | light: Light | fire: ParticleSystem | sceau: sceau Projector",
        ["Jutsu/Phoenix"] = "Phoenix Rigidbody SphereCollider MeshRenderer | crowfire: Animation(idle) MeshRenderer | boule: ParticleSystem MeshRenderer",
        ["Jutsu/Vague"] = "Vague | Vague: VagueTrigger BoxCollider trigger",
        ["Jutsu/Pieux"] = "Pieux MeshRenderer Pieux.pieu=$Pic",
        ["Jutsu/Tornade"] = "Tornade CapsuleCollider trigger CapsuleCollider.radius=3 CapsuleCollider.height=10 ParticleSystem AudioSource",
        ["Jutsu/Kusanagi"] = "Kusanagi Rigidbody BoxCollider trigger MeshRenderer | shockwave: MeshRenderer",
        ["Jutsu/AcierRenforce"] = "AcierRenforce | fx: MeshRenderer",
        ["Jutsu/ChakraVie"] = "ChakraVie ParticleSystem",
        ["Jutsu/ProtectionFeu"] = "ParticleSystem",
        ["Jutsu/TransformationAqueuse"] = "ParticleSystem",
        ["Jutsu/ProtectionBL"] = "StopProtectionBL MeshRenderer",
        ["Jutsu/Teleportation"] = " | effect: Teleportation MeshRenderer",
        ["Jutsu/Raijin"] = "KamiRaijin XffectComponent AudioSource SphereCollider trigger SphereCollider.radius=1",
        ["Jutsu/Sarutahiko"] = "KamiSarutahiko XffectComponent AudioSource SphereCollider trigger SphereCollider.radius=1",
        ["Jutsu/Susanoo"] = "KamiSusanoo XffectComponent AudioSource SphereCollider trigger SphereCollider.radius=1",
        ["Jutsu/Kagutsuchi"] = "KamiKagutsuchi XffectComponent AudioSource SphereCollider trigger SphereCollider.radius=1",
        ["Jutsu/Fujin"] = "KamiFujin AudioSource | sphere: | fog, fog1: ParticleSystem",
        ["Particule/Fumee"] = "Smoke ParticleSystem Smoke.thisEmitter=.",
        ["Particule/LevelUp"] = "ParticleSystem",
        ["Particule/jump"] = "StopJump ParticleSystem",
        ["Particule/Blood"] = "StopBlood AudioSource | Etincelle, Halo: ParticleSystem | onomatopee: Onomatopee",
        ["Particule/BloodReal"] = "StopBlood AudioSource | Etincelle, Halo: ParticleSystem | onomatopee: Onomatopee",
        ["Particule/ProjectionBlood"] = "StopProjectionBlood MeshRenderer | ProjectionBlood: MeshRenderer",
        ["Particule/GroundImpact"] = "GroundImpact ParticleSystem | Dust: ParticleSystem",
        ["Particule/DirtAndDust"] = "StopDirtAndDust | Dirt, Dust: ParticleSystem",
        ["Particule/EauParticules"] = "StopEauParticules AudioSource | waterfallBottom: ParticleSystem | onomatopee: Onomatopee",
        ["Particule/EauParticulesMarche"] = "StopEauParticules AudioSource | waterfallBottom: ParticleSystem | onomatopee: Onomatopee",
        ["Particule/Etincelle"] = "StopEtincelle ParticleSystem",
        ["Particule/Explosion"] = "StopExplosion | etincelles, explosion, smoke: ParticleSystem" + Stop,
        ["Particule/ExplosionTonneau"] = "StopExplosionTonneau | woodParticles, explosion, smoke: ParticleSystem" + Stop,
        ["Particule/ExplosionPhoenix"] = "StopExplosionPhoenix | explosion, smoke: ParticleSystem | onomatopee1, onomatopee2: Onomatopee | impactDeform: Deform | light: Light",
        ["Particule/TreeParticulesMarche"] = "StopArbreParticules ParticleSystem AudioSource",
        ["Ninja/FirstPersonController"] = Player(""),
        ["Ninja/FirstPersonControllerNetwork"] = Player("PhotonView NetworkInit NetworkInit.soundSuccess=$Blank"),
        ["Ninja/Ennemy"] = "tag=Ennemy AI " + Fighter(""),
        ["Ninja/EnnemySpecial"] = "tag=Ennemy PhotonView AISpecial ParticleSystem " + Fighter("NetworkInit NetworkInit.soundSuccess=$Blank") + " | ParticleEmiter: ParticleSystem | Main Camera:",
        ["Ninja/ninjaRagdollH"] = "Ragdoll Ragdoll.bonus=$Dropmunition1,$Dropvie,$Dropmunition3,$Dropmunition4,$Dropmunition5,$Dropchakra,$Dropmunition2 | ninjaRag: SkinnedMeshRenderer | Master_C: Rigidbody Rigidbody.mass=60 SphereCollider | Master_C/Hanche_C: | fx: ParticleSystem",
        ["Ninja/ninjaRagdollF"] = "Ragdoll Ragdoll.bonus=$Dropmunition1,$Dropvie,$Dropmunition3,$Dropmunition4,$Dropmunition5,$Dropchakra,$Dropmunition2 | ninjaRag: SkinnedMeshRenderer | Master_C: Rigidbody Rigidbody.mass=60 SphereCollider | Master_C/Hanche_C: | fx: ParticleSystem",
        ["Ninja/CameraDead"] = "tag=MainCamera Camera SmoothFollow AudioListener",
        ["Ninja/FlyCam"] = "PhotonView ExtendedFlycam AudioListener ExtendedFlycam.MainCamera=Main+Camera | Main Camera: tag=MainCamera Camera vp_FPCamera | Main Camera/Interface: Interface2 Interface2.GUIElement=$GUIElement"
            + " | Musique: Son | Musique/Ambiance, Musique/Baston, Musique/Gong: AudioSource",
        ["Utils/Minimap"] = "Minimap Camera",
        ["Utils/MinimapOther"] = "Curseur MeshRenderer",
        ["Utils/Cible"] = "MeshRenderer",
        ["Utils/Parchemin"] = "layer=21 Parchemin SphereCollider trigger | effect, halo: ParticleSystem",
        ["Utils/Sashi01"] = "CTFFlag BoxCollider trigger | drapeau: AudioSource MeshRenderer",
        ["Utils/Sashi02"] = "CTFFlag BoxCollider trigger | drapeau: AudioSource MeshRenderer",
        ["$Blank"] = "",
        ["$Held"] = "MeshRenderer ParticleSystem",
        ["$Sort1"] = "Lightning | LightningLine: LineRenderer",
        ["$Pic"] = "Pic MeshRenderer BoxCollider trigger Pic.poussiere=$Blank",
        ["$GUIElement"] = " | JutsuBouclier, JutsuRockFeu, Cible, Mission, Reseau, CTF, HautGauche, Competence, Competence/Selected, Competence/SelectedRage, Mission/Course, Mission/Assassinat: Image"
            + " | Mission/Titre, Mission/Description, Mission/Temps, Reseau/Titre, Reseau/Description, Reseau/Temps, CTF/scoreBleu, CTF/scoreRed, Competence/Infos: Text"
            + " | HautGauche/Avatar, HautGauche/BarreVie, HautGauche/BarreChakra, HautGauche/IconeExperienceSave, HautGauche/IconeExperienceError, HautGauche/BarreExperience: Image"
            + " | HautGauche/Login, HautGauche/Classe, HautGauche/Grade, HautGauche/Level, HautGauche/TexteVie, HautGauche/TexteChakra, HautGauche/TexteExperience,"
            + " HautGauche/TexteExperienceLast, HautGauche/TexteExperienceGet, HautGauche/Dashing: Text",
    };

    /// <summary>
    /// Adds 16 keys, $Crate&lt;tag&gt; and $Drop&lt;tag&gt; for each tag (e.g. $Cratevie and
    /// $Dropvie); the ragdoll entries reference the $Drop ones.
    /// </summary>
    static Prefabs()
    {
        foreach (string tag in Crates)
        {
            Table["$Crate" + tag] = Crate(tag);
            Table["$Drop" + tag] = Crate(tag, true);
        }
    }

    /// <summary>
    /// Built templates by table key; Get fills it, Register empties it.
    /// </summary>
    static readonly Dictionary<string, GameObject> built = new();

    /// <summary>Builds every prefab of the table and registers the Resources ones.</summary>
    public static void Register()
    {
        // Clearing makes a second Register rebuild every template instead of handing out the
        // objects from the first run.
        built.Clear();
        EngineHooks.BeginLoad();
        // $ keys are skipped here; they are built only when Get reaches them, typically from a
        // wiring token, and are then cached as well.
        foreach (string path in Table.Keys.Where(p => p[0] != '$'))
            EngineHooks.RegisterResource(path, Get(path));
        EngineHooks.EndLoad();
    }

    /// <summary>The prefab template for a table key (built once, outside the scene).</summary>
    public static GameObject Get(string key)
    {
        if (built.TryGetValue(key, out GameObject go)) return go;
        // The object is cached before Build runs, so a template reached again while its own spec
        // is being built returns this same object instead of recursing. The name is the last path
        // segment with any leading $ removed: "Arme/Kunai" gives "Kunai", "$Held" gives "Held".
        built[key] = go = new GameObject(key.Substring(key.LastIndexOf('/') + 1).TrimStart('$'));
        Build(go, Table[key]);
        EngineHooks.MakePrefab(go);
        return go;
    }

    // ---- the spec builder, shared with Scene ----

    static readonly Dictionary<string, Type> types = new[] { typeof(GameObject), typeof(FPSParams), typeof(vp_FPCamera), typeof(Photon.Pun.PhotonView), typeof(UnityEngine.UI.Image), typeof(Prefabs) }
        .Select(t => t.Assembly).Distinct().SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
        .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

    /// <summary>Adds the children and components a spec describes to root, then fills their blank fields.</summary>
    public static void Build(GameObject root, string spec)
    {
        // Wiring tokens are held back until every entry is processed, since a reference may name a
        // node or component that a later entry adds.
        var wires = new List<(GameObject node, string token)>();
        // Every component Add returns, in order. "trigger" scans this list, and Fill runs over it
        // at the end; a type repeated on one node appears here twice as the same component.
        var added = new List<Component>();
        // "Bouclier | shields: MeshRenderer" splits into a root entry "Bouclier " and a child
        // entry " shields: MeshRenderer".
        foreach (string entry in spec.Split('|'))
        {
            // With no colon, colon is -1, so the whole entry is tokens and the only path is "",
            // which means the root.
            int colon = entry.IndexOf(':');
            string[] tokens = entry.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A comma list such as "Dirt, Dust: ParticleSystem" applies the same tokens to each
            // path separately.
            foreach (string path in colon < 0 ? new[] { "" } : entry.Substring(0, colon).Split(','))
            {
                GameObject node = Node(root, path.Trim());
                foreach (string t in tokens)
                {
                    // Tokens run left to right on the node. tag= and layer= are tested before the
                    // general "=" case, so they never reach Wire. "y=" sets only the local height,
                    // and x and z become 0.
                    if (t.StartsWith("tag=")) node.tag = t.Substring(4);
                    else if (t.StartsWith("layer=")) node.layer = int.Parse(t.Substring(6));
                    else if (t == "off") node.SetActive(false);
                    else if (t.StartsWith("y=")) node.transform.localPosition = new Vector3(0, float.Parse(t.Substring(2), System.Globalization.CultureInfo.InvariantCulture), 0);
                    else if (t == "trigger") foreach (Component c in added) { if (c is Collider col && c.gameObject == node) col.isTrigger = true; }
                    else if (t.Contains('=')) wires.Add((node, t.Replace('+', ' ')));
                    else added.Add(Add(node, t));
                }
            }
        }
        // Wiring runs before Fill, and Fill only sets null fields and zero layer masks, so the
        // values wired here survive.
        foreach (var (node, token) in wires) Wire(root, node, token);
        foreach (Component c in added) Blank.Fill(c);
    }

    /// <summary>The child at a "/" path under root, created with its parents when missing.</summary>
    public static GameObject Node(GameObject root, string path)
    {
        // An empty path names the root itself.
        Transform t = root.transform;
        if (path != "")
            foreach (string name in path.Split('/'))
            {
                // Transform.Find with a single name searches only direct children, so each segment
                // descends one level.
                Transform child = t.Find(name);
                if (!child)
                {
                    child = new GameObject(name).transform;
                    // With worldPositionStays false, the new child sits at local zero under its
                    // parent.
                    child.SetParent(t, false);
                }
                t = child;
            }
        return t.gameObject;
    }

    /// <summary>Adds a component by type name; Animation(a:30,b) also gets blank clips a (30 s, the default one) and b (1 s).</summary>
    public static Component Add(GameObject node, string token)
    {
        // "Animation(a:30,b)" is split at the parenthesis; a plain name such as "Rigidbody" has p
        // = -1 and is used whole.
        int p = token.IndexOf('(');
        // A name that is missing from types throws KeyNotFoundException.
        Type type = types[p < 0 ? token : token.Substring(0, p)];
        // A component of this type that is already on the node is returned, so a repeated token
        // does not add a second one. Otherwise the generic AddComponent is invoked through
        // reflection with the looked-up type.
        Component c = node.GetComponent(type) ?? (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(node, null);
        if (c is Animation a)
        {
            a.playAutomatically = false;
            // The names are walked in reverse, so the last assignment to a.clip is the first
            // listed name, which becomes the default. "Animation(intro:30)" yields one 30 s clip
            // named intro.
            foreach (string clip in token.Substring(p + 1).TrimEnd(')').Split(',').Reverse())
            {
                string[] nl = clip.Split(':');
                a.clip = new AnimationClip { name = nl[0], length = nl.Length > 1 ? float.Parse(nl[1]) : 1 };
                a.AddClip(a.clip, nl[0]);
            }
        }
        return c;
    }

    static void Wire(GameObject root, GameObject node, string token)
    {
        // dot is the first period and eq the first "=": "CapsuleCollider.radius=3" gives the type
        // CapsuleCollider, the member radius and the value 3.
        int eq = token.IndexOf('='), dot = token.IndexOf('.');
        // The component must be on the node already, added by any token of the same spec.
        Component c = node.GetComponent(types[token.Substring(0, dot)]);
        FieldInfo f = c.GetType().GetField(token.Substring(dot + 1, eq - dot - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // When no field has that name, the member is read as a property, such as
        // CapsuleCollider.radius or Rigidbody.mass, and the text is converted with the invariant
        // culture.
        if (f == null)
        {
            PropertyInfo p = c.GetType().GetProperty(token.Substring(dot + 1, eq - dot - 1));
            p.SetValue(c, Convert.ChangeType(token.Substring(eq + 1), p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
            return;
        }
        // For an array field, the element type decides which branch reads the text.
        Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
        if (ft.IsEnum)
        {
            // Enum names are matched case-sensitively, as in Mission.Type=Course.
            f.SetValue(c, Enum.Parse(ft, token.Substring(eq + 1)));
            return;
        }
        if (ft == typeof(LayerMask))
        {
            // A layer mask is given as its integer mask value, not as layer names.
            f.SetValue(c, (LayerMask)int.Parse(token.Substring(eq + 1)));
            return;
        }
        // Numbers and text, e.g. Panneau.Numero=3, are converted with the invariant culture.
        if (ft.IsPrimitive || ft == typeof(string))
        {
            f.SetValue(c, Convert.ChangeType(token.Substring(eq + 1), ft, System.Globalization.CultureInfo.InvariantCulture));
            return;
        }
        // Otherwise each comma-separated value is a reference: $Name builds or fetches a template,
        // "." is the node itself, and anything else is a path under root, created if missing. A
        // GameObject field takes the object itself; any other type takes that object's component
        // of the type.
        object[] values = token.Substring(eq + 1).Split(',').Select(r => r[0] == '$' ? Get(r) : r == "." ? node : Node(root, r))
            .Select(g => ft == typeof(GameObject) ? (object)g : g.GetComponent(ft)).ToArray();
        // An array keeps the list's order, so Ragdoll.bonus gets its seven crate templates in
        // order; a single field takes the first value.
        if (f.FieldType.IsArray)
        {
            Array a = Array.CreateInstance(ft, values.Length);
            // Array.Copy moves the object[] into an array of the element type, which the field can
            // accept.
            Array.Copy(values, a, values.Length);
            f.SetValue(c, a);
        }
        else f.SetValue(c, values[0]);
    }
}
