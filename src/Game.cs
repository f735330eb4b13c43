/*
 * Sets up a loaded map. On the first physics step after the object is enabled, Initialize applies
 * the baked lighting data, skybox and fog colours, fills the respawn points, hides helper objects
 * and prewarms the snow, then calls SoloInit or NetworkInit depending on Memory.isSolo. Both
 * branches toggle child groups that Start looks up, so Start must run before the step that
 * initialises. Results are shared with other scripts through static Memory fields. Initialize ends
 * by waiting for an active terrain before it clears Memory.LoadingLevel, and disabling the object
 * clears the flag so that re-enabling runs the whole setup again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Game : MonoBehaviour {

	// Renderer/terrain and lightmap info -------------------

	[System.Serializable]
	private struct RendererInfo {
		public Renderer renderer;
		public Terrain terrain;
		public int lightmapIndex;
		public Vector4 lightmapScaleOffset;
	}

	private struct PrefabLightmapIndex {
		public string id;
		public int lightmapStartIndex;
	}

	// Renderer/terrain and lightmap info -------------------

	[SerializeField] private RendererInfo[] _rendererInfos;
	[SerializeField] private Light[] _lights;
	/// <summary>
	/// Parallel arrays: entry l of _lightmapDirs pairs with entry l of _lightmapColors, so
	/// _lightmapDirs needs at least as many entries.
	/// </summary>
	[SerializeField] private Texture2D[] _lightmapColors;
	[SerializeField] private Texture2D[] _lightmapDirs;
	[SerializeField] private LightProbes lightProbes = null;
	public Material skybox;

	public Color fog;
	public Color fogUW;
	public Color ambientLight;

	Transform thisTransform;
	Transform pancartesParchemin;
	Transform pancartesSashimono;
	Transform pancartes;
	Transform missions;

	/// <summary>
	/// Set at the start of Initialize rather than at its end, so FixedUpdate launches the coroutine
	/// only once even though it suspends for several frames.
	/// </summary>
	bool initialized = false;
	public virtual void Start() {
		thisTransform = this.transform;
		pancartesSashimono = thisTransform.Find("pancartesSashimono");
		pancartesParchemin = thisTransform.Find("pancartesParchemin");
		pancartes = thisTransform.Find("pancartes");
		missions = thisTransform.Find("Missions");
	}
	public virtual void OnDisable() {
		initialized = false;
	}
	public virtual void FixedUpdate() {
		if (!initialized)
			StartCoroutine(Initialize());
	}

	void Reset() {
	}
	
	public virtual IEnumerator Initialize() {
		initialized = true;

		RenderSettings.skybox = skybox;
		RenderSettings.ambientLight = ambientLight;
		Memory.UnderWaterColor = fogUW;
		RenderSettings.fogColor = fog;

		// ---------------------------

		Memory.lmDataSetDual = new LightmapData[_lightmapColors.Length];
		Memory.lmDataSetSingle = new LightmapData[_lightmapColors.Length];
		for (int l = 0; l < _lightmapColors.Length; l++) {
			// Dual mode
			LightmapData d = new LightmapData();
			d.lightmapColor = _lightmapColors[l];
			d.lightmapDir = _lightmapDirs[l];
			Memory.lmDataSetDual[l] = d;
			// Single mode
			LightmapData s = new LightmapData();
			s.lightmapColor = _lightmapColors[l];
			Memory.lmDataSetSingle[l] = s;
		}
		foreach (RendererInfo info in _rendererInfos) {
			if (info.renderer) {
				info.renderer.gameObject.isStatic = true; // required for lightmap application, so other stuff doesn't get bake
				info.renderer.lightmapIndex = info.lightmapIndex;
				info.renderer.lightmapScaleOffset = info.lightmapScaleOffset;
			} else if (info.terrain) {
				info.terrain.gameObject.isStatic = true; // required for lightmap application, so other stuff doesn't get bake
				info.terrain.lightmapIndex = info.lightmapIndex;
				info.terrain.lightmapScaleOffset = info.lightmapScaleOffset;
			}
		}

		// The shared realtime light starts disabled. It is re-enabled only when an unbaked light
		// named Sun gives it its transform, intensity, colour and mask, and every unbaked light in
		// _lights is then switched off.
		Memory.Lighting.gameObject.SetActive(false);
		foreach (Light light in _lights) {
			if (!light.bakingOutput.isBaked) {
				if (Memory.Lighting && light.gameObject.name == "Sun") {
					Memory.Lighting.transform.position = light.transform.position;
					Memory.Lighting.transform.rotation = light.transform.rotation;
					Memory.Lighting.intensity = light.intensity;
					Memory.Lighting.color = light.color;
					Memory.Lighting.cullingMask = light.cullingMask;
					Memory.Lighting.gameObject.SetActive(true);
				}
				light.gameObject.SetActive(false);
			}
		}
		LightmapSettings.lightProbes = lightProbes;

		// ---------------------------

		Transform respawns = thisTransform.Find("Respawns");
		// Children at the origin are skipped without using a slot. With 5 children and 1 at the
		// origin, the last entry stays Vector3.zero. Each spawn is raised 2 units above its
		// marker.
		Memory.Respawns = new Vector3[respawns.childCount];
		int i = 0;
		foreach (Transform respawnPos in respawns) {
			if (respawnPos.position != Vector3.zero) {
				Memory.Respawns[i] = respawnPos.position + Vector3.up*2;
				i++;
			}
		}
		GameObject go = GameObject.Find("Water4Example (Advanced)ReflectionMain Camera");
		if (go)
			Destroy(go);
		go = GameObject.Find("Water4Example (Advanced)ReflectionCameraStart");
		if (go)
			Destroy(go);

		// Hides Course00 through Course09 where they exist.
		for (i=0; i<10; i++) {
			Transform inVisibleCourse = thisTransform.Find("Course0"+i.ToString());
			if (inVisibleCourse)
				inVisibleCourse.gameObject.SetActive(false);
		}

		GameObject lightSnow = GameObject.Find("/Game/Light Snow");
		if (lightSnow) {
			ParticleSystem ps = lightSnow.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			// Advances the snow by 35 simulated seconds in 1-second steps so it already looks like
			// it is falling. Only the first call restarts the system.
			for (int j=0; j<35; j++) {
				ps.Simulate(1f, true, j == 0);
			}
		}

		// Runs after the generic Respawns fill, so NetworkInit can replace that array with sign
		// positions.
		if (Memory.isSolo) {
			SoloInit();
		}else{
			NetworkInit();
		}
		Component[] musik = gameObject.GetComponentsInChildren(typeof(AudioSource));
		foreach (AudioSource musique in musik) {
			if (!musique.isPlaying && musique.loop)
				musique.Play();
		}
		Memory.Map = gameObject;
		// A map named MapSolo keeps its name, and any other map is renamed Game, which is the root
		// of the Light Snow path searched above.
		if (gameObject.name != "MapSolo")
			gameObject.name = "Game";

		Terrain terrain = Terrain.activeTerrain;
		// Polls every half second until a terrain is active. The terrain fields are then set, and
		// LoadingLevel is cleared one frame later.
		while(!terrain) {
			terrain = Terrain.activeTerrain;
			yield return new WaitForSeconds (0.5f);
		}
		Memory.Terrain = terrain;
		Memory.TerrainData = terrain.terrainData;
		Memory.TerrainPos = terrain.transform.position;
		yield return null;
		Memory.LoadingLevel = false;
	}

	public virtual void NetworkInit() {
		int i = 0;
		// Sign positions replace the Respawns array built in Initialize, and each used sign has
		// its collider turned off. Signs at the origin are skipped, as above.
		if (pancartes) {
			Memory.Respawns = new Vector3[pancartes.childCount];
			i = 0;
			foreach (Transform pancarte in pancartes) {
				if (pancarte.position != Vector3.zero) {
					Memory.Respawns[i] = pancarte.position + Vector3.up*2;
					(pancarte.GetComponent(typeof(Collider)) as Collider).enabled = false;
					i++;
				}
			}
		}

		if (missions)
			missions.gameObject.SetActive(false);

		Component[] panneaux = gameObject.GetComponentsInChildren(typeof(Panneau));
		Panneau panneau = null;
		foreach (Component script in panneaux) {
			panneau = script as Panneau;
			panneau.isNetwork = true;
		}

		// Scroll signs exist only in RELIQUE mode. The group is shown, but each child is stored in
		// Memory.parcheminPancartes and hidden one by one.
		if (Memory.partie != (int)GameMode.RELIQUE) {
			pancartesParchemin.gameObject.SetActive(false);
		}else{
			pancartesParchemin.gameObject.SetActive(true);
			Memory.parcheminPancartes = new GameObject[pancartesParchemin.childCount];
			i = 0;
			foreach (Transform pancarte in pancartesParchemin) {
				Memory.parcheminPancartes[i] = pancarte.gameObject;
				Memory.parcheminPancartes[i].SetActive(false);
				i++;
			}
		}

		if (pancartesSashimono) {
			if (Memory.partie != (int)GameMode.CTF)
				pancartesSashimono.gameObject.SetActive(false);
			else
				pancartesSashimono.gameObject.SetActive(true);
		}

		// Objects tagged Ennemy are removed in network games.
		GameObject[] zeds = GameObject.FindGameObjectsWithTag("Ennemy");
		foreach (GameObject zed in zeds)  {
			Destroy(zed);
		}
	}

	public virtual void SoloInit() {
		// Solo play sets the group, mode, log and hardcore flags to fixed values before the
		// mission set is trimmed.
		int niveau = 0;
		Memory.groupe = 0;
		Memory.partie = 0;
		Memory.showLog = true;
		Memory.hardcorePtVie = false;
		Memory.hardcoreCaisse = false;
		pancartesParchemin.gameObject.SetActive(false);
		if (pancartesSashimono) {
			pancartesSashimono.gameObject.SetActive(false);
		}
		if (missions) {
			missions.gameObject.SetActive(true);
			// Zero xp or an empty grade means level 0. Otherwise the level comes from
			// Calculate.GetNiveau on the decoded xp and grade.
			if (System.Convert.ToDouble(Cure.decryptAES(Memory.xp)) == 0 || string.IsNullOrEmpty(Memory.grade)) {
				niveau = 0;
			}else{
				niveau = Calculate.GetNiveau(System.Convert.ToDouble(Cure.decryptAES(Memory.xp)), (int)Cure.deObfuscate(Memory.grade)).niveau;
			}
			// Below level 20 MissionC3 is hidden, and below 15 MissionC2 is hidden too. For
			// example, level 17 keeps MissionC2 and loses MissionC3.
			if (niveau < 20) {
				Component[] childrens = missions.gameObject.GetComponentsInChildren(typeof(Transform));
				GameObject child = null;
				foreach (Component script in childrens) {
					child = (script as Transform).gameObject;
					if (child.name == "MissionC3")
						child.SetActive(false);
					else if (niveau < 15 && child.name == "MissionC2")
						child.SetActive(false);
				}
			}
		}
	}
}
