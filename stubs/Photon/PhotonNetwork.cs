// Stand-in for Photon PUN classic's PhotonNetwork (plain .NET replacement). There is no server here: the
// only connection is PUN's own offline mode (ConnectUsingSettings and the other connects choose it, as PUN
// does when its settings say offline). One local peer, player 1, master client of the room it makes.
// Offline PUN answers at once, so every callback below is sent during the call that causes it, to every
// object that has a MonoBehaviour (SendMessage, receivers optional).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5, usw = 6, sa = 7, cae = 8, kr = 9, @in = 10, none = 4 }

public enum DisconnectCause
{
	DisconnectByServerUserLimit = 1042, ExceptionOnConnect = 1023, DisconnectByServerTimeout = 1041,
	DisconnectByServerLogic = 1043, Exception = 1026, InvalidAuthentication = 32767, MaxCcuReached = 32757,
	InvalidRegion = 32756, SecurityExceptionOnConnect = 1022, DisconnectByClientTimeout = 1040,
	InternalReceiveException = 1039, AuthenticationTicketExpired = 32753
}

/// <summary>The names of the callbacks that PhotonNetwork sends as messages.</summary>
public enum PhotonNetworkingMessage
{
	OnConnectedToPhoton, OnLeftRoom, OnMasterClientSwitched, OnPhotonCreateRoomFailed, OnPhotonJoinRoomFailed,
	OnCreatedRoom, OnJoinedLobby, OnLeftLobby, OnDisconnectedFromPhoton, OnConnectionFail, OnFailedToConnectToPhoton,
	OnReceivedRoomListUpdate, OnJoinedRoom, OnPhotonPlayerConnected, OnPhotonPlayerDisconnected, OnPhotonRandomJoinFailed,
	OnConnectedToMaster, OnPhotonSerializeView, OnPhotonInstantiate, OnPhotonMaxCccuReached,
	OnPhotonCustomRoomPropertiesChanged, OnPhotonPlayerPropertiesChanged, OnUpdatedFriendList, OnCustomAuthenticationFailed
}

/// <summary>PUN's connection object; only the flag the project resets after a level load is kept.</summary>
public class NetworkingPeer
{
	public bool loadingLevelAndPausedNetwork;
}

public static class PhotonNetwork
{
	public const string versionPUN = "1.80";

	static bool offline;
	static bool inLobby;
	static Room currentRoom;
	static int nextViewId = 1001;
	static readonly PhotonPlayer localPlayer = new PhotonPlayer(true, -1, string.Empty);
	static readonly NetworkingPeer peer = new NetworkingPeer();

	public static string gameVersion { get; set; }
	public static bool autoJoinLobby = false;
	public static bool automaticallySyncScene = false;
	public static bool autoCleanUpPlayerObjects = true;
	public static bool isMessageQueueRunning = true;
	public static bool InstantiateInRoomOnly = true;
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;
	public static TypedLobby lobby = TypedLobby.Default;
	public static NetworkingPeer networkingPeer { get { return peer; } }

