// Stand-in for UnityEngine.Animator (plain .NET replacement; animation clips are art and are not rebuilt).
// It keeps its parameters with Unity's semantics (a trigger stays set until a clip it starts begins, else it
// is cleared at the end of the frame it was set in), the state last played, and runs the placeholder clips
// that the host gives it (AddPlaceholderClip): a clip starts on its trigger, while its bool is true, or on
// Play(name); while it plays its children are active and its events are sent (SendMessage to the Animator's
// object) when their time passes; when it ends, the children are deactivated and the default state returns.
// Stand-in detail: it derives from MonoBehaviour so that the frame drives it (after Update, in LateUpdate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	/// <summary>An animator controller asset: only its name here (the states are art).</summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public sealed class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
	}

	/// <summary>An animation clip asset: a name and a length (the curves are art).</summary>
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public bool isLooping { get; set; }
	}

	/// <summary>Stand-in for an animation clip's work that a job relies on (not a Unity API): set up by the host.</summary>
	[Serializable]
	public class AnimatorPlaceholderClip
	{
		/// <summary>The clip's (and its state's) name: Play(name) starts it.</summary>
		public string name = "";
		/// <summary>Seconds.</summary>
		public float length = 1f;
		/// <summary>The trigger that starts it (optional).</summary>
		public string trigger;
		/// <summary>A bool parameter: the clip plays (over and over) while it is true (optional).</summary>
		public string boolParameter;
		/// <summary>The state's tag (optional).</summary>
		public string tag;
		/// <summary>The events it sends, at their time in the clip.</summary>
		public List<AnimatorPlaceholderEvent> events = new List<AnimatorPlaceholderEvent>();
		/// <summary>The objects it keeps active while it plays (inactive otherwise).</summary>
		public List<GameObject> activeChildren = new List<GameObject>();

		public AnimatorPlaceholderClip() { }

		public AnimatorPlaceholderClip(string name, float length, string trigger)
		{
			this.name = name;
			this.length = length;
			this.trigger = trigger;
		}

		public AnimatorPlaceholderClip AddEvent(float time, string message, object argument = null)
		{
			events.Add(new AnimatorPlaceholderEvent { time = time, message = message, argument = argument });
			return this;
		}

		public AnimatorPlaceholderClip KeepActive(GameObject child)
		{
			activeChildren.Add(child);
			return this;
		}
	}

	/// <summary>An animation event: at time (seconds into the clip) the message is sent with its argument (an int, float, string, object or none).</summary>
	[Serializable]
	public class AnimatorPlaceholderEvent
	{
		public float time;
		public string message;
		public object argument;
	}

	public struct AnimatorStateInfo
	{
		internal int fullPath;
		internal int shortName;
		internal int tag;
		internal float normalized;
		internal float lengthValue;
		internal float speedValue;
		internal bool looping;

		public int fullPathHash { get { return fullPath; } }
		public int shortNameHash { get { return shortName; } }
		public int nameHash { get { return fullPath; } }
		public int tagHash { get { return tag; } }
		public float normalizedTime { get { return normalized; } }
		public float length { get { return lengthValue; } }
		public float speed { get { return speedValue; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return looping; } }

		/// <summary>True for the state's name or its full path ("Base Layer.Name").</summary>
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == shortName || h == fullPath; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == this.tag; }
	}

	public struct AnimatorTransitionInfo
	{
		public int nameHash { get { return 0; } }
		public float normalizedTime { get { return 0f; } }
		public bool IsName(string name) { return false; }
	}

	public class Animator : MonoBehaviour
	{
		const string BaseLayer = "Base Layer.";

		public bool applyRootMotion;
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public AnimatorCullingMode cullingMode;
		public RuntimeAnimatorController runtimeAnimatorController;
		public Avatar avatar;
		public bool keepAnimatorControllerStateOnDisable;
		public bool fireEvents = true;
		public bool logWarnings = true;

		List<AnimatorPlaceholderClip> placeholderClips = new List<AnimatorPlaceholderClip>();
		State runtime;

		/// <summary>The parameters and what plays: this Animator's own (a copy made by Instantiate starts afresh, as in Unity).</summary>
		class State
		{
			public Animator owner;
			public Dictionary<int, float> floats = new Dictionary<int, float>();
			public Dictionary<int, int> ints = new Dictionary<int, int>();
			public Dictionary<int, bool> bools = new Dictionary<int, bool>();
			public List<int> pendingTriggers = new List<int>();   // in the order set
			public HashSet<int> triggerIds = new HashSet<int>();
			public AnimatorPlaceholderClip clip;                   // the placeholder clip playing, or null
			public string stateName = "";                           // the state last played ("" = default)
			public float stateLength = 1f;
			public float elapsed;
			public int startFrame = -1;
			public int nextEvent;
			public List<AnimatorPlaceholderEvent> events = new List<AnimatorPlaceholderEvent>();
		}

		State S
		{
			get
			{
				if (runtime == null || !ReferenceEquals(runtime.owner, this)) runtime = new State { owner = this };
				return runtime;
			}
		}

		// ---- the host's side (stand-in API) ----

		/// <summary>Stand-in (not a Unity API): gives this Animator a placeholder clip; its children start inactive.</summary>
		public void AddPlaceholderClip(AnimatorPlaceholderClip clip)
		{
			if (clip == null) return;
			placeholderClips.Add(clip);
			if (S.clip != clip)
				foreach (GameObject child in clip.activeChildren) if (child != null) child.SetActive(false);
		}

		/// <summary>Stand-in (not a Unity API): the placeholder clips given to this Animator.</summary>
		public List<AnimatorPlaceholderClip> PlaceholderClips { get { return placeholderClips; } }

		/// <summary>Stand-in (not a Unity API): the placeholder clip playing now, or null.</summary>
		public AnimatorPlaceholderClip PlayingPlaceholderClip { get { return S.clip; } }

		// ---- parameters ----

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (char ch in name ?? "")
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public void SetTrigger(int id)
		{
			State s = S;
			s.triggerIds.Add(id);
			s.bools[id] = true;
			s.pendingTriggers.Remove(id);
			s.pendingTriggers.Add(id);
		}

		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

		public void ResetTrigger(int id)
		{
			State s = S;
			s.triggerIds.Add(id);
			s.bools[id] = false;
			s.pendingTriggers.Remove(id);
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { S.bools[id] = value; if (!value) S.pendingTriggers.Remove(id); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool b; return S.bools.TryGetValue(id, out b) && b; }

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { S.floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }

		/// <summary>Moves the value toward the target over dampTime, as Unity's damped SetFloat does.</summary>
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(id);
			if (dampTime <= 0f || deltaTime <= 0f) { SetFloat(id, value); return; }
			SetFloat(id, Mathf.Lerp(current, value, Mathf.Clamp01(deltaTime / dampTime)));
		}

		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float f; return S.floats.TryGetValue(id, out f) ? f : 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { S.ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int i; return S.ints.TryGetValue(id, out i) ? i : 0; }

		// ---- states ----

		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
		public bool hasRootMotion { get { return false; } }
		public bool isHuman { get { return false; } }
		public int layerCount { get { return 1; } }
		public float playbackTime { get { return S.elapsed; } set { S.elapsed = value; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		/// <summary>Enters the state of that name (its placeholder clip starts if there is one), from normalizedTime when given.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			string shortName = stateName != null && stateName.StartsWith(BaseLayer) ? stateName.Substring(BaseLayer.Length) : stateName ?? "";
			AnimatorPlaceholderClip clip = placeholderClips.Find(c => c.name == shortName);
			if (clip != null) StartClip(clip);
			else { EndClip(); EnterState(shortName, 1f); }
			if (!float.IsNegativeInfinity(normalizedTime)) S.elapsed = normalizedTime * S.stateLength;
		}

		public void Play(int stateNameHash) { Play(StateName(stateNameHash)); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(StateName(stateNameHash), layer, normalizedTime); }
		public void PlayInFixedTime(string stateName) { Play(stateName); }
		public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Play(stateName); }

		string StateName(int hash)
		{
			foreach (AnimatorPlaceholderClip c in placeholderClips)
				if (StringToHash(c.name) == hash || StringToHash(BaseLayer + c.name) == hash) return c.name;
			return hash == StringToHash(S.stateName) ? S.stateName : "";
		}

		/// <summary>The state last played on the base layer (the default state, "", once a clip has ended).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			State s = S;
			AnimatorPlaceholderClip c = s.clip;
			return new AnimatorStateInfo
			{
				shortName = StringToHash(s.stateName),
				fullPath = StringToHash(BaseLayer + s.stateName),
				tag = StringToHash(c != null ? c.tag ?? "" : ""),
				lengthValue = s.stateLength,
				normalized = s.stateLength > 0 ? s.elapsed / s.stateLength : 0f,
				speedValue = 1f,
				looping = c != null && !string.IsNullOrEmpty(c.boolParameter),
			};
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : null; }
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public bool HasState(int layerIndex, int stateID) { return StateName(stateID) != "" || stateID == StringToHash(""); }

		/// <summary>Back to the default state with parameters cleared.</summary>
		public void Rebind()
		{
			EndClip();
			State s = S;
			s.floats.Clear(); s.ints.Clear(); s.bools.Clear(); s.pendingTriggers.Clear();
			EnterState("", 1f);
		}

		public void Update(float deltaTime) { Advance(deltaTime); }

		// ---- the frame ----

		void LateUpdate()
		{
			float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			Advance(dt);
		}

		/// <summary>Runs the clip playing, then starts the clip of the first pending trigger that has one; other triggers end with the frame.</summary>
		void Advance(float dt)
		{
			State s = S;
			if (s.clip != null)
			{
				if (s.startFrame != Time.frameCount) s.elapsed += dt * speed;
				if (!FireEvents(s)) return;
				if (s.clip != null && s.elapsed >= s.clip.length - 1e-4f)
				{
					AnimatorPlaceholderClip ended = s.clip;
					if (!string.IsNullOrEmpty(ended.boolParameter) && GetBool(ended.boolParameter)) StartClip(ended);
					else { EndClip(); EnterState("", 1f); }
				}
			}
			else if (s.startFrame != Time.frameCount) s.elapsed += dt * speed;

			bool started = false;
			foreach (int id in s.pendingTriggers.ToArray())
			{
				AnimatorPlaceholderClip clip = started ? null : placeholderClips.Find(c => !string.IsNullOrEmpty(c.trigger) && StringToHash(c.trigger) == id);
				if (clip != null)
				{
					s.pendingTriggers.Remove(id);
					s.bools[id] = false;
					StartClip(clip);
					started = true;
				}
				else if (!HasClipForTrigger(id))
				{
					s.pendingTriggers.Remove(id);
					s.bools[id] = false;
				}
			}

			if (!started)
			{
				AnimatorPlaceholderClip c = s.clip;
				if (c != null && !string.IsNullOrEmpty(c.boolParameter) && string.IsNullOrEmpty(c.trigger) && !GetBool(c.boolParameter)) { EndClip(); EnterState("", 1f); }
				if (s.clip == null)
				{
					AnimatorPlaceholderClip byBool = placeholderClips.Find(b => !string.IsNullOrEmpty(b.boolParameter) && GetBool(b.boolParameter));
					if (byBool != null) StartClip(byBool);
				}
			}
			if (s.clip != null && s.startFrame == Time.frameCount) FireEvents(s);
		}

		bool HasClipForTrigger(int id)
		{
			return placeholderClips.Exists(c => !string.IsNullOrEmpty(c.trigger) && StringToHash(c.trigger) == id);
		}

		/// <summary>Sends the events whose time has passed; false when that ended this Animator's life or play.</summary>
		bool FireEvents(State s)
		{
			AnimatorPlaceholderClip clip = s.clip;
			while (s.clip == clip && clip != null && s.nextEvent < s.events.Count && s.events[s.nextEvent].time <= s.elapsed + 1e-4f)
			{
				AnimatorPlaceholderEvent e = s.events[s.nextEvent++];
				if (!fireEvents || string.IsNullOrEmpty(e.message)) continue;
				gameObject.SendMessage(e.message, e.argument, SendMessageOptions.DontRequireReceiver);
				if (IsNull(this) || !isActiveAndEnabled) return false;
			}
			return true;
		}

		void StartClip(AnimatorPlaceholderClip clip)
		{
			State s = S;
			AnimatorPlaceholderClip old = s.clip;
			s.clip = null;
			if (old != null)
				foreach (GameObject child in old.activeChildren)
					if (child != null && !clip.activeChildren.Contains(child)) child.SetActive(false);
			s.clip = clip;
			EnterState(clip.name, clip.length);
			s.events = new List<AnimatorPlaceholderEvent>(clip.events);
			s.events.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (GameObject child in clip.activeChildren) if (child != null) child.SetActive(true);
		}

		void EndClip()
		{
			State s = S;
			AnimatorPlaceholderClip old = s.clip;
			s.clip = null;
			if (old == null) return;
			foreach (GameObject child in old.activeChildren) if (child != null) child.SetActive(false);
		}

		void EnterState(string name, float length)
		{
			State s = S;
			s.stateName = name ?? "";
			s.stateLength = length;
			s.elapsed = 0f;
			s.nextEvent = 0;
			s.startFrame = Time.frameCount;
			s.events = new List<AnimatorPlaceholderEvent>();
		}

		/// <summary>Disabling (or deactivating) an Animator ends its clip and drops its pending triggers.</summary>
		void OnDisable()
		{
			if (runtime == null || !ReferenceEquals(runtime.owner, this)) return;
			EndClip();
			EnterState("", 1f);
			foreach (int id in runtime.pendingTriggers) runtime.bools[id] = false;
			runtime.pendingTriggers.Clear();
		}
	}

	/// <summary>A humanoid avatar asset (art): only its name here.</summary>
	public sealed class Avatar : Object
	{
		public bool isValid { get { return false; } }
		public bool isHuman { get { return false; } }
	}
}
