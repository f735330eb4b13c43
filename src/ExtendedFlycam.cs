using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

[System.Serializable]
public class ExtendedFlycam : MonoBehaviour, IPunInstantiateMagicCallback
{

	public float climbSpeed = 4.0f;
	public float moveSpeed = 10.0f;
	public GameObject MainCamera;
	Transform thisTransform;
	PhotonView thisNetworkView;
	bool isMine = false;
	float right = 0;
	float forward = 0;
	float up = 0;
	Vector3 direction = Vector3.zero;
	float glissements;
	RaycastHit hit;
	float rotationX = 0.0f;
	float rotationY = 0.0f;
	Page oldCurrentPage;
	CursorLockMode oldLockCursor;
	float terrainY;
	Transform miniMap;
	Coroutine screenshot;

	public virtual void Start()
	{
		this.thisTransform = transform;
		this.thisNetworkView = GetComponent("PhotonView") as PhotonView;
		
		right = 0;
		forward = 0;
		up = 0;

        this.miniMap = GameObject.Find("MiniMap").transform;
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
        if (Memory.debug)
			Debug.Log("OnPhotonInstantiate");
		StartCoroutine(PhotonInstantiate(info));
	}

    public IEnumerator PhotonInstantiate(PhotonMessageInfo info)
	{
		while (!this.thisNetworkView)
		{
			yield return null;
		}

		this.isMine = this.thisNetworkView.IsMine;
		object[] data = this.thisNetworkView.InstantiationData;
		string[] playerData = (data != null && data.Length > 1) ? data[0] as string[] : null;
		int[] skinData = (data != null && data.Length > 1) ? data[1] as int[] : null;
		int id = 0;

		if ((playerData != null) && (skinData != null) && (playerData.Length == 5) && (skinData.Length == 0)
			&& this.thisNetworkView.Owner != null
			&& int.TryParse(this.thisNetworkView.Owner.NickName, out id))
        {
        }
        else
        {
			Destroy(MainCamera);
			#if !UNITY_EDITOR
			if (PhotonNetwork.IsMasterClient)
				PhotonNetwork.CloseConnection(info.Sender);
			#endif
			yield break;
        }

        #region Rules : Pseudo

		if (playerData[0] == "")
		{
			Destroy(MainCamera);
			#if !UNITY_EDITOR
			if (PhotonNetwork.IsMasterClient)
				PhotonNetwork.CloseConnection(info.Sender);
			#endif
			yield break;
		}
		#endregion
		#region Rules : Id
		if (id == 0)
		{
			Destroy(MainCamera);
			#if !UNITY_EDITOR
			if (PhotonNetwork.IsMasterClient)
				PhotonNetwork.CloseConnection(info.Sender);
			#endif
			yield break;
		}
		else
		{
            //Banned
            string[] parts = PhotonNetwork.CurrentRoom.CustomProperties["banned"].ToString().Split('|');
			foreach(var part in parts)
            {
				if(part == id.ToString())
                {
					Destroy(MainCamera);
					#if !UNITY_EDITOR
					if (PhotonNetwork.IsMasterClient)
						PhotonNetwork.CloseConnection(info.Sender);
					#endif
					yield break;
				}
            }

            for (int i = 0; i < Memory.NumJoueur; i++)
            {
                if (Cure.deObfuscate(Memory.ScoreBoard[i].id) == id)
                {
                    Destroy(MainCamera);
					#if !UNITY_EDITOR
					if (PhotonNetwork.IsMasterClient)
                    {
                        PhotonView v = (PhotonView)Memory.ScoreBoard[i].transform.gameObject.GetComponent(typeof(PhotonView));
                        if (v)
                        {
                            PhotonNetwork.CloseConnection(v.Owner);
                        }
                        PhotonNetwork.CloseConnection(info.Sender);
                    }
					#endif
                    yield break;
                }
            }
        }

        #endregion

        string pseudo = playerData[0];
		object[] values = Calculate.GetClasse(playerData[1]);
		string clan = playerData[4];
		
		Memory.ScoreBoard[Memory.NumJoueur] = new JoueurCompteur(pseudo, clan, values[1] as string, Cure.obfuscate(id));
		Memory.NumJoueur += 1;

		if (this.isMine == false)
		{
			Destroy(GetComponent("AudioListener"));
			Destroy(this.thisTransform.Find("Musique").gameObject);
			Destroy(MainCamera);
		}
		else
		{
			MainCamera.GetComponent<Camera>().enabled = true;

            while (Memory.Interface2 == null)
            {
                yield return null;
            }

            while (!Memory.Interface2.isInterfaceOk)
			{
				yield return null;
			}

			StartCoroutine(Memory.Interface2.UpdateRage(0));
			StartCoroutine(Memory.Interface2.UpdateVie(Calculate.GetVie((int)Cure.deObfuscate(Memory.vie))));
			StartCoroutine(Memory.Interface2.UpdateChakra(Calculate.GetChakra((int)Cure.deObfuscate(Memory.chakra))));
			StartCoroutine(Memory.Interface2.UpdateArme("Kunai"));
			StartCoroutine(Memory.Interface2.UpdateMunition(new string[]{ "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi" },
				new float[]{ Cure.deObfuscate(Memory.StartKunai), Cure.deObfuscate(Memory.StartKunaiExplo), Cure.deObfuscate(Memory.StartShuriken),
					Cure.deObfuscate(Memory.StartFuuma),Cure.deObfuscate(Memory.StartFumigene), Cure.deObfuscate(Memory.StartMakibishi) }));
			StartCoroutine(Memory.Interface2.UpdateExperience());
		}

		StartCoroutine(NetworkGlobal.ReceiveConnectedMessage(Memory.getLogin(clan, pseudo)));
	}

