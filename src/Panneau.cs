using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Security;

/// <summary>
/// Script des pancartes
/// </summary>
[Serializable]
public class Panneau : MonoBehaviour {
  /// <summary>
  /// Numéro du panneau
  /// </summary>
  public int Numero;
  /// <summary>
  /// Mode online?
  /// </summary>
  public bool isNetwork;
  /// <summary>
  /// Transform de l'indicateur
  /// </summary>
  public Transform indicateur;
  /// <summary>
  /// Texte du panneau 1
  /// </summary>
  private string panneau1;
  /// <summary>
  /// Texte du panneau 2
  /// </summary>
  private string panneau2;
  /// <summary>
  /// Texte du panneau 3
  /// </summary>
  private string panneau3;
  /// <summary>
  /// Texte alternatif des panneaux 3 et 5 dans la Dimension Yume
  /// </summary>
  private string panneauAstuce;
  /// <summary>
  /// Texte du panneau 4
  /// </summary>
  private string panneau4;
  /// <summary>
  /// Texte du panneau 5
  /// </summary>
  private string panneau5;
  /// <summary>
  /// Texte du panneau 6
  /// </summary>
  private string panneau6;
  /// <summary>
  /// Texte actuel du panneau
  /// </summary>
  private string panneau;
  /// <summary>
  /// Boule déjà donnée au joueur?
  /// </summary>
  private bool boule = false;
  /// <summary>
  /// Transform de tout les panneaux
  /// </summary>
  private Component[] pancartes;
  /// <summary>
  /// Pancarte actuellement active?
  /// </summary>
  [NonSerialized]
  public bool isActuel = false;

  /// <summary>
  /// Au démarrage
  /// </summary>
  public virtual void Start() {
    // Collects every sibling sign so entering one can update the indicators on all of them.
    pancartes = transform.parent.GetComponentsInChildren(typeof(Panneau));
    indicateur = transform.Find("indicateur");

    panneau1 = Memory._TEXTES[306].Replace("##TOUCHEAVANCER##", Memory.Inputs["avancer"].description).Replace("##TOUCHERECULER##", Memory.Inputs["reculer"].description).Replace("##TOUCHEGAUCHE##", Memory.Inputs["gauche"].description).Replace("##TOUCHEDROITE##", Memory.Inputs["droite"].description);
    panneau2 = Memory._TEXTES[307].Replace("##TOUCHESAUTER##", Memory.Inputs["sauter"].description);
    panneau3 = Memory._TEXTES[308].Replace("##TOUCHESHURIKEN##", Memory.Inputs["shuriken"].description);
    panneau4 = Memory._TEXTES[309].Replace("##TOUCHEMENU##", Memory.Inputs["menu"].description);
    panneau5 = Memory._TEXTES[310];
    panneau6 = Memory._TEXTES[311];
    panneauAstuce = Memory._TEXTES[382].Replace("##TOUCHEEPEE##", Memory.Inputs["epee"].description);

    switch(Numero) {
      case 1: panneau = panneau1; break;
      case 2: panneau = panneau2; break;
      // Signs 3 and 5 watch for the dead camera so they can switch to the hint text.
      case 3: panneau = panneau3; StartCoroutine(switchMessageDy()); break;
      case 4: panneau = panneau4; break;
      case 5: panneau = panneau5; StartCoroutine(switchMessageDy()); break;
      case 6: panneau = panneau6; break;
      default: panneau = panneau1; break;
    }
  }

  /// <summary>
  /// Changer le message de la pancarte de la Dimension Yume
  /// </summary>
  public virtual IEnumerator switchMessageDy() {
    var waiting = true;

    while(waiting) {
      // Switches once, only for the current sign while the camera named "CameraDead(Clone)" is
      // active, then the coroutine ends.
      if(isActuel == true && Camera.main != null && Camera.main.name == "CameraDead(Clone)") {
        panneau = panneauAstuce;
        waiting = false;
      }

      yield return null;
    }
  }

  /// <summary>
  /// Affichage du message de la pancarte
  /// </summary>
  public virtual void OnTriggerEnter() {
    if(Memory.PlayerOrigine == null)
      return;

    if(isNetwork)
      return;

    foreach(Panneau p in pancartes) {
      // Lights the indicator of the next numbered sign and clears the current flag on all of them,
      // including this one, before this sign is marked below.
      if(p.Numero == (Numero +1)) {
        p.indicateur.gameObject.SetActive(true);
      }

      p.isActuel = false;
    }

    indicateur.gameObject.SetActive(false);
    isActuel = true;

    switch(Numero) {
      case 3:
        // Sets the respawn 5 units in front of the sign.
        Memory.Respawns[0] = transform.position +transform.forward *5;
      break;
      case 5:
        Memory.Respawns[0] = transform.position +transform.forward *5;

        // Gives the item only once per sign instance.
        if(boule != true) {
          boule = true;
          FPSParams FPSParams = Memory.PlayerOrigine.GetComponent("FPSParams") as FPSParams;

          int uneBoule = 5;
          // Raises the count to 5 only if it is lower, so a larger stock is kept.
          if(Cure.deObfuscate(FPSParams.boule) < uneBoule)
            FPSParams.boule = Cure.obfuscate(uneBoule);

          FPSParams.bouleFinal = Calculate.GetBoule(uneBoule);

          // The interface is refreshed only if it exists.
          if(Memory.Interface2 != null) {
            Memory.Interface2.InitInfos();

            StartCoroutine(Memory.Interface2.UpdateVie(FPSParams.vieFinal));
            StartCoroutine(Memory.Interface2.UpdateChakra(FPSParams.chakraFinal));
            StartCoroutine(Memory.Interface2.UpdateArme("Boule"));
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] {
              "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi"
            }, new float[] {
              Cure.deObfuscate(FPSParams.munition1),
              Cure.deObfuscate(FPSParams.munition2),
              Cure.deObfuscate(FPSParams.munition3),
              Cure.deObfuscate(FPSParams.munition4),
              Cure.deObfuscate(FPSParams.munition5),
              Cure.deObfuscate(FPSParams.munition6)
            }));
            StartCoroutine(Memory.Interface2.UpdateExperience());
          }

          StartCoroutine(FPSParams.SetArme("Boule"));
        }
      break;
    }

    Memory.ShowPermanentInfos(panneau);
  }

  /// <summary>
  /// Désaffichage du message de la pancarte
  /// </summary>
  public virtual void OnTriggerExit() {
    if(isNetwork)
      return;

    Memory.HidePermanentInfos();
    // Leaving sign 6 ends the tutorial: the main menu is reopened and the game interface and
    // player are destroyed.
    if(Numero == 6) {
      Memory.CurrentPage = Page.MainMenu;
      Memory.Menu.SetActive(true);
      AudioListener.pause = false;

      Destroy(GameObject.Find("/Game/GUIElement"));
      Destroy(GameObject.FindWithTag("Player"));
    }
  }
}