	/// <summary>
	/// PUN's offline mode: turning it on connects at once and sends OnConnectedToMaster; turning it off
	/// leaves the room and the connection without a message.
	/// </summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			offline = value;
			inLobby = false;
			currentRoom = null;
			localPlayer.ID = -1;
			if (offline) SendMonoMessage(PhotonNetworkingMessage.OnConnectedToMaster);
		}
	}

	public static bool connected { get { return offline; } }
	public static bool connecting { get { return false; } }
	public static bool connectedAndReady { get { return offline; } }
	public static ConnectionState connectionState { get { return offline ? ConnectionState.Connected : ConnectionState.Disconnected; } }
	public static bool insideLobby { get { return inLobby; } }
	public static bool inRoom { get { return currentRoom != null; } }
	public static Room room { get { return currentRoom; } }
	public static PhotonPlayer player { get { return localPlayer; } }

	/// <summary>True while offline: PUN's offline peer is its own master client.</summary>
	public static bool isMasterClient { get { return offline; } }
	public static bool isNonMasterClientInRoom { get { return !isMasterClient && inRoom; } }
	public static PhotonPlayer masterClient { get { return offline ? localPlayer : null; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? new[] { localPlayer } : new PhotonPlayer[0]; } }
	public static PhotonPlayer[] otherPlayers { get { return new PhotonPlayer[0]; } }
	public static int countOfPlayers { get { return inRoom ? 1 : 0; } }
	public static int countOfRooms { get { return inRoom ? 1 : 0; } }
	public static string playerName { get { return localPlayer.NickName; } set { localPlayer.NickName = value; } }
	public static RoomInfo[] GetRoomList() { return new RoomInfo[0]; }

	/// <summary>The server's clock: offline it is Time.time.</summary>
	public static double time { get { return Time.time; } }

	public static int GetPing() { return 0; }

	// ---- connection ----

	/// <summary>There is no server: connects in offline mode (OnConnectedToMaster, or OnJoinedLobby when autoJoinLobby is set).</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		PhotonNetwork.gameVersion = gameVersion;
		return ConnectOffline();
	}

	public static bool ConnectToBestCloudServer(string gameVersion)
	{
		PhotonNetwork.gameVersion = gameVersion;
		return ConnectOffline();
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		PhotonNetwork.gameVersion = gameVersion;
		return ConnectOffline();
	}

	static bool ConnectOffline()
	{
		if (offline) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: Connected"); return false; }
		offlineMode = true;
		if (autoJoinLobby) JoinLobby();
		return true;
	}

	/// <summary>Leaves the room and the connection; sends OnDisconnectedFromPhoton.</summary>
	public static void Disconnect()
	{
		if (!offline) return;
		offline = false;
		inLobby = false;
		currentRoom = null;
		localPlayer.ID = -1;
		SendMonoMessage(PhotonNetworkingMessage.OnDisconnectedFromPhoton);
	}

	public static bool JoinLobby() { return JoinLobby(null); }

	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (!offline || inRoom) return false;
		lobby = typedLobby ?? TypedLobby.Default;
		inLobby = true;
		SendMonoMessage(PhotonNetworkingMessage.OnJoinedLobby);
		return true;
	}

	public static bool LeaveLobby()
	{
		if (!offline || !inLobby) return false;
		inLobby = false;
		SendMonoMessage(PhotonNetworkingMessage.OnLeftLobby);
		return true;
	}

	// ---- rooms ----

	public static bool CreateRoom(string roomName) { return CreateRoom(roomName, null, null); }

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom("CreateRoom", roomName, roomOptions);
	}

	/// <summary>Makes the room (properties from the options) and sends OnCreatedRoom, then OnJoinedRoom.</summary>
	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom("JoinOrCreateRoom", roomName, roomOptions);
	}

	public static bool JoinRoom(string roomName) { return EnterRoom("JoinRoom", roomName, null); }

	public static bool JoinRandomRoom() { return EnterRoom("JoinRandomRoom", "offline room", null); }

	static bool EnterRoom(string operation, string roomName, RoomOptions options)
	{
		if (!offline)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		if (currentRoom != null)
		{
			Debug.LogError(operation + " failed. In offline mode you still have to leave a room to enter another.");
			return false;
		}
		inLobby = false;
		localPlayer.ID = 1;
		currentRoom = new Room(string.IsNullOrEmpty(roomName) ? "offline room" : roomName, options);
		SendMonoMessage(PhotonNetworkingMessage.OnCreatedRoom);
		SendMonoMessage(PhotonNetworkingMessage.OnJoinedRoom);
		return true;
	}

	/// <summary>Leaves the room (still connected) and sends OnLeftRoom.</summary>
	public static bool LeaveRoom()
	{
		if (currentRoom == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return false;
		}
		currentRoom = null;
		SendMonoMessage(PhotonNetworkingMessage.OnLeftRoom);
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer) { return masterClientPlayer == localPlayer && inRoom; }

	/// <summary>Only the local player exists, and a client cannot close its own connection this way.</summary>
	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (kickPlayer == localPlayer) Debug.LogError("CloseConnection: cannot kick yourself.");
		return false;
	}

	/// <summary>SceneManager.LoadScene (the network pause of a real level load is not needed: nothing is queued with one peer).</summary>
	public static void LoadLevel(string levelName) { SceneManager.LoadScene(levelName); }

	public static void LoadLevel(int levelNumber) { SceneManager.LoadScene(levelNumber); }

	// ---- objects ----

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>Resources.Load + Object.Instantiate, with a PhotonView (mine, a new viewID, the data) on the copy; in a room only.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!connected || (InstantiateInRoomOnly && !inRoom))
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + (offline ? "ConnectedToMaster" : "PeerCreated"));
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, group, data, localPlayer.ID);
	}

	/// <summary>Like Instantiate, for an object of the room (not of a player); the master client only.</summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!connected || (InstantiateInRoomOnly && !inRoom))
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + (offline ? "ConnectedToMaster" : "PeerCreated"));
			return null;
		}
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, group, data, 0);
	}

	static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data, int ownerId)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork error: Could not Instantiate the prefab [" + prefabName + "]. Please verify you have this gameobject in a Resources folder.");
			return null;
		}
		// The stand-in's prefabs are placeholders: a view is added to the prefab when it has none, so the copy's
		// behaviours find it already in Awake.
		if (prefab.GetComponent<PhotonView>() == null) prefab.AddComponent<PhotonView>();
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		int[] oldIds = new int[views.Length];
		int instantiationId = nextViewId;
		for (int i = 0; i < views.Length; i++)
		{
			// As PUN does, the prefab's views carry the new ids and data into the copy, and are restored after.
			oldIds[i] = views[i].viewID;
			views[i].viewID = nextViewId++;
			views[i].ownerId = ownerId;
			views[i].group = group;
			views[i].instantiationId = instantiationId;
			views[i].instantiationData = data;
		}
		GameObject go;
		try
		{
			go = Object.Instantiate(prefab, position, rotation);
		}
		finally
		{
			for (int i = 0; i < views.Length; i++)
			{
				views[i].viewID = oldIds[i];
				views[i].ownerId = 0;
				views[i].group = 0;
				views[i].instantiationId = 0;
				views[i].instantiationData = null;
			}
		}
		go.SendMessage(PhotonNetworkingMessage.OnPhotonInstantiate.ToString(), new PhotonMessageInfo(localPlayer, time, go.GetComponent<PhotonView>()), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// <summary>Destroys an object that PhotonNetwork.Instantiate/InstantiateSceneObject made (objects of the scene are left, as PUN does).</summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) { Debug.LogError("Failed to 'network-remove' GameObject because it's null."); return; }
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view == null)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
			return;
		}
		if (view.instantiationId < 1)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + view + ". Not Destroying GameObject or PhotonViews!");
			return;
		}
		Object.Destroy(targetGo);
	}

	public static void Destroy(PhotonView targetView)
	{
		if (targetView == null) { Debug.LogError("Destroy(targetPhotonView) failed, cause targetPhotonView is null."); return; }
		Destroy(targetView.gameObject);
	}

	// ---- messages ----

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!connected)
		{
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return; // no other peer
		view.ExecuteRpc(methodName, parameters ?? new object[0]);
	}

	/// <summary>Sends the callback to every object that has a MonoBehaviour, once each.</summary>
	internal static void SendMonoMessage(PhotonNetworkingMessage message, object value = null)
	{
		List<GameObject> targets = new List<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (UnityEngine.MonoBehaviour mb in Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
			if (seen.Add(mb.gameObject)) targets.Add(mb.gameObject);
		string name = message.ToString();
		foreach (GameObject go in targets)
			if (go != null) go.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Back to the start: disconnected, no room, ids from the beginning (Engine.Reset calls it for tests).</summary>
	internal static void ResetState()
	{
		offline = false;
		inLobby = false;
		currentRoom = null;
		nextViewId = 1001;
		localPlayer.ID = -1;
		localPlayer.NickName = string.Empty;
		localPlayer.CustomProperties.Clear();
		autoJoinLobby = false;
		automaticallySyncScene = false;
		isMessageQueueRunning = true;
		peer.loadingLevelAndPausedNetwork = false;
		lobby = TypedLobby.Default;
	}
}
