/*
 * Turns the owning client's keyboard and mouse input into calls on the FPSParams component on the
 * same object. It drives movement start and stop, firing, weapon selection by key or scroll wheel,
 * special toggles and smoothed view angles. Start copies the saved character data from Memory into
 * FPSParams and launches its OnInstantiate coroutine. Update and FixedUpdate then do nothing until
 * FPSParams.isInstantiate is set. Objects whose PhotonView belongs to another client lose this
 * component in Start. FixedUpdate passes the accumulated rotationX and rotationY with the position
 * to FPSParams.AddTick, and DoRotation lets other code add to those angles.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using System;
using Photon;
using UnityEngine.AI;

[System.Serializable]
public class FPSWalker : MonoBehaviour
{
    /// <summary>
    /// Receives nearly every input call in this class. It is looked up by type name in Awake, and
    /// Start writes into it without a null check, so the component must be present on the same
    /// object.
    /// </summary>
    private FPSParams FPSParams;

    CapsuleCollider thisCollider;
    Transform thisTransform;
    /// <summary>
    /// Set in Start and used only for the ownership check; a missing PhotonView counts as owned.
    /// </summary>
    PhotonView thisNetworkView;

    /// <summary>
    /// Accumulated view angles in degrees: rotationX from horizontal mouse motion, rotationY from
    /// vertical. Both are wrapped to ±360 and clamped in Update, then sent to AddTick each physics
    /// step.
    /// </summary>
    float rotationX = 0;
    float rotationY = 0;

    /// <summary>
    /// Clamped to 1..20 every frame before use, so any inspector value ends up in that range. At
    /// most this many buffered samples take part in the average.
    /// </summary>
    public int MouseSmoothSteps = 10;
    /// <summary>
    /// Ratio between the weights of consecutive samples, clamped to 0..1 each frame; 0 uses only
    /// the newest sample.
    /// </summary>
    public float MouseSmoothWeight = 0.5f;
    /// <summary>
    /// Smoothed mouse speed at or below this value adds no acceleration.
    /// </summary>
    public float MouseAccelerationThreshold = 0.4f;

    /// <summary>
    /// This frame's raw mouse delta after axis inversion and scaling by Time.timeScale.
    /// </summary>
    protected Vector2 m_MouseMove = Vector2.zero;
    /// <summary>
    /// Oldest sample first. It is trimmed before each add, so it holds at most MouseSmoothSteps + 1
    /// entries.
    /// </summary>
    protected List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();

    /// <summary>
    /// Applied negated in Update, so (90, -90) clamps rotationY to the range -90..90.
    /// </summary>
    public Vector2 RotationPitchLimit = new Vector2(90, -90);
    /// <summary>
    /// With the default (-360, 360), this matches the ±360 wrap and limits nothing further.
    /// </summary>
    public Vector2 RotationYawLimit = new Vector2(-360, 360);

    #region awake & start
    /// <summary>
    /// True while the scoreboard key is held; it makes canMove false, which releases held actions.
    /// </summary>
    [NonSerialized]
    public bool showScoreBoard;

    /// <summary>
    /// Caches the transform, capsule collider and FPSParams before any Start runs; Update uses the
    /// collider height for the flag drop.
    /// </summary>
    public virtual void Awake()
    {
        thisTransform = this.transform;
        thisCollider = GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;

        FPSParams = GetComponent("FPSParams") as FPSParams;
    }

    /// <summary>
    /// Recomputed at the top of every input frame; false sends control to the branch that releases
    /// held actions.
    /// </summary>
    bool canMove;
    /// <summary>
    /// Time.time before which a new weapon choice is ignored (0.2 s cooldown).
    /// </summary>
    float nextSwitchTime;
    /// <summary>
    /// Scroll-wheel order of weapons. It has 22 entries in the same order as the condition array
    /// built in Update, so index i of both refers to the same weapon.
    /// </summary>
    String[] ordre;
    /// <summary>
    /// Rebuilt on each scroll step. Entry i is true when ordre[i] can be selected, and entry 0
    /// (Epee) is always true.
    /// </summary>
    bool[] condition;
    /// <summary>
    /// Reset to true every frame, then cleared while the round-end conditions hold.
    /// </summary>
    bool changeScoreboard = true;
    RaycastHit hit;
    /// <summary>
    /// Page and cursor lock state saved when the scoreboard opens, restored when the key is
    /// released.
    /// </summary>
    Page oldCurrentPage;
    CursorLockMode oldLockCursor;

    /// <summary>
    /// Owned or PhotonView-less instances copy their stats and identity into FPSParams, then start
    /// its instantiation coroutine.
    /// </summary>
    public virtual void Start()
    {
        thisNetworkView = GetComponent("PhotonView") as PhotonView;

        // Only this component is removed, so a remote player's object keeps its other components
        // but reads no local input.
        if (thisNetworkView && !thisNetworkView.IsMine)
        {
            DestroyImmediate(this);
            return;
        }
        // Changing this order requires changing the condition array in Update in step, or
        // scrolling will test the wrong weapon.
        ordre = new String[] { "Epee", "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi", "Boule", "Bouclier", "AcierRenforce", "Deflagration", "ChakraVie", "Phoenix", "Vague", "Pieux", "Tornade", "Kusanagi", "Raijin", "Sarutahiko", "Fujin", "Susanoo", "Kagutsuchi" };

        FPSParams.assassinnat = Memory.assassinnat;
        FPSParams.course = Memory.course;
        FPSParams.sexe = Memory.sexe;
        FPSParams.force = Memory.force;
        // An assassinnat value of 25 or more adds 5 to force, for example 12 becomes 17.
        if (Cure.deObfuscate(FPSParams.assassinnat) >= 25)
        {
            FPSParams.force = Cure.obfuscate(Cure.deObfuscate(FPSParams.force) + 5);
        }
        FPSParams.vitesse = Memory.vitesse;
        // A course value of 40 or more adds 5 to vitesse, for example 10 becomes 15. The same
        // threshold also adds 5 to marcherMur below.
        if (Cure.deObfuscate(FPSParams.course) >= 40)
        {
            FPSParams.vitesse = Cure.obfuscate(Cure.deObfuscate(FPSParams.vitesse) + 5);
        }
        FPSParams.vie = Memory.vie;
        FPSParams.chakra = Memory.chakra;
        FPSParams.grade = Memory.grade;
        FPSParams.marcherMur = Memory.marcherMur;
        // This must run after marcherMur is copied from Memory on the line above, or the copy
        // would overwrite the bonus.
        if (Cure.deObfuscate(FPSParams.course) >= 40)
        {
            FPSParams.marcherMur = Cure.obfuscate(Cure.deObfuscate(FPSParams.marcherMur) + 5);
        }
        FPSParams.doubleSaut = Memory.doubleSaut;
        FPSParams.boule = Memory.boule;
        FPSParams.bouclier = Memory.bouclier;
        FPSParams.deflagration = Memory.deflagration;
        FPSParams.changerObjet = Memory.changerObjet;
        FPSParams.multishoot = Memory.multishoot;
        FPSParams.invisibleman = Memory.invisibleman;
        FPSParams.resistanceExplosion = Memory.resistanceExplosion;
        FPSParams.transformationAqueuse = Memory.transformationAqueuse;
        FPSParams.phoenix = Memory.phoenix;
        FPSParams.vague = Memory.vague;
        FPSParams.pieux = Memory.pieux;
        FPSParams.teleportation = Memory.teleportation;
        FPSParams.tornade = Memory.tornade;
        FPSParams.kusanagi = Memory.kusanagi;
        FPSParams.acierRenforce = Memory.acierRenforce;
        FPSParams.chakraVie = Memory.chakraVie;
        FPSParams.kamiRaijin = Memory.kamiRaijin;
        FPSParams.kamiSarutahiko = Memory.kamiSarutahiko;
        FPSParams.kamiFujin = Memory.kamiFujin;
        FPSParams.kamiSusanoo = Memory.kamiSusanoo;
        FPSParams.kamiKagutsuchi = Memory.kamiKagutsuchi;
        // Class is derived from Memory.classe rather than copied.
        FPSParams.classeFinal = Calculate.GetClasse(Memory.classe);
        FPSParams.niveau = Cure.obfuscate(Calculate.GetNiveau(Convert.ToDouble(Cure.decryptAES(Memory.xp)), (int)Cure.deObfuscate(FPSParams.grade)).niveau);
        FPSParams.login = Memory.login;
        FPSParams.clan = Memory.clan;
        FPSParams.id = Memory.id;
        FPSParams.masque = Memory.masque;
        FPSParams.costume = Memory.costume;
        FPSParams.couleurCostume = Memory.couleurCostume;
        FPSParams.detailCostume = Memory.detailCostume;
        FPSParams.couleurMasque = Memory.couleurMasque;
        FPSParams.detailMasque = Memory.detailMasque;
        FPSParams.groupe = Memory.groupe;
        // Runs last, after every field it may read has been filled. Update and FixedUpdate wait
        // for it to set isInstantiate.
        StartCoroutine(FPSParams.OnInstantiate());
    }
    #endregion

    #region update
    /// <summary>
    /// lastTimeSpeed is a game-time checkpoint and lastTime a wall-clock checkpoint, both set 2 s
    /// ahead. switchTime is 0 when the debug movement pattern is off, otherwise the game time of
    /// its next step. switchMod counts those steps.
    /// </summary>
    public float lastTimeSpeed, lastTime, switchTime;
    public int switchMod;
    /// <summary>
    /// Handles debug input, the clock check, screenshot, chat, scoreboard and flag keys every
    /// frame, then either reads movement, combat and look input or releases held actions when
    /// control is blocked.
    /// </summary>
    public virtual void Update()
    {
        #region test
        // With Memory.debug set, Escape toggles an automatic pattern that changes once per second.
        // While it is on, the keyboard movement block further down is skipped.
        if (Memory.debug)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (switchTime == 0)
                {
                    switchTime = 1;
                    Debug.Log("TESTING");
                }
                else
                {
                    switchTime = 0;
                    Debug.Log("STOP TESTING");
                }
            }
            // Odd steps stop forward and jump and start backward, and even steps do the reverse.
            // For example, step 1 moves back and step 2 moves forward while jumping.
            if (switchTime > 0 && switchTime < Time.time)
            {
                switchMod++;
                switchTime = Time.time + 1;
                if (switchMod % 2 == 0)
                {
                    FPSParams.frontGo();
                    FPSParams.backStop();
                    FPSParams.jumpGo();
                }
                else
                {
                    FPSParams.frontStop();
                    FPSParams.backGo();
                    FPSParams.jumpStop();
                }
            }
        }
        #endregion
        int weaponIndex = 0;
        int searchIndex = 0;
        // The debug block above still runs before FPSParams is ready; everything after this waits
        // for it.
        if (!FPSParams.isInstantiate)
            return;
        // Every 2 s of game time this compares elapsed wall-clock time with elapsed game time.
        // Since both checkpoints were set 2 s ahead, the expression reduces to wall seconds minus
        // game seconds. Divided by the 2 s window and scaled to percent, a gap over 10% (0.2 s) is
        // logged. For example, 2.3 s of wall clock against 2.0 s of game time gives 15% and logs.
        if (lastTimeSpeed < Time.time)
        {
            // Skipped on the first pass, when no checkpoint exists yet.
            if (lastTimeSpeed > 0)
            {
                if ((DateTime.Now.TimeOfDay.TotalSeconds - lastTime-(Time.time-lastTimeSpeed))/2*100 > 10)
                {
                    Debug.Log("speed hack");
                }
            }
            lastTime = (float)DateTime.Now.TimeOfDay.TotalSeconds + 2;
            lastTimeSpeed = Time.time + 2;
        }
        // Control is blocked by the chat, history, scoreboard or menu, by FPSParams.isControllable
        // being false, or by a zero deltaTime, as when timeScale is 0.
        canMove = !Memory.Interface2.showChatText && !Memory.Interface2.showHistorique && !showScoreBoard && !Memory.Interface2.showMenu && FPSParams.isControllable && !(Time.deltaTime == 0);
       
        // Fires on key release and not while chat text is open, so typing does not capture the
        // screen.
        if (Input.GetKeyUp(Memory.Inputs["printscreen"].keycode) && !Memory.Interface2.showChatText)
        {
            StopCoroutine("Memory.ScreenshotEncode");
            StartCoroutine(Memory.ScreenshotEncode());
        }
        // Chat keys are read only outside solo play, and the history does not open while chat text
        // is being typed.
        if (!Memory.isSolo)
        {
            if (Input.GetKeyDown(Memory.Inputs["chat"].keycode))
            {
                Memory.Interface2.ChatMessage();
            }
            if (Input.GetKeyDown(Memory.Inputs["chathistorique"].keycode))
            {
                if (!Memory.Interface2.showChatText)
                {
                    Memory.Interface2.ChatHistoriqueMessage();                    
                }
            }
        }
        changeScoreboard = true;
        // Once a CHRONO round's network-time duration has elapsed, the scoreboard key is ignored;
        // a chronoTimer of -1 means no timer is running.
        if (Memory.partie == (int)GameMode.CHRONO)
        {
            if (PhotonNetwork.Time - Memory.chronoTimer >= Memory.chronoTimerDuration && Memory.chronoTimer != -1)
            {
                changeScoreboard = false;
            }
        }
        else
        {
            if (Memory.partie == (int)GameMode.RELIQUE)
            {
                // The same rule applies in RELIQUE mode, with parcheminStayTimer and the decoded
                // parcheminStayDuration.
                if (PhotonNetwork.Time - Memory.parcheminStayTimer >= Cure.deObfuscate(Memory.parcheminStayDuration) && Memory.parcheminStayTimer != -1)
                {
                    changeScoreboard = false;
                }
            }
        }
        if (changeScoreboard)
        {
            // Hold to show. The previous page and cursor lock are saved only on the first held
            // frame, so later frames do not overwrite them with ScoreBoard.
            if (Input.GetKey(Memory.Inputs["score"].keycode))
            {
                if (Memory.CurrentPage != Page.ScoreBoard)
                {
                    oldCurrentPage = Memory.CurrentPage;
                    oldLockCursor = Cursor.lockState;
                }
                Memory.CurrentPage = Page.ScoreBoard;

                showScoreBoard = true;
            }
            else if (Memory.CurrentPage == Page.ScoreBoard)
            {
                // On release, the saved cursor lock and page are put back; this runs only if the
                // page is still ScoreBoard.
                Cursor.lockState = oldLockCursor;
                Memory.CurrentPage = oldCurrentPage;
                showScoreBoard = false;
            }
        }
        if (Memory.partie == (int)GameMode.CTF && Input.GetKeyDown(Memory.Inputs["flag"].keycode))
        {
			// The drop point starts at half the collider height above posJambe and 15 units ahead.
			// A linecast on the walkable layer pulls it back to one unit in front of any hit. For
			// example, a wall 6 units ahead leaves the flag 5 units ahead.
			Vector3 posDrop = FPSParams.posJambe.position + (thisTransform.up * (thisCollider.height / 2)) + (thisTransform.forward * 15);

			if(Physics.Linecast(FPSParams.posJambe.position + (thisTransform.up * (thisCollider.height / 2)), posDrop, out hit, Memory.LayerWalkable)) {
				posDrop = hit.point - thisTransform.forward;
			}

			// Only a flag carried by this player is dropped, matched by decoded id and with base
			// 01 checked first. The drop runs locally as a coroutine and reaches the other clients
			// through a scene RPC.
			if (Memory.Base01.drapeauJoueur != null && Cure.deObfuscate(FPSParams.id) == Cure.deObfuscate(Memory.Base01.drapeauJoueur.id))
            {
				StartCoroutine(Memory.Base01.drapeauDrop(posDrop));

				NetworkGlobal.ScenePhotonView.RPC("DrapeauDrop01", RpcTarget.Others, posDrop);
            }
            else
            {
                if (Memory.Base02.drapeauJoueur != null && Cure.deObfuscate(FPSParams.id) == Cure.deObfuscate(Memory.Base02.drapeauJoueur.id))
                {
					StartCoroutine(Memory.Base02.drapeauDrop(posDrop));

					NetworkGlobal.ScenePhotonView.RPC("DrapeauDrop02", RpcTarget.Others, posDrop);
                }
            }
        }
        if (canMove)
        {
            #region camera
            // Memory.AxeH and Memory.AxeV equal to 1 invert their axis. Scaling by timeScale slows
            // looking in slow motion.
            m_MouseMove.x = (Memory.AxeH == 1 ? -1 : 1) * Input.GetAxisRaw("Mouse X") * Time.timeScale;
            m_MouseMove.y = (Memory.AxeV == 1 ? -1 : 1) * Input.GetAxisRaw("Mouse Y") * Time.timeScale;

            MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
            MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

            // Trimming happens before the add, so after it the buffer holds at most
            // MouseSmoothSteps + 1 samples. Index 0 is skipped by the loop below.
            while (m_MouseSmoothBuffer.Count > MouseSmoothSteps)
            {
                m_MouseSmoothBuffer.RemoveAt(0);
            }

            m_MouseSmoothBuffer.Add(m_MouseMove);

            float weight = 1;
            Vector2 average = Vector2.zero;
            float weightSum = 0;
            // 1 at 60 fps and 2 at 30 fps. It also divides the acceleration speed, so the
            // threshold stays per 60 fps frame.
            float frameFactor = Time.deltaTime * 60;

            // Newest sample first. Each older one weighs MouseSmoothWeight / frameFactor times the
            // previous; at 60 fps (frameFactor = 1) with weight 0.5 that gives 1, 0.5, 0.25...
            // Index 0 is never counted.
            for (int i = m_MouseSmoothBuffer.Count - 1; i > 0; --i)
            {
                average += m_MouseSmoothBuffer[i] * weight;
                weightSum += 1 * weight;

                weight *= MouseSmoothWeight / frameFactor;
            }

            // On the first frame only index 0 is buffered, so nothing is summed. The floor then
            // gives a zero move instead of dividing by zero. Otherwise the sum is already at least
            // 1.
            weightSum = Mathf.Max(1, weightSum);
            Vector2 SmoothMove = average / weightSum;
            float acceleration = 0;
            // With acceleration on, the smoothed speed is added to the sensitivity once it passes
            // the threshold. For example, (0.3, 0.4) at 60 fps has speed 0.5 > 0.4, so the
            // multiplier becomes Sensitivity + 0.5.
            if (Memory.MouseAcceleration == 1)
            {
                float xAbs = Math.Abs(SmoothMove.x);
                float yAbs = Math.Abs(SmoothMove.y);

                acceleration = (float)(Math.Sqrt(Math.Pow(xAbs, 2) + Math.Pow(yAbs, 2)) / frameFactor);
                acceleration = acceleration <= MouseAccelerationThreshold ? 0 : acceleration;
            }

            
            rotationX += SmoothMove.x * (Memory.Sensitivity + acceleration);
            rotationY += SmoothMove.y * (Memory.Sensitivity + acceleration);

            // Angles are wrapped to ±360 first and then clamped to the configured limits. Pitch
            // ends up within -90..90 with the defaults.
            rotationX = Memory.ClampAngle(rotationX, -360, 360);
            rotationX = Mathf.Clamp(rotationX, RotationYawLimit.x, RotationYawLimit.y);

            rotationY = Memory.ClampAngle(rotationY, -360, 360);
            rotationY = Mathf.Clamp(rotationY, -RotationPitchLimit.x, -RotationPitchLimit.y);
            #endregion
            #region armes
            // An empty string means no change this frame. Keys are tested in a fixed priority, so
            // only the first one pressed counts, and pressing the key of the active weapon selects
            // nothing.
            string newArme = "";
            if (Input.GetKeyDown(Memory.Inputs["epee"].keycode))
            {
                if (FPSParams.ArmeActuelle != "Epee")
                {
                    newArme = "Epee";
                }
            }
            else
            {
                // Throwables need the matching hasMunition check to pass. The items below need a
                // decoded count above 0.
                if (Input.GetKeyDown(Memory.Inputs["kunai"].keycode) && FPSParams.hasMunition1())
                {
                    if (FPSParams.ArmeActuelle != "Kunai")
                    {
                        newArme = "Kunai";
                    }
                }
                else
                {
                    if (Input.GetKeyDown(Memory.Inputs["kunaiexplosif"].keycode) && FPSParams.hasMunition2())
                    {
                        if (FPSParams.ArmeActuelle != "KunaiExplosif")
                        {
                            newArme = "KunaiExplosif";
                        }
                    }
                    else
                    {
                        if (Input.GetKeyDown(Memory.Inputs["shuriken"].keycode) && FPSParams.hasMunition3())
                        {
                            if (FPSParams.ArmeActuelle != "Shuriken")
                            {
                                newArme = "Shuriken";
                            }
                        }
                        else
                        {
                            if (Input.GetKeyDown(Memory.Inputs["shurikenombre"].keycode) && FPSParams.hasMunition4())
                            {
                                if (FPSParams.ArmeActuelle != "ShurikenOmbre")
                                {
                                    newArme = "ShurikenOmbre";
                                }
                            }
                            else
                            {
                                if (Input.GetKeyDown(Memory.Inputs["fumigene"].keycode) && FPSParams.hasMunition5())
                                {
                                    if (FPSParams.ArmeActuelle != "Fumigene")
                                    {
                                        newArme = "Fumigene";
                                    }
                                }
                                else
                                {
                                    if (Input.GetKeyDown(Memory.Inputs["makibishi"].keycode) && FPSParams.hasMunition6())
                                    {
                                        if (FPSParams.ArmeActuelle != "Makibishi")
                                        {
                                            newArme = "Makibishi";
                                        }
                                    }
                                    else
                                    {
                                        if (Input.GetKeyDown(Memory.Inputs["boule"].keycode) && Cure.deObfuscate(FPSParams.boule) > 0)
                                        {
                                            if (FPSParams.ArmeActuelle != "Boule")
                                            {
                                                newArme = "Boule";
                                            }
                                        }
                                        else
                                        {
                                            if (Input.GetKeyDown(Memory.Inputs["bouclier"].keycode) && Cure.deObfuscate(FPSParams.bouclier) > 0)
                                            {
                                                if (FPSParams.ArmeActuelle != "Bouclier")
                                                {
                                                    newArme = "Bouclier";
                                                }
                                            }
                                            else
                                            {
                                                if (Input.GetKeyDown(Memory.Inputs["deflagration"].keycode) && Cure.deObfuscate(FPSParams.deflagration) > 0)
                                                {
                                                    if (FPSParams.ArmeActuelle != "Deflagration")
                                                    {
                                                        newArme = "Deflagration";
                                                    }
                                                }
                                                else
                                                {
                                                    if (Input.GetKeyDown(Memory.Inputs["kusanagi"].keycode) && Cure.deObfuscate(FPSParams.kusanagi) > 0)
                                                    {
                                                        if (FPSParams.ArmeActuelle != "Kusanagi")
                                                        {
                                                            newArme = "Kusanagi";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Input.GetKeyDown(Memory.Inputs["acierRenforce"].keycode) && Cure.deObfuscate(FPSParams.acierRenforce) > 0)
                                                        {
                                                            if (FPSParams.ArmeActuelle != "AcierRenforce")
                                                            {
                                                                newArme = "AcierRenforce";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (Input.GetKeyDown(Memory.Inputs["chakraVie"].keycode) && Cure.deObfuscate(FPSParams.chakraVie) > 0)
                                                            {
                                                                if (FPSParams.ArmeActuelle != "ChakraVie")
                                                                {
                                                                    newArme = "ChakraVie";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // special2 picks the first owned entry among
                                                                // Phoenix, Vague, Pieux and Tornade that is not
                                                                // already active. Owning only Phoenix and Vague,
                                                                // repeated presses alternate between them. The same
                                                                // key also starts Teleportation further down.
                                                                if (Input.GetKeyDown(Memory.Inputs["special2"].keycode))
                                                                {
                                                                    if (FPSParams.ArmeActuelle != "Phoenix" && Cure.deObfuscate(FPSParams.phoenix) > 0)
                                                                    {
                                                                        newArme = "Phoenix";
                                                                    }
                                                                    else
                                                                    {
                                                                        if (FPSParams.ArmeActuelle != "Vague" && Cure.deObfuscate(FPSParams.vague) > 0)
                                                                        {
                                                                            newArme = "Vague";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (FPSParams.ArmeActuelle != "Pieux" && Cure.deObfuscate(FPSParams.pieux) > 0)
                                                                            {
                                                                                newArme = "Pieux";
                                                                            }
                                                                            else
                                                                            {
                                                                                if (FPSParams.ArmeActuelle != "Tornade" && Cure.deObfuscate(FPSParams.tornade) > 0)
                                                                                {
                                                                                    newArme = "Tornade";
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // special3 works the same way over the five kami
                                                                    // items, in the order Raijin, Sarutahiko, Fujin,
                                                                    // Susanoo, Kagutsuchi.
                                                                    if (Input.GetKeyDown(Memory.Inputs["special3"].keycode))
                                                                    {
                                                                        if (FPSParams.ArmeActuelle != "Raijin" && Cure.deObfuscate(FPSParams.kamiRaijin) > 0)
                                                                        {
                                                                            newArme = "Raijin";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (FPSParams.ArmeActuelle != "Sarutahiko" && Cure.deObfuscate(FPSParams.kamiSarutahiko) > 0)
                                                                            {
                                                                                newArme = "Sarutahiko";
                                                                            }
                                                                            else
                                                                            {
                                                                                if (FPSParams.ArmeActuelle != "Fujin" && Cure.deObfuscate(FPSParams.kamiFujin) > 0)
                                                                                {
                                                                                    newArme = "Fujin";
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (FPSParams.ArmeActuelle != "Susanoo" && Cure.deObfuscate(FPSParams.kamiSusanoo) > 0)
                                                                                    {
                                                                                        newArme = "Susanoo";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (FPSParams.ArmeActuelle != "Kagutsuchi" && Cure.deObfuscate(FPSParams.kamiKagutsuchi) > 0)
                                                                                        {
                                                                                            newArme = "Kagutsuchi";
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The scroll wheel switches weapons only when it moved, a weapon is equipped, and no
            // key already chose one this frame.
            if (!(Input.GetAxis("Mouse ScrollWheel") == 0 || FPSParams.ArmeActuelle == "" || !String.IsNullOrEmpty(newArme)))
            {
                condition = new bool[] { true,
                    FPSParams.hasMunition1(),
                    FPSParams.hasMunition2(),
                    FPSParams.hasMunition3(),
                    FPSParams.hasMunition4(),
                    FPSParams.hasMunition5(),
                    FPSParams.hasMunition6(),
                    Cure.deObfuscate(FPSParams.boule) > 0,
                    Cure.deObfuscate(FPSParams.bouclier) > 0,
                    Cure.deObfuscate(FPSParams.acierRenforce) > 0,
                    Cure.deObfuscate(FPSParams.deflagration) > 0,
                    Cure.deObfuscate(FPSParams.chakraVie) > 0,
                    Cure.deObfuscate(FPSParams.phoenix) > 0,
                    Cure.deObfuscate(FPSParams.vague) > 0,
                    Cure.deObfuscate(FPSParams.pieux) > 0,
                    Cure.deObfuscate(FPSParams.tornade) > 0,
                    Cure.deObfuscate(FPSParams.kusanagi) > 0,
                    Cure.deObfuscate(FPSParams.kamiRaijin) > 0,
                    Cure.deObfuscate(FPSParams.kamiSarutahiko) > 0,
                    Cure.deObfuscate(FPSParams.kamiFujin) > 0,
                    Cure.deObfuscate(FPSParams.kamiSusanoo) > 0,
                    Cure.deObfuscate(FPSParams.kamiKagutsuchi) > 0 
                };
                weaponIndex = 0;
                // Finds the current weapon in ordre. Scrolling up searches later entries for the
                // next usable one, and scrolling down searches earlier entries.
                while (String.IsNullOrEmpty(newArme) && weaponIndex < ordre.Length)
                {
                    if (FPSParams.ArmeActuelle == ordre[weaponIndex])
                    {
                        if (Input.GetAxis("Mouse ScrollWheel") > 0)
                        {
                            searchIndex = weaponIndex + 1;
                            while (String.IsNullOrEmpty(newArme) && searchIndex <= ordre.Length - 1)
                            {
                                if (condition[searchIndex])
                                {
                                    newArme = ordre[searchIndex];
                                }
                                searchIndex++;
                            }
                        }
                        else
                        {
                            searchIndex = weaponIndex - 1;
                            while (String.IsNullOrEmpty(newArme) && searchIndex >= 0)
                            {
                                if (condition[searchIndex])
                                {
                                    newArme = ordre[searchIndex];
                                }
                                searchIndex--;
                            }
                        }
                    }
                    weaponIndex++;
                }
                // Nothing was found in that direction, or the current weapon is not in ordre, so
                // the choice wraps around. Up goes to Epee and down goes to the last usable entry.
                // For example, scrolling up from Kagutsuchi returns to Epee.
                if (newArme == "")
                {
                    if (Input.GetAxis("Mouse ScrollWheel") > 0)
                    {
                        newArme = ordre[0];
                    }
                    else
                    {
                        weaponIndex = ordre.Length - 1;
                        while (newArme == "" && weaponIndex >= 0)
                        {
                            if (condition[weaponIndex])
                            {
                                newArme = ordre[weaponIndex];
                            }
                            weaponIndex--;
                        }
                    }
                }
            }
            // A choice made during the 0.2 s cooldown is dropped, not queued.
            if (newArme != "" && Time.time > nextSwitchTime)
            {
                nextSwitchTime = Time.time + 0.2f;
                StartCoroutine(FPSParams.SetArme(newArme));
            }
            #endregion
            #region teleportation
            if (Input.GetKeyDown(Memory.Inputs["special2"].keycode) && Cure.deObfuscate(FPSParams.teleportation) > 0)
            {
                StartCoroutine(FPSParams.Teleportation());
            }
            #endregion
            #region effets
            // The J1E effect and wall walking toggle on key release. J1E always gets 0 as its
            // second argument.
            if (Input.GetKeyUp(Memory.Inputs["special"].keycode) && FPSParams.J1EAvailable)
            {
                FPSParams.J1E(!FPSParams.J1EActif, 0);
            }
            if (Input.GetKeyUp(Memory.Inputs["wallwalk"].keycode) && Cure.deObfuscate(FPSParams.marcherMur) > 0)
            {
                FPSParams.MarcherMur(!FPSParams.marcherMurActif);
            }
            #endregion
            #region mouvements
            // Each direction gets its Go call while held and its Stop call otherwise, every frame.
            // This block is skipped while the debug pattern drives movement.
            if (switchTime == 0)
            {
                if (Input.GetKey(Memory.Inputs["avancer"].keycode))
                {
                    FPSParams.frontGo();
                }
                else
                {
                    FPSParams.frontStop();
                }
                if (Input.GetKey(Memory.Inputs["reculer"].keycode))
                {
                    FPSParams.backGo();
                }
                else
                {
                    FPSParams.backStop();
                }
                if (Input.GetKey(Memory.Inputs["droite"].keycode))
                {
                    FPSParams.rightGo();
                }
                else
                {
                    FPSParams.rightStop();
                }
                if (Input.GetKey(Memory.Inputs["gauche"].keycode))
                {
                    FPSParams.leftGo();
                }
                else
                {
                    FPSParams.leftStop();
                }
                if (Input.GetKey(Memory.Inputs["sauter"].keycode))
                {
                    FPSParams.jumpGo();
                }
                else
                {
                    FPSParams.jumpStop();
                }
            }
            #endregion
            #region tirer
            // Unlike movement, firing calls Go only when keyFire1 is 0 and Stop only when it is 1.
            // Releasing the key or losing CanFire stops the shot. CanFire(false) is primary fire
            // and CanFire(true) secondary.
            if (Input.GetKey(Memory.Inputs["tirer"].keycode) && FPSParams.CanFire(false))
            {
                if (FPSParams.keyFire1 == 0)
                {
                    FPSParams.fire1Go();
                }
            }
            else
            {
                if (FPSParams.keyFire1 == 1)
                {
                    FPSParams.fire1Stop();
                }
            }
            if (Input.GetKey(Memory.Inputs["tirersecondaire"].keycode) && FPSParams.CanFire(true))
            {
                if (FPSParams.keyFire2 == 0)
                {
                    FPSParams.fire2Go();
                }
            }
            else
            {
                if (FPSParams.keyFire2 == 1)
                {
                    FPSParams.fire2Stop();
                }
            }
            #endregion
        }
        else
        {
            #region arreter les mouvements
            // When control is blocked, any action still held is stopped, so the character does not
            // keep moving or firing behind a menu or chat.
            if (FPSParams.keyFront == 1)
            {
                FPSParams.frontStop();
            }
            if (FPSParams.keyBack == 1)
            {
                FPSParams.backStop();
            }
            if (FPSParams.keyRight == 1)
            {
                FPSParams.rightStop();
            }
            if (FPSParams.keyLeft == 1)
            {
                FPSParams.leftStop();
            }
            if (FPSParams.keyJump == 1)
            {
                FPSParams.jumpStop();
            }
            if (FPSParams.keyFire1 == 1)
            {
                FPSParams.fire1Stop();
            }
            if (FPSParams.keyFire2 == 1)
            {
                FPSParams.fire2Stop();
            }
            #endregion
        }
    }
    #endregion

    #region fixed update
    /// <summary>
    /// Sends the current angles, position and game time to FPSParams each physics step, only after
    /// instantiation.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!FPSParams.isInstantiate)
            return;

        FPSParams.AddTick(rotationX, rotationY, thisTransform.position.x, thisTransform.position.y, thisTransform.position.z, Time.time);
    }
    #endregion

    /// <summary>
    /// Adds offsets to the view angles and wraps them to ±360. The yaw and pitch limits are applied
    /// only on the next Update that has canMove.
    /// </summary>
    public virtual void DoRotation(float rx, float ry = 0)
    {
        rotationX = Memory.ClampAngle(rotationX + rx, -360, 360);
        rotationY = Memory.ClampAngle(rotationY + ry, -360, 360);
    }
}
