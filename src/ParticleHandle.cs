/*
 * Plays particle effects from a pool created in Start, named after this transform, and Init
 * preloads copies of a prefab into it. Each Play overload fills in defaults: position at the
 * origin, recycling on, a 5 s delay and identity rotation. The full overload spawns the effect and
 * can start a coroutine that despawns it later. The float-angle overload also sets the particle
 * start rotation from degrees. Stop despawns at once.
 */
using UnityEngine;
using System.Collections;

public class ParticleHandle : Spawn
{
	public Transform prefabBossExplodeCoins;
	public Transform prefabFreezed;
	
	void Start()
	{
		// Init, Play and Stop all use this pool, so they rely on Start having run.
		pool = CreatePool(transform.name);
	}
	
	public void Init(Transform prefab, int amount)
	{
		CreatePrefab(pool, prefab, amount);
	}
	
	public Transform Play(Transform particle)
	{
		return Play(particle, Vector3.zero);
	}
	
	public Transform Play(Transform particle, Vector3 pos)
	{
		return Play(particle, pos, true);
	}
	
	public Transform Play(Transform particle, Vector3 pos, bool recycle)
	{
		return Play(particle, pos, recycle, 5);
	}
	
	public Transform Play(Transform particle, Vector3 pos, bool recycle, float time)
	{
		return Play(particle, pos, recycle, time, Quaternion.identity);
	}
	
	public Transform Play(Transform particle, Vector3 pos, bool recycle, float time, Quaternion angle)
	{
		// spawn an object from the pool
		Transform obj = pool.Spawn(particle, pos, angle);
		
		// should we despawn the object after a while?
		if(recycle)
			StartCoroutine(Recycle(obj, time));
		
		return obj;
	}
	
	public Transform Play(Transform particle, Vector3 pos, bool recycle, float time, float angle)
	{
		Transform tran = Play(particle, pos, recycle, time);
		
		ParticleSystem particleSystem = tran.GetComponent<ParticleSystem>();
		// Needs a ParticleSystem on the spawned transform, and converts degrees to radians: for
		// example, 90 gives about 1.571.
		particleSystem.startRotation = angle * Mathf.Deg2Rad;
		
		return tran;
	}

	public Transform PlayBossExplodeCoins(Vector3 position)
	{
		return Play(prefabBossExplodeCoins, position);
	}
	
	public Transform PlayFreezed(Vector3 position)
	{
		return Play(prefabFreezed, position);
	}
	
	public void Stop(Transform particle)
	{
		pool.Despawn(particle);
	}
	
	/// <summary>
	/// Returns the effect to the pool after the delay. For example, PlayFreezed uses the default
	/// delay of 5 s.
	/// </summary>
	IEnumerator Recycle(Transform tran, float time)
	{
		yield return new WaitForSeconds(time);
		pool.Despawn(tran);
	}
}
