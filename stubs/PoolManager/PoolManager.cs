// Stand-in for PathologicalGames' PoolManager (plain .NET replacement): PoolManager.Pools[name] gives the
// SpawnPool of that name, made on first use on its own GameObject in the current scene. A pool lives in
// the scene in which it was made: when a scene load destroys its GameObject, the next Pools[name] makes
// a new one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>The pools by name.</summary>
	public class SpawnPoolsDict : IEnumerable<KeyValuePair<string, SpawnPool>>
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>The pool of that name; one is made (a GameObject of that name with a SpawnPool) when there is none.</summary>
		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (pools.TryGetValue(key, out pool) && pool != null) return pool;
				return Create(key);
			}
		}

		public int Count { get { Forget(); return pools.Count; } }

		public bool ContainsKey(string poolName) { Forget(); return pools.ContainsKey(poolName); }

		public bool TryGetValue(string poolName, out SpawnPool spawnPool)
		{
			Forget();
			return pools.TryGetValue(poolName, out spawnPool);
		}

		public SpawnPool Create(string poolName)
		{
			GameObject owner = new GameObject(poolName);
			return Create(poolName, owner);
		}

		public SpawnPool Create(string poolName, GameObject owner)
		{
			Forget();
			if (pools.ContainsKey(poolName))
			{
				Debug.LogError("PoolManager: a pool with the name '" + poolName + "' already exists.");
				return null;
			}
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			return pool;
		}

		public bool Destroy(string poolName)
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool)) return false;
			pools.Remove(poolName);
			if (pool != null) Object.Destroy(pool.gameObject);
			return true;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool known;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool)) pools.Remove(pool.poolName);
		}

		/// <summary>Drops the pools whose GameObject is gone (a scene load, or Engine.Reset).</summary>
		void Forget()
		{
			List<string> gone = null;
			foreach (KeyValuePair<string, SpawnPool> p in pools)
				if (p.Value == null) (gone ?? (gone = new List<string>())).Add(p.Key);
			if (gone != null) foreach (string k in gone) pools.Remove(k);
		}

		public IEnumerator<KeyValuePair<string, SpawnPool>> GetEnumerator() { Forget(); return pools.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// A pool of copies: Spawn re-uses a despawned (inactive) copy of that prefab or instantiates one, under
	/// the pool's GameObject, and sends OnSpawned(SpawnPool) to it and its children; Despawn sends
	/// OnDespawned(SpawnPool) and deactivates it.
	/// </summary>
	public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
	{
		public string poolName = "";
		public bool dontReparent;

		// Keyed by reference: a destroyed Transform compares equal to null under Unity's rule.
		readonly Dictionary<Transform, List<Transform>> despawnedByPrefab = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<Transform, int> spawnSerial = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);
		readonly List<Transform> spawned = new List<Transform>();
		int madeCount;
		int spawnCount;

		/// <summary>The pool's GameObject's transform, the parent of the spawned copies.</summary>
		public Transform group { get { return transform; } }

		public int Count { get { Prune(); return spawned.Count; } }

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation, null); }

		public Transform Spawn(Transform prefab, Transform parent) { return Spawn(prefab, prefab.position, prefab.rotation, parent); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, null); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			if (prefab == null) { Debug.LogError("SpawnPool " + poolName + ": the prefab to spawn is null."); return null; }
			Prune();
			Transform inst = null;
			List<Transform> idle;
			if (despawnedByPrefab.TryGetValue(prefab, out idle))
			{
				while (idle.Count > 0 && inst == null)
				{
					inst = idle[0];
					idle.RemoveAt(0);
				}
			}
			if (inst == null)
			{
				inst = Object.Instantiate(prefab, pos, rot);
				inst.name += (++madeCount).ToString("000");
				prefabOf[inst] = prefab;
			}
			Transform newParent = parent != null ? parent : (dontReparent ? null : group);
			if (inst.parent != newParent) inst.SetParent(newParent, true);
			inst.position = pos;
			inst.rotation = rot;
			spawned.Add(inst);
			spawnSerial[inst] = ++spawnCount;
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot, null); }

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) { return Spawn(prefab.transform, pos, rot, parent); }

		public Transform Spawn(GameObject prefab) { return Spawn(prefab.transform); }

		public Transform Spawn(string prefabName) { return Spawn(((GameObject)Resources.Load(prefabName)).transform); }

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(((GameObject)Resources.Load(prefabName)).transform, pos, rot, null); }

		/// <summary>Sends OnDespawned(SpawnPool) to the copy and its children and deactivates it, for the next Spawn of its prefab.</summary>
		public void Despawn(Transform instance)
		{
			if (instance == null) return;
			if (!spawned.Contains(instance))
			{
				Debug.LogError("SpawnPool " + poolName + " (" + name + "): " + instance.name + " hasn't been spawned by this pool.");
				return;
			}
			spawned.Remove(instance);
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			if (!dontReparent && instance.parent != group) instance.SetParent(group, true);
			Transform prefab;
			if (!prefabOf.TryGetValue(instance, out prefab)) return;
			List<Transform> idle;
			if (!despawnedByPrefab.TryGetValue(prefab, out idle)) despawnedByPrefab[prefab] = idle = new List<Transform>();
			idle.Add(instance);
		}

		public void Despawn(Transform instance, Transform parent)
		{
			Despawn(instance);
			if (instance != null && !spawned.Contains(instance)) instance.SetParent(parent, false);
		}

		/// <summary>Despawns the copy after the delay (scaled time), unless it was despawned (or spawned anew) before then.</summary>
		public void Despawn(Transform instance, float seconds)
		{
			if (instance == null) return;
			if (!gameObject.activeInHierarchy || !spawned.Contains(instance)) { Despawn(instance); return; }
			StartCoroutine(DespawnLater(instance, spawnSerial[instance], seconds));
		}

		IEnumerator DespawnLater(Transform instance, int serial, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			int now;
			if (instance != null && spawned.Contains(instance) && spawnSerial.TryGetValue(instance, out now) && now == serial) Despawn(instance);
		}

		public void DespawnAll()
		{
			foreach (Transform t in spawned.ToArray()) Despawn(t);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.Contains(instance) && instance.gameObject.activeInHierarchy;
		}

		/// <summary>Forgets copies that someone destroyed.</summary>
		void Prune()
		{
			spawned.RemoveAll(t => t == null);
			foreach (List<Transform> idle in despawnedByPrefab.Values) idle.RemoveAll(t => t == null);
			List<Transform> gone = null;
			foreach (Transform t in prefabOf.Keys) if (t == null) (gone ?? (gone = new List<Transform>())).Add(t);
			if (gone != null) foreach (Transform t in gone) { prefabOf.Remove(t); spawnSerial.Remove(t); }
		}

		public IEnumerator<Transform> GetEnumerator() { Prune(); return spawned.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
