// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public static class Memory {
  // ---- prefabs (Resources.Load in Interface0.Start)
  public static GameObject Arme0, Arme1, Arme2, Arme3, Arme4, Arme5, Arme6, Arme7, Arme8, Arme9, Arme10, Arme11, Arme12, Arme13, Arme14, Arme15, Arme16, Arme17, Arme18, Arme19, Arme20, Arme21, Arme22;
  public static GameObject Player, PlayerN, Ennemy, EnnemySpecial, LevelUp, CameraDead, Minimap, MinimapOther, Teleportation, Cible, Parchemin, Drapeau01, Drapeau02;
  public static Transform DeadH, DeadF;
  public static Light Lighting;
  // ---- pools
  public static GameObjectPool Arme1Pool, Arme2Pool, Arme3Pool, Arme4Pool, Arme5Pool, Arme6Pool, Arme7Pool, Arme8Pool, Arme9Pool;
  public static GameObjectPool Jump, Blood, BloodReal, ProjectionBlood, ProtectionFeu, TransformationAqueuse, ProtectionBL, GroundImpact, DirtDust, EauImpact, Etincelle, Explosion, ExplosionTonneau, ExplosionPhoenix, EauMarche, ArbreMarche;
  public static LayerMask LayerDontGoThroughtThings, LayerWalkable, PlayerMask;
  public static Shader shaderDiffuse, shaderDiffuseDouble, shaderDiffuseInk, shaderSilouhette, shaderTransparent, shaderTransparentDouble;
  // ---- obfuscated game constants (Cure.obfuscate strings)
  public static string StartKunai, StartKunaiExplo, StartShuriken, StartFuuma, StartFumigene, StartMakibishi, MaxMakibishiByMap, CurrentMakibishi, StartMaxTirSecondaire, parcheminStayDuration;
  // ---- player profile (server login reply)
  public static string login, classe, langue, sexe, clan, accomplissement, id, maxid, xp, xpToSave, grade;
  public static string vie, chakra, vitesse, force, transformationAqueuse, boule, doubleSaut, bouclier, marcherMur, deflagration, resistanceExplosion, phoenix, kamiKagutsuchi, vague, kamiSusanoo, changerObjet, pieux, kamiSarutahiko, multishoot, teleportation, kamiRaijin, invisibleman, tornade, kamiFujin, kusanagi, acierRenforce, chakraVie, assassinnat, course;
  public static int age, masque, costume, couleurCostume, detailCostume, couleurMasque, detailMasque, pegi12;
  public static string[] roles, friends;
  public static Texture2D avatar;
  public static bool isVisiteur;
  public static int levelUpCapacite, levelUpAptitude, levelUpCapaciteD, levelUpAptitudeD;
  // ---- server tables
  public static List<string[]> langues, classeLevel;
  public static string[] gradeLevel, classesElt, classesIndice;
  public static List<Jutsu> experienceLevel, forceLevel, vieLevel, vitesseLevel, chakraLevel, marcherMurLevel, doubleSautLevel, bouleLevel, bouclierLevel, deflagrationLevel, kusanagiLevel, acierRenforceLevel, chakraVieLevel, changerObjetLevel, multishootLevel, invisiblemanLevel, resistanceExplosionLevel, transformationAqueuseLevel, phoenixLevel, vagueLevel, pieuxLevel, teleportationLevel, tornadeLevel, kamiRaijinLevel, kamiSarutahikoLevel, kamiFujinLevel, kamiSusanooLevel, kamiKagutsuchiLevel;
  public static int[] map, mapE; public static string[] mapS; public static bool[] mapCTF;
  public static ArrayList skinsH, skinsF, masquesH, masquesF;
  public static string[] _TEXTES, accomplissementName, accomplissementDescription, assassinatDescription, courseDescription, PrenomJaponaisH, PrenomJaponaisF;
  // ---- settings
  public static float Quality, Sensitivity, FieldOfView, VolumeMusique, VolumeSonore;
  public static int AxeH, AxeV, MouseAcceleration;
  public static bool DepthOfField, ForceQualityUpdate, debug, showLog, HasCrashed;
  public static Dictionary<string, InputKey> Inputs; public static string[] InputsName;
  public static string GameVersion, ServerVersion; public static bool GameVersionUpdated;
  public static float SendRate, Latence, gravity, slopeAngle, decalageWater, timeoutUlti, lastSaveXP, TimeUpdateLobby, ActuelPing, AveragePing, LevelLoading, WaterLevel;
  public static Color UnderWaterColor; public static Color[] ChatColor;
  // ---- game / room state
  public static Page CurrentPage; public static bool LoadingLevel, isSolo, isSpectateur, hardcoreCaisse, hardcorePtVie;
  public static int partie, carte, nbJoueur, MaxJoueur, NumJoueur, NumChat, NumKill, NumCaisse, parcheminOwner, parcheminPancarteNum, parcheminTimerDuration;
  public static short groupe, NumCapture01, NumCapture02, TotalCapture;
  public static double chronoTimer, parcheminTimer, parcheminStayTimer; public static float chronoTimerDuration;
  public static string gameName, password;
  public static JoueurCompteur[] ScoreBoard; public static Chat[] ListChat; public static Kill[] ListKill; public static Caisse[] ListCaisse;
  public static List<int> reports, forbidden; public static Hashtable showPwd;
  public static GameObject Map, MapSolo, Menu, PlayerOrigine, ParcheminOrigine, MissionObject, parcheminPancarte; public static GameObject[] parcheminPancartes;
  public static Camera MainCamera; public static Terrain Terrain; public static TerrainData TerrainData; public static Vector3 TerrainPos; public static Vector3[] Respawns;
  public static LightmapData[] lmDataSetDual, lmDataSetSingle;
  public static CTFBase Base01, Base02; public static Mission Mission; public static string MissionIndication;
  public static Interface1 Interface1; public static Interface2 Interface2; public static NetworkInit NetworkInit;
  public static class Request { public static UnityWebRequest SpawnSpecial() => null; }
  // ---- helpers
  public static void DoCoroutine(IEnumerator e) {} public static void HaltCoroutine(string name) {}
  public static IEnumerator getTexte() => null; public static IEnumerator LoadAvatar(string url) => null; public static IEnumerator LoadLevel() => null;
  public static IEnumerator updateDiscord() => null; public static void updateActivityDiscord(string s) {}
  public static IEnumerator updateLobby(string players) => null; public static IEnumerator deleteFromLobby() => null;
  public static IEnumerator saveAccomplissement(int n) => null; public static void saveExp(string obfXp) {} public static IEnumerator saveMission(MissionName t) => null;
  public static IEnumerator ScreenshotEncode() => null; public static IEnumerator checkPlayer(FPSParams f, Player p) => null;
  public static IEnumerator updateCostume(GameObject g, int a, int b, int c) => null; public static IEnumerator updateMasque(GameObject g, int a, int b, int c) => null;
  public static SkinTexture GetSkinTexture(string path) => null;
  public static void ShowInfos(string s) {} public static void ShowPermanentInfos(string s) {} public static void HidePermanentInfos() {}
  public static bool IsGamePaused() => false; public static float GetFieldOfView() => 0; public static Vector3 GetRespawn() => default; public static int GetPancarte() => 0;
  public static string GetArme(short a) => null; public static short GetArme(string a) => 0;
  public static string getLogin(string clan, string login) => null;
  public static float ClampAngle(float a, float min, float max) => 0;
  public static Vector3 ConstantSlerp(Vector3 a, Vector3 b, float t) => default; public static Quaternion ConstantSlerp(Quaternion a, Quaternion b, float t) => default;
}
