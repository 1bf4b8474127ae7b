// Stand-in for Photon PUN classic's room and player types (RoomInfo, Room, RoomOptions, TypedLobby, LobbyType,
// PhotonPlayer; plain .NET replacement). One local peer: the room is made on this machine and holds only the
// local player, who is its master client.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();

	public string name;
	public LobbyType type;

	public TypedLobby() { name = string.Empty; type = LobbyType.Default; }

	public TypedLobby(string name, LobbyType type) { this.name = name; this.type = type; }

	public bool IsDefault { get { return string.IsNullOrEmpty(name) && type == LobbyType.Default; } }

	public override string ToString() { return "lobby '" + name + "' [" + type + "]"; }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsVisible = true;
	public bool IsOpen = true;
	public bool CleanupCacheOnLeave = true;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];

	public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
	public bool isVisible { get { return IsVisible; } set { IsVisible = value; } }
	public bool isOpen { get { return IsOpen; } set { IsOpen = value; } }
	public bool cleanupCacheOnLeave { get { return CleanupCacheOnLeave; } set { CleanupCacheOnLeave = value; } }
	public Hashtable customRoomProperties { get { return CustomRoomProperties; } set { CustomRoomProperties = value; } }
	public string[] customRoomPropertiesForLobby { get { return CustomRoomPropertiesForLobby; } set { CustomRoomPropertiesForLobby = value; } }
}

/// <summary>What a lobby lists about a room: name, size, state and custom properties.</summary>
public class RoomInfo
{
	protected string nameField;
	protected byte maxPlayersField;
	protected bool openField = true;
	protected bool visibleField = true;
	readonly Hashtable customPropertiesField = new Hashtable();

	protected internal RoomInfo(string roomName, Hashtable properties)
	{
		nameField = roomName;
		if (properties != null) MergeStringKeys(customPropertiesField, properties);
	}

	public string name { get { return nameField; } }
	public string Name { get { return nameField; } }
	public Hashtable customProperties { get { return customPropertiesField; } }
	public Hashtable CustomProperties { get { return customPropertiesField; } }
	public bool removedFromList { get; internal set; }
	public virtual int playerCount { get; set; }
	public int PlayerCount { get { return playerCount; } }
	public bool isLocalClientInside { get; set; }

	/// <summary>Copies the string keys of the source; a null value removes its key, as Photon does.</summary>
	internal static void MergeStringKeys(Hashtable target, Hashtable source)
	{
		foreach (KeyValuePair<object, object> pair in source)
		{
			if (!(pair.Key is string)) continue;
			if (pair.Value == null) target.Remove(pair.Key);
			else target[pair.Key] = pair.Value;
		}
	}

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", nameField, visibleField ? "visible" : "hidden", openField ? "open" : "closed", maxPlayersField, playerCount);
	}
}

/// <summary>The room the local peer is in (made locally: there is no server).</summary>
public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options) : base(roomName, options != null ? options.CustomRoomProperties : null)
	{
		if (options == null) options = new RoomOptions();
		maxPlayersField = options.MaxPlayers;
		openField = options.IsOpen;
		visibleField = options.IsVisible;
		propertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
		isLocalClientInside = true;
	}

	public override int playerCount { get { return PhotonNetwork.playerList.Length; } set { } }
	public int maxPlayers { get { return maxPlayersField; } set { maxPlayersField = (byte)value; } }
	public int MaxPlayers { get { return maxPlayersField; } set { maxPlayersField = (byte)value; } }
	public bool open { get { return openField; } set { openField = value; } }
	public bool IsOpen { get { return openField; } set { openField = value; } }
	public bool visible { get { return visibleField; } set { visibleField = value; } }
	public bool IsVisible { get { return visibleField; } set { visibleField = value; } }
	public string[] propertiesListedInLobby { get; private set; }
	public bool autoCleanUp { get { return true; } }
	public int masterClientId { get { return PhotonNetwork.player.ID; } }

	/// <summary>
	/// Merges the properties into the room (a null value removes its key) and sends
	/// OnPhotonCustomRoomPropertiesChanged(Hashtable) to every MonoBehaviour. With expectedValues, the
	/// change is made only when every expected key holds that value now (Photon's check-and-swap).
	/// </summary>
	public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null) return false;
		if (expectedValues != null && expectedValues.Count > 0)
		{
			foreach (KeyValuePair<object, object> pair in expectedValues)
				if (!Equals(customProperties[pair.Key], pair.Value)) return false;
		}
		MergeStringKeys(customProperties, propertiesToSet);
		PhotonNetwork.SendMonoMessage(PhotonNetworkingMessage.OnPhotonCustomRoomPropertiesChanged, propertiesToSet);
		return true;
	}

	public void SetPropertiesListedInLobby(string[] propsListedInLobby) { propertiesListedInLobby = propsListedInLobby ?? new string[0]; }
}

/// <summary>A player in the room; with one peer, only the local player exists.</summary>
public class PhotonPlayer
{
	readonly Hashtable customPropertiesField = new Hashtable();
	string nickName = string.Empty;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		nickName = name ?? string.Empty;
	}

	public int ID { get; internal set; }
	public readonly bool isLocal;
	public bool IsLocal { get { return isLocal; } }
	public string NickName { get { return nickName; } set { nickName = value ?? string.Empty; } }
	public string name { get { return NickName; } set { NickName = value; } }
	public string UserId { get; internal set; }
	public string userId { get { return UserId; } }
	public bool isInactive { get { return false; } }
	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }
	public bool IsMasterClient { get { return isMasterClient; } }
	public Hashtable customProperties { get { return customPropertiesField; } }
	public Hashtable CustomProperties { get { return customPropertiesField; } }
	public object TagObject;

	/// <summary>Merges the properties (a null value removes its key) and sends OnPhotonPlayerPropertiesChanged(object[] { player, properties }).</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null) return;
		if (expectedValues != null && expectedValues.Count > 0)
		{
			foreach (KeyValuePair<object, object> pair in expectedValues)
				if (!Equals(customProperties[pair.Key], pair.Value)) return;
		}
		RoomInfo.MergeStringKeys(customPropertiesField, propertiesToSet);
		PhotonNetwork.SendMonoMessage(PhotonNetworkingMessage.OnPhotonPlayerPropertiesChanged, new object[] { this, propertiesToSet });
	}

	public override string ToString() { return "#" + ID.ToString("00") + " '" + nickName + "'" + (isMasterClient ? "(master)" : ""); }
}
