using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the scripts that reuse what they spawn through a pool of their own.
/// </summary>
public class Spawn : MonoBehaviour
{
	protected SpawnPool pool;

	/// <summary>
	/// Makes a pool object under this one; spawned objects are its children.
	/// </summary>
	protected SpawnPool CreatePool(string poolName)
	{
		GameObject go = new GameObject(poolName);
		go.transform.SetParent(transform, false);
		return go.AddComponent<SpawnPool>();
	}

	/// <summary>
	/// Makes amount instances of prefab ahead of time, so a later Spawn takes one of them.
	/// </summary>
	protected void CreatePrefab(SpawnPool spawnPool, Transform prefab, int amount)
	{
		List<Transform> made = new List<Transform>();
		for (int i = 0; i < amount; i++)
		{
			made.Add(spawnPool.Spawn(prefab, spawnPool.transform.position, Quaternion.identity));
		}
		foreach (Transform t in made)
		{
			spawnPool.Despawn(t);
		}
	}
}

/// <summary>
/// Instances of prefabs: Spawn takes a despawned one of the same prefab or makes a new one,
/// Despawn hides it for reuse.
/// </summary>
public class SpawnPool : MonoBehaviour
{
	/// <summary>
	/// Spawned objects take the pool's scale (local scale one) instead of the prefab's.
	/// </summary>
	public bool matchPoolScale;
	Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
	Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();

	public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
	{
		List<Transform> free;
		if (!despawned.TryGetValue(prefab, out free))
		{
			free = despawned[prefab] = new List<Transform>();
		}
		Transform instance;
		if (free.Count > 0)
		{
			instance = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			instance = (Transform)Instantiate(prefab);
			instance.SetParent(transform, false);
		}
		if (matchPoolScale)
		{
			instance.localScale = Vector3.one;
		}
		instance.position = position;
		instance.rotation = rotation;
		instance.gameObject.SetActive(true);
		spawned[instance] = prefab;
		return instance;
	}

	public bool IsSpawned(Transform instance)
	{
		return spawned.ContainsKey(instance);
	}

	public void Despawn(Transform instance)
	{
		Transform prefab;
		if (!spawned.TryGetValue(instance, out prefab))
		{
			return;
		}
		spawned.Remove(instance);
		instance.gameObject.SetActive(false);
		despawned[prefab].Add(instance);
	}
}
