// SKELETON (to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;

public enum Page { None, Connect, Classe, ValideClasse, Intro, MainMenu, Options, Credits, Update, Bonus, Network, GameStart, GameMenu, GameOptions, GameSocial, GameMission, ScoreBoard, QuitGame }
