// Stand-in for Photon PUN classic's PhotonView, PunRPC, PhotonTargets, PhotonStream and PhotonMessageInfo
// (plain .NET replacement). One local peer: every view is mine, and an RPC runs at once on this machine
// (the [PunRPC] methods of that name on the view's object), when the call reaches the local peer at all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }

public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }

public class PhotonView : Photon.MonoBehaviour
{
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Dictionary<Type, List<MethodInfo>> rpcMethods = new Dictionary<Type, List<MethodInfo>>();

	public int ownerId;
	public byte group;
	public int prefix = -1;
	public int instantiationId;
	public Component observed;
	public List<Component> ObservedComponents = new List<Component>();
	public ViewSynchronization synchronization;
	public OnSerializeTransform onSerializeTransformOption = OnSerializeTransform.PositionAndRotation;
	public OnSerializeRigidBody onSerializeRigidBodyOption = OnSerializeRigidBody.All;
	[SerializeField] int viewIdField;
	internal object[] instantiationDataField;

	public int viewID { get { return viewIdField; } set { viewIdField = value; } }

	public object[] instantiationData { get { return instantiationDataField; } set { instantiationDataField = value; } }

	/// <summary>A view of the scene (not made by PhotonNetwork.Instantiate), or one made by InstantiateSceneObject.</summary>
	public bool isSceneView { get { return ownerId == 0; } }

	public PhotonPlayer owner { get { return PhotonNetwork.player; } }

	public int OwnerActorNr { get { return ownerId != 0 ? ownerId : PhotonNetwork.player.ID; } }

	/// <summary>Always true: the local peer is the only one, and it owns and controls everything.</summary>
	public bool isMine { get { return true; } }

	public bool isOwnerActive { get { return true; } }

	public override string ToString()
	{
		return string.Format("View ({0}){1} on {2} {3}", viewIdField, prefix > 0 ? "/" + prefix : "", gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty);
	}

	/// <summary>The PhotonView on the component's object, else on its nearest parent.</summary>
	public static PhotonView Get(Component component) { return component == null ? null : component.GetComponentInParent<PhotonView>(); }

	public static PhotonView Get(GameObject gameObj) { return gameObj == null ? null : gameObj.GetComponentInParent<PhotonView>(); }

	/// <summary>The view of that id among the active objects of the scene, or null.</summary>
	public static PhotonView Find(int viewID)
	{
		foreach (PhotonView view in FindObjectsOfType<PhotonView>()) if (view.viewIdField == viewID) return view;
		return null;
	}

	/// <summary>
	/// Calls the [PunRPC] methods of that name on this view's object when the target includes the local
	/// peer (every target but Others and OthersBuffered), and only while in a room, as PUN does.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	// ---- the local call ----

	static List<MethodInfo> RpcMethods(Type type)
	{
		List<MethodInfo> list;
		if (rpcMethods.TryGetValue(type, out list)) return list;
		list = new List<MethodInfo>();
		HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(AnyInstance))
			{
				if (!seen.Add(m.GetBaseDefinition())) continue; // an override already taken from a subclass
				if (Attribute.IsDefined(m, typeof(PunRPC), true)) list.Add(m);
			}
		}
		rpcMethods[type] = list;
		return list;
	}

	static bool ArgumentsFit(ParameterInfo[] ps, object[] args, int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (args[i] == null) continue;
			Type p = ps[i].ParameterType;
			Type a = args[i].GetType();
			if (p.IsAssignableFrom(a)) continue;
			if (p.IsEnum && Enum.GetUnderlyingType(p).IsAssignableFrom(a)) continue;
			return false;
		}
		return true;
	}

	/// <summary>The arguments for this method (with a trailing PhotonMessageInfo when it takes one), or null when it does not fit.</summary>
	static object[] CallArguments(MethodInfo m, object[] args, PhotonMessageInfo info)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == args.Length && ArgumentsFit(ps, args, args.Length)) return args;
		if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && ArgumentsFit(ps, args, args.Length))
		{
			object[] withInfo = new object[ps.Length];
			Array.Copy(args, withInfo, args.Length);
			withInfo[args.Length] = info;
			return withInfo;
		}
		if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) return new object[] { args };
		return null;
	}

	/// <summary>Runs the call on every MonoBehaviour of this view's object (an IEnumerator result runs as its coroutine).</summary>
	internal void ExecuteRpc(string methodName, object[] args)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
		int receivers = 0, namesFound = 0;
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (mb == null) continue;
			foreach (MethodInfo m in RpcMethods(mb.GetType()))
			{
				if (m.Name != methodName) continue;
				namesFound++;
				object[] callArgs = CallArguments(m, args, info);
				if (callArgs == null) continue;
				receivers++;
				object result;
				try { result = m.Invoke(mb, callArgs.Length == 0 ? null : callArgs); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				IEnumerator routine = result as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
				break;
			}
		}
		if (receivers > 0) return;
		string types = string.Empty;
		foreach (object a in args) types += (types.Length > 0 ? ", " : "") + (a == null ? "null" : a.GetType().Name);
		if (namesFound == 0)
			Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" marked with the [PunRPC] property! Args: " + types);
		else
			Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + types);
	}
}

/// <summary>What OnPhotonSerializeView writes or reads (never called with one peer).</summary>
public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int current;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }
	public int Count { get { return data.Count; } }

	public void SendNext(object obj)
	{
		if (!write) { Debug.LogError("Error: you cannot write/send to this stream as it's in reading mode"); return; }
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
		return current < data.Count ? data[current++] : null;
	}

	public object PeekNext() { return !write && current < data.Count ? data[current] : null; }

	public object[] ToArray() { return data.ToArray(); }
}

/// <summary>Who sent a message, when, and from which view.</summary>
public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	readonly double time;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		time = timestamp;
		photonView = view;
	}

	public double timestamp { get { return time; } }

	public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", time, sender); }
}
