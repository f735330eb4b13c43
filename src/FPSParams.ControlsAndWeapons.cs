/*
 * Drives a player's input, visibility, skin textures, movement history and weapon and spell use.
 * Press and release methods such as frontGo and frontStop keep 0/1 key flags and feed isDashing
 * for double-tap dashes. For the owning player online, they also send each change through
 * NetworkInit. A fixed-size ticks array holds newest-first snapshots of angles and
 * terrain-relative positions, scaled by ten into shorts, which GetTick interpolates at a given
 * latency for remote players. Weapons follow doFire: mode 2 charges tirSecondaire by taking ammo,
 * mode 0 releases that charge as a volley from object pools, and mode 1 fires single shots. Spells
 * spend chakra, spawn a prefab and record their next allowed time in TimeArme.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

public partial class FPSParams  : MonoBehaviour
{
	/// <summary>
	/// Only the owning player with Interface2 present counts placed caltrops. The stored count is
	/// decoded, increased by count and re-encoded through Cure.
	/// </summary>
	public  virtual   void StoreMakibishi(int count)
	{
		if ((Memory.Interface2 && isMine))
		{
			Memory.CurrentMakibishi = Cure.obfuscate((Cure.deObfuscate(Memory.CurrentMakibishi) + count));
		}
	}
	
	/// <summary>
	/// Always false for players that are not isMine. Otherwise it compares the decoded count with
	/// the per-map maximum, so equal counts already block.
	/// </summary>
	public  virtual   bool ReachedMaxMakibishi()
	{
		return (isMine && (Cure.deObfuscate(Memory.CurrentMakibishi) >= Cure.deObfuscate(Memory.MaxMakibishiByMap)));
	}
	
	public  virtual   void SetActif()
	{
		// Resets velocity and altitude when physics comes back, so the body does not resume with
		// motion left over from before it was disabled.
		isControllable = true;
		if (thisRigidbody)
		{
			thisRigidbody.isKinematic = false;
			thisRigidbody.velocity = Vector3.zero;
			altitude = 0f;
		}
	}
	
	public  virtual   void SetInactif()
	{
		isControllable = false;
		if (thisRigidbody)
		{
			thisRigidbody.isKinematic = true;
		}
	}
	
	public  virtual   void HidePlayer()
	{
		hideSword(true);
		hideKusanagi(true);
		// Turning the collider into a trigger is also the hidden flag that isHidden reads back.
		thisCollider.isTrigger = true;
		if (thisAudioListener)
		{
			thisAudioListener.enabled = false;
		}
		if (myNinja)
		{
			myNinja.transform.parent.gameObject.SetActive(false);
			myNinja.gameObject.SetActive(false);
		}
		if (Renderers != null)
		{
			foreach (Component element in Renderers)
			{
				if (element)
				{
					Renderer renderer = element as Renderer;
					// Weapon renderers are skipped here because hideSword and hideKusanagi own
					// their visibility.
					if (renderer.name != "epee" && renderer.name != "KusanagiEffect")
					{
						renderer.enabled = false;
					}
				}
			}
		}
		if (LoginMesh)
		{
			LoginMesh.GetComponent<Renderer>().enabled = false;
		}
		if (shadow)
		{
			shadow.gameObject.SetActive(false);
		}
		if (deadInvincibilite)
		{
			deadInvincibilite.SetActive(false);
		}
		if (posJambe)
		{
			posJambe.gameObject.SetActive(false);
		}
		SetInactif();
	}
	
	public  virtual   void ShowPlayer()
	{
		// Only the weapon in ArmeActuelle becomes visible again; the other stays hidden.
		hideSword(ArmeActuelle != "Epee");
		hideKusanagi(ArmeActuelle != "Kusanagi");
		thisCollider.isTrigger = false;
		if (thisAudioListener)
		{
			thisAudioListener.enabled = true;
		}
		if (myNinja)
		{
			myNinja.transform.parent.gameObject.SetActive(true);
			myNinja.gameObject.SetActive(true);
		}
		if (Renderers != null)
		{
			foreach (Component element in Renderers)
			{
				if (element)
				{
					Renderer renderer = element as Renderer;
					if (renderer.name != "epee" && renderer.name != "KusanagiEffect")
					{
						renderer.enabled = true;
					}
				}
			}
		}
		if (LoginMesh)
		{
			LoginMesh.GetComponent<Renderer>().enabled = true;
		}
		if (shadow)
		{
			shadow.gameObject.SetActive(true);
		}
		if (posJambe)
		{
			posJambe.gameObject.SetActive(true);
		}
		SetActif();
	}
	
	public  virtual   bool isHidden()
	{
		// The trigger flag set by HidePlayer and cleared by ShowPlayer doubles as the hidden
		// state.
		return thisCollider.isTrigger;
	}
	
	public  virtual   void hideSword(bool state)
	{
		if (epee)
		{
			epee.GetComponent<Renderer>().enabled = !state;
			// A hidden weapon can no longer defend, so hiding it also clears SwordDefense.
			if (state)
			{
				SwordDefense = false;
			}
		}
	}
	
	public  virtual   void hideKusanagi(bool state)
	{
		if (kusanagiGO)
		{
			foreach (Component element in kusanagiGO.GetComponentsInChildren(typeof(MeshRenderer)))
			{
				(element as Renderer).enabled = !state;
			}
			if (state)
			{
				SwordDefense = false;
			}
		}
	}
	
	public  virtual   bool dashingAvailable()
	{
		// Four-second cooldown measured from the last successful dash.
		return (Time.time - currentDashTime > 4f);
	}
	
	/// <summary>
	/// Detects a double tap of the same direction. Example: press forward at 1.0, release at 1.1,
	/// press again at 1.3; the second press sees the same key pressed and released 0.3 s earlier
	/// (under 0.5 s) and dashes.
	/// </summary>
	public  virtual   void isDashing(string key, bool keyPressed = true)
	{
		if (keyPressed)
		{
			if (((buttonPressed == key && buttonPressed == buttonReleased) && (Time.time - timeOfPression < 0.5f)))
			{
				dashing(key);
			}
			// Every press restarts the window, so a third quick tap is timed from the second.
			buttonPressed = key;
			timeOfPression = Time.time;
		}
		else
		{
			if (buttonPressed == key)
			{
				buttonReleased = key;
			}
			else
			{
				// Releasing a different key than the last one pressed breaks the sequence and
				// clears all state.
				buttonPressed = string.Empty;
				buttonReleased = string.Empty;
				timeOfPression = 0f;
			}
		}
	}
	
	public  virtual   void dashing(string key)
	{
		// The owner gets an on-screen message when the cooldown blocks the dash; remote copies
		// stay silent.
		if (!dashingAvailable())
		{
			if (isMine)
			{
				Memory.ShowInfos(Memory._TEXTES[474]);
			}
			return;
		}
		if (Dashing)
		{
			Dashing.Play();
		}
		// The cooldown restarts and the sound plays before the key is checked, so an unknown key
		// still uses up the dash without a push.
		currentDashTime = Time.time;
		// Impulse is 1.5 times the current final speed, applied along the facing transform's axes.
		float dashForce = vitesseFinal * 1.5f;
		if (key == "forward")
		{
			AddForceInternal(thisRotation.forward * dashForce);
		}
		else if (key == "backward")
		{
			AddForceInternal(-thisRotation.forward * dashForce);
		}
		else if (key == "right")
		{
			AddForceInternal(thisRotation.right * dashForce);
		}
		else if (key == "left")
		{
			AddForceInternal(-thisRotation.right * dashForce);
		}
	}
	
	public  virtual   void frontGo()
	{
		// The guard makes a repeated press call a no-op, so a held key neither retriggers
		// double-tap detection nor resends the state over the network.
		if (keyFront == 1)
		{
			return;
		}
		isDashing("forward");
		keyFront = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFront(keyFront == 1);
		}
	}
	
	public  virtual   void frontStop()
	{
		if (keyFront == 0)
		{
			return;
		}
		isDashing("forward", false);
		keyFront = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFront(keyFront == 1);
		}
	}
	
	public  virtual   void backGo()
	{
		if (keyBack == 1)
		{
			return;
		}
		isDashing("backward");
		keyBack = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallBack(keyBack == 1);
		}
	}
	
	public  virtual   void backStop()
	{
		if (keyBack == 0)
		{
			return;
		}
		isDashing("backward", false);
		keyBack = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallBack(keyBack == 1);
		}
	}
	
	public  virtual   void rightGo()
	{
		if (keyRight == 1)
		{
			return;
		}
		isDashing("right");
		keyRight = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallRight(keyRight == 1);
		}
	}
	
	public  virtual   void rightStop()
	{
		if (keyRight == 0)
		{
			return;
		}
		isDashing("right", false);
		keyRight = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallRight(keyRight == 1);
		}
	}
	
	public  virtual   void leftGo()
	{
		if (keyLeft == 1)
		{
			return;
		}
		isDashing("left");
		keyLeft = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallLeft(keyLeft == 1);
		}
	}
	
	public  virtual   void leftStop()
	{
		if (keyLeft == 0)
		{
			return;
		}
		isDashing("left", false);
		keyLeft = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallLeft(keyLeft == 1);
		}
	}
	
	/// <summary>
	/// Jump flags are only set here, with no network call or dash handling.
	/// </summary>
	public  virtual   void jumpGo()
	{
		keyJump = 1;
	}
	
	public  virtual   void jumpStop()
	{
		keyJump = 0;
	}
	
	public  virtual   void firstJump()
	{
		doFirstJump = true;
	}
	
	public  virtual   void secondJump()
	{
		doSecondJump = true;
	}
	
	public  virtual   void fire1Go()
	{
		// Same guard as the movement keys: the network call goes out only when the flag actually
		// changes.
		if (keyFire1 == 1)
		{
			return;
		}
		keyFire1 = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFire1(keyFire1 == 1);
		}
	}
	
	public  virtual   void fire1Stop()
	{
		if (keyFire1 == 0)
		{
			return;
		}
		keyFire1 = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFire1(keyFire1 == 1);
		}
	}
	
	public  virtual   void fire2Go()
	{
		if (keyFire2 == 1)
		{
			return;
		}
		keyFire2 = 1;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFire2(keyFire2 == 1);
		}
	}
	
	public  virtual   void fire2Stop()
	{
		if (keyFire2 == 0)
		{
			return;
		}
		keyFire2 = 0;
		if ((isMine && isNetwork))
		{
			NetworkInit.CallFire2(keyFire2 == 1);
		}
	}
	
	public  virtual   void PlayRage()
	{
		if (Rage)
		{
			Rage.Play();
		}
	}
	
	/// <summary>
	/// Using a scroll cancels an active ChakraVie and an active Resistance or MarcherEau effect. It
	/// stamps their end times and stops their timers in the interface before the scroll effect
	/// plays.
	/// </summary>
	public  virtual   void PlayParchemin()
	{
		if (chakraVieActif)
		{
			if (chakraVieGO)
			{
				Destroy(chakraVieGO);
			}
			chakraVieActif = false;
			timeChakraVie = Time.time;
			if ((Memory.Interface2 && isMine))
			{
				StartCoroutine(Memory.Interface2.StopTimeout("ChakraVie"));
			}
		}
		if ((J1EActif && J1EType == "Resistance"))
		{
			J1EActif = false;
			J1ETime = Time.time;
			J1E(J1EActif);
			if ((Memory.Interface2 && isMine))
			{
				StartCoroutine(Memory.Interface2.StopTimeout("Resistance"));
			}
		}
		if ((J1EActif && J1EType == "MarcherEau"))
		{
			J1EActif = false;
			J1ETime = Time.time;
			J1E(J1EActif);
			if ((Memory.Interface2 && isMine))
			{
				StartCoroutine(Memory.Interface2.StopTimeout("MarcherEau"));
			}
		}
		if (this.Parchemin)
		{
			this.Parchemin.Play();
		}
	}
	
	/// <summary>
	/// Activation needs strictly more chakra (decoded cas) than the cost. With cas 10 and cost 10
	/// it fails, calls NoMoreFire(10) and clears the flag. The network call is still made in every
	/// branch.
	/// </summary>
	public  virtual   void MarcherMur(bool marche)
	{
		marcherMurActif = marche;
		if (marcherMurActif)
		{
			int cost = marcherMurFinal.chakra;
			if (Cure.deObfuscate(cas) > cost)
			{
				Animate("sortKyuchuse", 0.8f);
				RemoveChakra(cost);
				// timeMarcherMur holds the end time, the current time plus the configured
				// duration.
				timeMarcherMur = Time.time + marcherMurFinal.last;
				m_SlideForce = Vector3.zero;
				if ((Memory.Interface2 && isMine))
				{
					StartCoroutine(Memory.Interface2.StartTimeout("MarcherMur"));
				}
			}
			else
			{
				NoMoreFire(10);
				marcherMurActif = false;
			}
		}
		else
		{
			Animate("sortKyuchuse", 0.8f);
			// Turning off starts a 3-second lockout instead of a plain reset.
			StartCoroutine(WaitNextMarcherMur());
		}
		if ((isNetwork && isMine))
		{
			NetworkInit.CallMM(); // wall running
		}
	}
	
	/// <summary>
	/// Sets the active state and end time directly, with no chakra cost, animation, interface timer
	/// or network call.
	/// </summary>
	public  virtual   void MarcherMur(float time)
	{
		marcherMurActif = true;
		timeMarcherMur = time;
	}
	
	/// <summary>
	/// Keeps the real marcherMur value aside, holds it at encoded zero for 3 seconds while the
	/// interface shows it unavailable, then restores it.
	/// </summary>
	public  virtual   IEnumerator WaitNextMarcherMur()
	{
		string tmp = marcherMur;
		marcherMur = Cure.obfuscate(0);
		marcherMurActif = false;
		timeMarcherMur = Time.time;
		if ((Memory.Interface2 && isMine))
		{
			StartCoroutine(Memory.Interface2.UpdateTimeout("MarcherMur", false));
		}
		yield return new WaitForSeconds(3f);
		if ((Memory.Interface2 && isMine))
		{
			StartCoroutine(Memory.Interface2.UpdateTimeout("MarcherMur", true));
		}
		marcherMur = tmp;
	}

	/// <summary>
	/// Coroutine that builds the head and body textures from the sex, index and colour/detail
	/// choices, falling back to headDefault and costumeDefault. AI-special characters keep their
	/// look.
	/// </summary>
	public  virtual   IEnumerator SetSkin()
	{
		if (AISpecial)
		{
			yield break;
		}
		List<object> _Labels = null;
		object[] _Couleur = null;
		object[] _Detail = null;
		string skinPath;
		Texture2D texHead = headDefault;
		// A catalogue entry is an object array whose element 1 is a path segment, element 2 the
		// colour list and element 3 the detail list. Each colour or detail entry also keeps its
		// path segment at index 1.
		if (((sexe == "H" && masque < Memory.masquesH.Count) && Memory.masquesH.Count > 0) || ((sexe == "F" && masque < Memory.masquesF.Count) && Memory.masquesF.Count > 0))
		{
			object[] _Masque = null;
			if (sexe == "H")
			{
				if (masque >= Memory.masquesH.Count)
				{
					masque = 0;
				}
				_Masque = Memory.masquesH[masque] as object[];
			}
			else
			{
				if (masque >= Memory.masquesF.Count)
				{
					masque = 0;
				}
				_Masque = Memory.masquesF[masque] as object[];
			}
			_Labels = _Masque[2] as List<object>;
			// Out-of-range colour or detail choices fall back to the first option and are written
			// back to the field.
			if (couleurMasque >= _Labels.Count)
			{
				couleurMasque = 0;
			}
			_Couleur = _Labels[couleurMasque] as object[];
			_Labels = _Masque[3] as List<object>;
			if (detailMasque >= _Labels.Count)
			{
				detailMasque = 0;
			}
			_Detail = _Labels[detailMasque] as object[];
			skinPath = string.Concat("head/", sexe, "/", _Masque[1].ToString(), "/", _Couleur[1].ToString(), "/", _Detail[1].ToString());
			SkinTexture _HeadSkin = Memory.GetSkinTexture(skinPath);
			// State 0 means still loading, so the coroutine yields a frame at a time. Only state 1
			// replaces the default; any other state keeps it.
			while (_HeadSkin.state == 0)
			{
				yield return null;
			}
			if (_HeadSkin.state == 1)
			{
				texHead = _HeadSkin.texture;
			}
		}
		Texture2D texCostume = costumeDefault;
		if (((sexe == "H" && costume < Memory.skinsH.Count) && Memory.skinsH.Count > 0) || ((sexe == "F" && costume < Memory.skinsF.Count) && Memory.skinsF.Count > 0))
		{
			object[] _Costume = null;
			if (sexe == "H")
			{
				if (costume >= Memory.skinsH.Count)
				{
					costume = 0;
				}
				_Costume = Memory.skinsH[costume] as object[];
			}
			else
			{
				if (costume >= Memory.skinsF.Count)
				{
					costume = 0;
				}
				_Costume = Memory.skinsF[costume] as object[];
			}
			_Labels = _Costume[2] as List<object>;
			if (couleurCostume >= _Labels.Count)
			{
				couleurCostume = 0;
			}
			_Couleur = _Labels[couleurCostume] as object[];
			_Labels = _Costume[3] as List<object>;
			if (detailCostume >= _Labels.Count)
			{
				detailCostume = 0;
			}
			_Detail = _Labels[detailCostume] as object[];
			skinPath = string.Concat("body/", sexe, "/", _Costume[1].ToString(), "/", _Couleur[1].ToString(), "/", _Detail[1].ToString());
			SkinTexture _BodySkin = Memory.GetSkinTexture(skinPath);
			while (_BodySkin.state == 0)
			{
				yield return null;
			}
			if (_BodySkin.state == 1)
			{
				texCostume = _BodySkin.texture;
			}
		}
		Material matHead = new Material(Memory.shaderDiffuse);
		Material matBody = new Material(Memory.shaderDiffuse);
		Color color = Color.white;
		// val2 acts as a transparency percentage: val2 30 gives alpha (100 - 30) / 100 = 0.7 on
		// both materials.
		if (invisibleManFinal.val2 > 0f)
		{
			color.a = (100f - invisibleManFinal.val2) / 100f;
			matHead.SetColor("_Color", color);
			matBody.SetColor("_Color", color);
		}
		matHead.mainTexture = texHead;
		matBody.mainTexture = texCostume;
		// ninjaDead keeps body at index 0 and head at index 1, the same slot order used for the
		// live renderer below.
		ninjaDead = new Material[2];
		ninjaDead[0] = matBody;
		ninjaDead[1] = matHead;
		if (myNinja.materials.Length == 2)
		{
			myNinja.materials[0] = new Material(myNinja.materials[0]);
			myNinja.materials[0].mainTexture = texCostume;
			myNinja.materials[1] = new Material(myNinja.materials[1]);
			myNinja.materials[1].mainTexture = texHead;
		}
		else if (invisibleManFinal.val2 > 0f)
		{
			myNinja.material = new Material(myNinja.material);
			myNinja.material.SetColor("_Color", color);
		}
	}
	
    /// <summary>
    /// Converts world angles and position into tenths stored as shorts relative to the terrain
    /// origin. If any coordinate is exactly zero, or there is no terrain, all three become zero,
    /// the value TickToPosition reads as no position.
    /// </summary>
    public  virtual   void AddTick(float aX, float aY, float posX, float posY, float posZ, double t)
    {
		if ((Memory.Terrain && (posX != 0f && posY != 0f && posZ != 0f)))
		{
			posX -= Memory.TerrainPos.x;
			posY -= Memory.TerrainPos.y;
			posZ -= Memory.TerrainPos.z;
		}
		else
		{
			posX = 0f;
			posY = 0f;
			posZ = 0f;
		}
		// Convert.ToInt16 rounds to nearest and throws outside -32768..32767, so each value must
		// stay within ±3276.7. Example: posX 105.27 with terrain x 100 becomes 5.27, then 52.7,
		// stored as 53.
		this.AddTick(
			System.Convert.ToInt16(aX * 10f), 
			System.Convert.ToInt16(aY * 10f), 
			System.Convert.ToInt16(posX * 10f), 
			System.Convert.ToInt16(posY * 10f), 
			System.Convert.ToInt16(posZ * 10f), 
			t
		);
    }

    public  virtual   void AddTick(short aX, short aY, short posX, short posY, short posZ, double t)
    {
        // The history is newest-first. Each new tick shifts the others one slot down, and once the
        // array is full the oldest is dropped. Example with length 3: [C,B,A] plus D gives
        // [D,C,B].
        ticksCount = Mathf.Min(ticksCount + 1, ticks.Length);
        for (int i = ticksCount - 1; i > 0; i--)
        {
            ticks[i] = ticks[i - 1];
        }
        ticks[0] = new Tick(aX, aY, posX, posY, posZ, t);
    }
	
    /// <summary>
    /// Newest stored tick, or null when the history is empty.
    /// </summary>
    public  virtual   Tick FirstTick()
    {
		if (ticksCount > 0)
		{
			return ticks[0];
		}
		return null;
    }
	
    /// <summary>
    /// Oldest tick still kept.
    /// </summary>
    public  virtual   Tick LastTick()
    {
		if (ticksCount > 0)
		{
			return ticks[ticksCount - 1];
		}
		return null;
    }

    public  virtual   Vector3 TickToPosition(Tick tick)
    {
		// A zero coordinate is treated as missing, matching the zeroing done in AddTick. Otherwise
		// it reverses that scaling: 53 with terrain x 100 gives 105.3.
		if (((tick == null || tick.posX == 0 || tick.posY == 0 || tick.posZ == 0) || !Memory.Terrain))
		{
			return Vector3.zero;
		}
		return new Vector3(
			Memory.TerrainPos.x + System.Convert.ToSingle(tick.posX) / 10f, 
			Memory.TerrainPos.y + System.Convert.ToSingle(tick.posY) / 10f, 
			Memory.TerrainPos.z + System.Convert.ToSingle(tick.posZ) / 10f
		);
    }
    
    public  virtual   float TickToRotation(int rotation)
    {
        return System.Convert.ToSingle(rotation) / 10f;
    }

    // Calcule un tick à une latence donnée (pour interpoler les positions et les animations)
    public  virtual   Tick GetTick(float latence)
    {
        if (ticksCount == 0)
        {
            return null;
        }
        // Only remote player copies interpolate; local and non-player objects always get the
        // newest tick.
        if ((isNetwork && !isMine) && isPlayer)
		{
			double deltaTime = PhotonNetwork.Time - latence;
			// If even the newest tick is older than the target time, the newest is returned as is,
			// with no extrapolation.
			if (ticks[0].t >= deltaTime)
			{
				for (int i = 0; i < ticksCount; i++)
				{
					// Walks from newest to oldest until the first tick at or before the target
					// time. tick1 is its newer neighbour and tick2 the tick itself; at index 0
					// both are the same tick.
					if (ticks[i] != null && (ticks[i].t <= deltaTime || i == ticksCount - 1))
					{
						Tick tick1 = ticks[Mathf.Max(i - 1, 0)];
						Tick tick2 = ticks[i];
						double deltaBetweenTicks = tick1.t - tick2.t;
						double lerp = 0d;
						// Example: tick1.t 10.2, tick2.t 10.0, target 10.05 gives lerp 0.25, so
						// posX going from 100 to 120 yields 105. A near-zero gap leaves lerp at 0
						// and returns tick2's values.
						if (deltaBetweenTicks > 0.0001f)
						{
							lerp = (deltaTime - tick2.t) / deltaBetweenTicks;
						}
						return new Tick(
							System.Convert.ToInt16(Mathf.LerpAngle(tick2.aX, tick1.aX, (float)lerp)),
							System.Convert.ToInt16(Mathf.LerpAngle(tick2.aY, tick1.aY, (float)lerp)), 
							System.Convert.ToInt16(Mathf.Lerp(tick2.posX, tick1.posX, (float)lerp)), 
							System.Convert.ToInt16(Mathf.Lerp(tick2.posY, tick1.posY, (float)lerp)), 
							System.Convert.ToInt16(Mathf.Lerp(tick2.posZ, tick1.posZ, (float)lerp)), 
							(float)deltaTime
						);
					}
				}
			}
		}
		return ticks[0];
        
    }

    /// <summary>
    /// Switching weapon while charging hands the charged count back as ammo before the switch. The
    /// new weapon is then locked for 0.3 s through TimeArme.
    /// </summary>
    public  virtual   IEnumerator SetArme(string arme)
    {
        if (doFire == 2)
        {
            ChangeMunitionActuel((int)Cure.deObfuscate(tirSecondaire));
            tirSecondaire = Cure.obfuscate(0);
        }
        ArmeActuelle = arme;
        StartCoroutine(AnimateArme(ArmeActuelle));
        TimeArme[ArmeActuelle] = Time.time + 0.3f;
		if ((isMine && (Memory.Interface2)))
		{
			StartCoroutine(Memory.Interface2.UpdateArme(ArmeActuelle));
		}
		if ((isNetwork && isMine))
		{
			NetworkInit.CallSetArme(arme);
		}
        yield break;
    }
	
    /// <summary>
    /// Leaving charge mode (2) with a throwable is the release point. Going to 0 throws the charged
    /// volley, with the interval chosen per weapon: Kunai 0.4, KunaiExplosif 0.6, Shuriken 0.3,
    /// otherwise 1. Going to 1 refunds the charge instead.
    /// </summary>
    public  virtual   void SetFire(short mode)
    {
		if (doFire == mode)
		{
			return;
		}
		bool _HasFire = doFire == 2 && (ArmeActuelle == "Kunai" || ArmeActuelle == "KunaiExplosif" || ArmeActuelle == "Shuriken" || ArmeActuelle == "Fumigene");
		doFire = mode;
		if (_HasFire)
		{
			if (doFire == 0)
			{
				Armes(GetSpeed((ArmeActuelle == "Kunai") ? 0.4f : ((ArmeActuelle == "KunaiExplosif") ? 0.6f : ((ArmeActuelle == "Shuriken") ? 0.3f : 1f))));
			}
			else if (doFire == 1 && Cure.deObfuscate(tirSecondaire) > 0f)
			{
				ChangeMunitionActuel((int)Cure.deObfuscate(tirSecondaire));
				tirSecondaire = Cure.obfuscate(0);
				StartCoroutine(AnimateArme(ArmeActuelle));
			}
		}
    }
	
	/// <summary>
	/// Spawns one projectile from the pool matching the current throwable and marks this player as
	/// its owner. Returns false for other weapons or when the pool gives nothing.
	/// </summary>
	private bool ArmesBaseInit(Quaternion rotation, Vector3 position)
	{
		GameObjectPool pool = ((ArmeActuelle == "Kunai") ? Memory.KunaiPool : ((ArmeActuelle == "KunaiExplosif") ? Memory.KunaiExplosifPool : ((ArmeActuelle == "Shuriken") ? Memory.ShurikenPool : ((ArmeActuelle == "Fumigene") ? Memory.FumigenePool : null))));
		if (pool != null)
		{
			GameObject projectile = pool.Spawn(position, rotation);
			if (projectile)
			{
				((Arme)projectile.GetComponent("Arme")).FPSParams = this;
				return true;
			}
		}
		return false;
	}

	public  virtual void Armes(float updateInterval)
	{
		float count = 0f;
		float i = 0f;
		float spread = 0f;
		if (!isControllable)
		{
			return;
		}
		Quaternion rotation = Quaternion.identity;
		if (doFire == 0)
		{
			// Mode 0 releases whatever was charged; nothing happens when the charge is zero.
			count = Cure.deObfuscate(tirSecondaire);
			if (count > 0f)
			{
				Animate("jet", updateInterval);
				TimeArme[ArmeActuelle] = Time.time + updateInterval;
				rotation = thisRotation.rotation;
				if (count == 1f)
				{
					ArmesBaseInit(rotation, thisRotation.position + thisFireDecalage);
				}

				else if ((ArmeActuelle == "KunaiExplosif" || ArmeActuelle == "Fumigene"))
				{
					// Explosive kunai and smoke bombs fan out horizontally 3 degrees per
					// projectile. With count 4, spread is 12 and the yaw offsets are 3*i - 6: -6,
					// -3, 0 and 3.
					spread = 3f * count;
					for (i = 0f; i < count; i++)
					{
						ArmesBaseInit(rotation * Quaternion.Euler(0f, spread / count * i - spread / 2f, 0f), thisRotation.position + thisFireDecalage);
					}
				}
				else
				{
					for (i = 0f; i < count; i++)
					{
						// Other throwables leave in a ring of radius 1.5 around the forward axis.
						// With count 4 they start at 0, 90, 180 and 270 degrees around the fire
						// point.
						ArmesBaseInit(rotation, thisRotation.position + thisFireDecalage + Quaternion.AngleAxis(360f * i / count, thisRotation.forward) * thisRotation.right * 1.5f);
					}
				}
				tirSecondaire = Cure.obfuscate(0);
				
				
				StartCoroutine(AnimateArme(ArmeActuelle));
				AutoArmeSwitch();
			}
		}
		else
		{
			TimeArme[ArmeActuelle] = Time.time + updateInterval;
			if (doFire == 1)
			{
				// In single-shot mode ammo is spent only when a projectile actually spawned.
				if (ArmesBaseInit(thisRotation.rotation, thisRotation.position + thisFireDecalage))
				{
					Animate("jet", updateInterval);
					ChangeMunitionActuel(-1);
					AutoArmeSwitch();
				}
			}
			else if (doFire == 2)
			{
				// Each call in charge mode adds one to the charge, up to
				// Memory.StartMaxTirSecondaire, while ammo remains. Ammo is deducted now, which is
				// why SetArme and SetFire refund the charge.
				if (Cure.deObfuscate(tirSecondaire) < Cure.deObfuscate(Memory.StartMaxTirSecondaire) && getMunitionActuel() - 1 >= 0)
				{
					count = Cure.deObfuscate(tirSecondaire);
					tirSecondaire = Cure.obfuscate(count + 1f);
					ChangeMunitionActuel(-1);
					// count is the value before the increment, so the animation replays from the
					// second charged projectile on.
					if (count > 0f)
					{
						StartCoroutine(AnimateArme(ArmeActuelle));
					}
				}
			}
		}
	}

	public  virtual   void ShurikenOmbre(GameObject player)
    {
		if (!isInstantiate)
		{
			return;
		}
		// Without a target nothing is thrown and no ammo is spent. The spawned projectile receives
		// the target in cible.
		if (player)
		{
			Animate("jet", GetSpeed(1f));
			ChangeMunition4(-1);
			Fuuma fuuma = (Fuuma)Memory.ShurikenOmbrePool.Spawn(thisRotation.position + thisFireDecalage, Quaternion.identity).GetComponent("Fuuma");
			fuuma.FPSParams = this;
			fuuma.cible = player;
			TimeArme["ShurikenOmbre"] = Time.time + GetSpeed(1f);
			AutoArmeSwitch();
		}
    }

    public  virtual   void Armes2(float updateInterval)
    {
		if (!isInstantiate)
		{
			return;
		}
		TimeArme[ArmeActuelle] = Time.time + updateInterval;
		if (ArmeActuelle == "Epee")
		{
			if (doFire == 2)
			{
				// A sword strike made in charge mode adds 0.4 s to the next allowed strike.
				TimeArme[ArmeActuelle] += 0.4f;
			}
			Animate("katana", updateInterval);
			if (swordSon)
			{
				GetComponent<AudioSource>().PlayOneShot(swordSon, Memory.VolumeSonore);
			}
			// Any running sword activation is stopped before the new one starts, so only one hit
			// window is open at a time.
			Sword.StopActivate();
			StartCoroutine(Sword.Activate(updateInterval, doFire));
		}
		else if (ArmeActuelle == "Boule")
		{
			Animate("sortSigne", 0.5f);
			RemoveChakra(bouleFinal.chakra);
			Boule boule = (Boule)Memory.BoulePool.Spawn(thisRotation.position + thisFireDecalage, thisRotation.rotation).GetComponent("Boule");
			boule.FPSParams = this;
			boule.fromTransform = thisRotation;
		}
		else if (ArmeActuelle == "Makibishi")
		{
			// The per-map cap is checked before ammo is spent, so a blocked throw costs nothing
			// and only shows the message and sound.
			if (ReachedMaxMakibishi())
			{
				Memory.ShowInfos(Memory._TEXTES[469]);
				if (NoMore)
				{
					NoMore.Play();
				}
				return;
			}
			Animate("jet", GetSpeed(1f));
			ChangeMunition6(-1);
			StoreMakibishi(1);
			Makibishi makibishi = (Makibishi)Memory.MakibishiPool.Spawn(thisRotation.position + thisFireDecalage, thisRotation.rotation).GetComponent("Makibishi");
			makibishi.FPSParams = this;
			makibishi.fromTransform = thisRotation;
			AutoArmeSwitch();
		}
		else if (ArmeActuelle == "Kusanagi")
		{
			Animate("katana", 0.85f);
			RemoveChakra(kusanagiFinal.chakra);
			Kusanagi kusanagi = (Kusanagi)Memory.KusanagiPool.Spawn(thisRotation.position + thisFireDecalage, thisRotation.rotation).GetComponent("Kusanagi");
			kusanagi.FPSParams = this;
			kusanagi.fromTransform = thisRotation;
		}
    }

    public  virtual   void Bouclier()
    {
        // 0 means use the configured duration in bouclierFinal.last.
        Bouclier(0f);
    }

	public  virtual   void Bouclier(float time)
	{
		if (!isInstantiate)
		{
			return;
		}
		TimeArme["Bouclier"] = Time.time + 1f;
		Animate("sortBouclier", 1f);
		if (bouclierGO)
		{
			// Any existing shield is destroyed first, so at most one exists. Chakra is still
			// charged on every call, including a recast.
			Destroy(bouclierGO);
		}
		RemoveChakra(bouclierFinal.chakra);
		bouclierGO = (GameObject)Instantiate(Memory.BouclierPrefab, thisTransform.position, thisTransform.rotation);
		Bouclier bouclier = (Bouclier)bouclierGO.GetComponent("Bouclier");
		bouclier.timeLast = ((time > 0f) ? time : bouclierFinal.last);
		bouclier.FPSParams = this;
		if ((isMine && (Memory.Interface2)))
		{
			StartCoroutine(Memory.Interface2.LaunchBouclier());
		}
	}

	/// <summary>
	/// Clears the flag and stamps the end time used by cooldown checks, whether or not a shield
	/// object exists.
	/// </summary>
	public  virtual   void BouclierOff()
    {
		if (bouclierGO)
		{
			Destroy(bouclierGO);
		}
		bouclierActif = false;
		timeBouclier = Time.time;
		if ((Memory.Interface2 && isMine))
		{
			StartCoroutine(Memory.Interface2.StopTimeout("Bouclier"));
		}
    }

    public  virtual   void ChakraVie()
    {
        ChakraVie(0f);
    }
	
    /// <summary>
    /// Acts as a toggle. When inactive, it spends chakra and spawns the effect with the given or
    /// default duration. When active, it clears the flag, stamps the end time and stops the
    /// interface timer without spending chakra.
    /// </summary>
    public  virtual   void ChakraVie(float time)
    {
		if (!isInstantiate)
		{
			return;
		}
		TimeArme["ChakraVie"] = Time.time + 0.5f;
		Animate("sortBouclier", 0.5f);
		// The existing effect object is destroyed in both branches.
		if (chakraVieGO)
		{
			Destroy(chakraVieGO);
		}
		if (!chakraVieActif)
		{
			RemoveChakra(chakraVieFinal.chakra);
			chakraVieGO = (GameObject)Instantiate(Memory.ChakraViePrefab, thisTransform.position, thisTransform.rotation);
			ChakraVie chakraVie = (ChakraVie)chakraVieGO.GetComponent("ChakraVie");
			chakraVie.timeLast = ((time > 0f) ? time : chakraVieFinal.last);
			chakraVie.FPSParams = this;
			return;
		}
		chakraVieActif = false;
		timeChakraVie = Time.time;
		if ((isMine && (Memory.Interface2)))
		{
			StartCoroutine(Memory.Interface2.StopTimeout("ChakraVie"));
		}
    }
	
    public  virtual   void AcierRenforce()
    {
        AcierRenforce(0f);
    }

    /// <summary>
    /// Same pattern as Bouclier: destroy any existing effect, spend chakra, spawn the prefab with
    /// the given duration or acierRenforceFinal.last, then start the owner's interface display.
    /// </summary>
    public  virtual   void AcierRenforce(float time)
    {
		if (!isInstantiate)
		{
			return;
		}
		TimeArme["AcierRenforce"] = Time.time + 0.5f;
		Animate("sortBouclier", 0.5f);
		if (acierRenforceGO)
		{
			Destroy(acierRenforceGO);
		}
		RemoveChakra(acierRenforceFinal.chakra);
		acierRenforceGO = (GameObject)Instantiate(Memory.AcierRenforcePrefab, thisTransform.position, thisTransform.rotation);
		AcierRenforce acierRenforce = (AcierRenforce)acierRenforceGO.GetComponent("AcierRenforce");
		acierRenforce.timeLast = ((time > 0f) ? time : acierRenforceFinal.last);
		acierRenforce.FPSParams = this;
		if (isMine && (Memory.Interface2))
		{
			StartCoroutine(Memory.Interface2.LaunchAcierRenforce());
		}
    }
	
	/// <summary>
	/// Mirrors BouclierOff: clears the flag and stamps the end time even if no effect object is
	/// present.
	/// </summary>
	public  virtual   void AcierRenforceOff()
    {
		if (acierRenforceGO)
		{
			Destroy(acierRenforceGO);
		}
		acierRenforceActif = false;
		timeAcierRenforce = Time.time;
		if ((Memory.Interface2 && isMine))
		{
			StartCoroutine(Memory.Interface2.StopTimeout("AcierRenforce"));
		}
    }
}