	public virtual void Update()
	{	
		//Si l'objet est bien le contrôlleur de l'utilisateur
		if (this.isMine == false)
		{
			return;
		}

		if (Input.GetKeyDown(Memory.Inputs["chat"].keycode))
		{
			Memory.Interface2.ChatMessage();
		}

        if (Input.GetKeyDown(Memory.Inputs["chathistorique"].keycode) && !Memory.Interface2.showChatText)
        {
            Memory.Interface2.ChatHistoriqueMessage();
        }

        if (Input.GetKeyUp(Memory.Inputs["printscreen"].keycode) && !Memory.Interface2.showChatText)
		{
			if (screenshot != null) StopCoroutine(screenshot);
			screenshot = StartCoroutine(Memory.ScreenshotEncode());
		}

		if (Input.GetKey(Memory.Inputs["score"].keycode))
		{
			if(Memory.CurrentPage != Page.ScoreBoard)
            {
				oldCurrentPage = Memory.CurrentPage;
                oldLockCursor = Cursor.lockState;
            }
			Memory.CurrentPage = Page.ScoreBoard;
		}
        else
		{
			if(Memory.CurrentPage == Page.ScoreBoard)
            {
				Cursor.lockState = oldLockCursor;
				Memory.CurrentPage = oldCurrentPage;
            }
		}

		rotationX += (Memory.AxeH == 1 ? -1 : 1) * Mathf.Clamp(Input.GetAxis("Mouse X"), -1, 1) * Memory.Sensitivity;
		rotationX = Memory.ClampAngle(rotationX, -360, 360);

		rotationY += (Memory.AxeV == 1 ? -1 : 1) * Input.GetAxis("Mouse Y") * Memory.Sensitivity;
		rotationY = Memory.ClampAngle(rotationY, -85, 85);
	}

	public virtual void FixedUpdate()
	{
		if (this.isMine == false)
		{
			return;
		}

		//Rotation du Joueur
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.AngleAxis(rotationX, Vector3.up) * Quaternion.AngleAxis(rotationY, Vector3.left), Time.deltaTime * 2.0f);

		//Deplacement du joueur
		if (Input.GetKey(Memory.Inputs["avancer"].keycode))
        {
			forward += 0.1f * moveSpeed;
		}
        else if (Input.GetKey(Memory.Inputs["reculer"].keycode))
        {
			forward -= 0.1f * moveSpeed;
		}
		else
		{
			forward = Mathf.Lerp(forward, 0, Time.deltaTime);
		}

		if (Input.GetKey(Memory.Inputs["droite"].keycode))
		{
			right += 0.1f * moveSpeed;
		}
		else if (Input.GetKey(Memory.Inputs["gauche"].keycode))
		{
			right -= 0.1f * moveSpeed;
		}
		else
		{
			right = Mathf.Lerp(right, 0, Time.deltaTime);
		}

		if (Input.GetKey(KeyCode.PageUp))
        {
			up += 0.1f * climbSpeed;
		}
        else if (Input.GetKey(KeyCode.PageDown))
        {
			up -= 0.1f * climbSpeed;
		}
        else
        {
			up = Mathf.Lerp(up, 0, Time.deltaTime);
		}

		right = Mathf.Clamp(right, -25.0f, 25.0f);
		forward = Mathf.Clamp(forward, -25.0f, 25.0f);
		up = Mathf.Clamp(up, -25.0f, 25.0f);

		direction = thisTransform.right * right + thisTransform.forward * forward + thisTransform.up * up;

		if (right != 0 || forward != 0 || up != 0)
		{
			glissements = 0;

			while (Physics.Raycast(thisTransform.position, direction, out hit, 5, Memory.LayerWalkable) && (glissements < 4))
			{
				direction = Vector3.Cross(Vector3.Cross(hit.normal, direction), hit.normal).normalized * direction.magnitude;
				glissements += 1;
			}

			thisTransform.position += direction * Time.deltaTime;
		}

		if(Memory.TerrainData)
        {
			if (thisTransform.position.x > Memory.TerrainPos.x + Memory.TerrainData.size.x)
				thisTransform.position = new Vector3(Memory.TerrainPos.x + Memory.TerrainData.size.x, thisTransform.position.y, thisTransform.position.z);
			else if (thisTransform.position.x < Memory.TerrainPos.x)
				thisTransform.position = new Vector3(Memory.TerrainPos.x, thisTransform.position.y, thisTransform.position.z);

			if (thisTransform.position.z > Memory.TerrainPos.z + Memory.TerrainData.size.z)
				thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, Memory.TerrainPos.z + Memory.TerrainData.size.z);
			else if (thisTransform.position.z < Memory.TerrainPos.z)
				thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, Memory.TerrainPos.z);
		}

		bool minimapCollision = false;
        if (this.miniMap)
        {
			if (thisTransform.position.y > this.miniMap.position.y-5)
            {
				thisTransform.position = new Vector3(thisTransform.position.x, this.miniMap.position.y-5, thisTransform.position.z);
				minimapCollision = true;
            }
		}

		if (Memory.Terrain && !minimapCollision)
        {
			terrainY = Memory.Terrain.SampleHeight(thisTransform.position) + Memory.TerrainPos.y + 5;
			if (thisTransform.position.y < terrainY)
				thisTransform.position = new Vector3(thisTransform.position.x, terrainY, thisTransform.position.z);
		}
	}
}
