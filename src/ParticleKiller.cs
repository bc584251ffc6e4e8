/*
 * Destroys its GameObject once every child particle system and legacy emitter has finished. Start
 * gathers them, inactive ones included, and notes whether any loops or is emitting. Update waits
 * until none is alive or still emitting, then hides the mesh children and schedules the destroy a
 * single time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleKiller : MonoBehaviour
{
	private List<ParticleSystem> _pss;

	private List<ParticleEmitter> _pes;

	private bool _hasLoopParticle;

	private bool _isKilled;

	/// <summary>
	/// Seconds between the particles ending and destruction; Start replaces it with the destroyTime
	/// of a DestroyThisTimed on the same object.
	/// </summary>
	private float _defaultDestroyTime = 5f;

	private void DisableMeshs()
	{
		// Inactive children are included; objects with a MeshParticleRenderer are left active so
		// their particle meshes keep drawing.
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			if (meshRenderer != null && meshRenderer.gameObject.GetComponent<MeshParticleRenderer>() == null)
			{
				meshRenderer.gameObject.SetActive(false);
			}
		}
	}

	private void Start()
	{
		ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		ParticleEmitter[] particleEmitters = GetComponentsInChildren<ParticleEmitter>(true);
		_pss = new List<ParticleSystem>(particleSystems.Length);
		_pes = new List<ParticleEmitter>(particleEmitters.Length);
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			if (particleSystem != null)
			{
				_pss.Add(particleSystem);
				_hasLoopParticle = particleSystem.loop || _hasLoopParticle;
			}
		}
		foreach (ParticleEmitter particleEmitter in particleEmitters)
		{
			if (particleEmitter != null)
			{
				_pes.Add(particleEmitter);
				_hasLoopParticle = particleEmitter.emit || _hasLoopParticle;
			}
		}
		DestroyThisTimed destroyTimed = base.gameObject.GetComponent<DestroyThisTimed>();
		if (destroyTimed != null)
		{
			_defaultDestroyTime = destroyTimed.destroyTime;
		}
	}

	private void Update()
	{
		// IsAlive(true) also checks child systems, and any live one defers everything to a later
		// frame. Once all are dead, the list is cleared so later frames skip this loop.
		for (int i = 0; i < _pss.Count; i++)
		{
			if (_pss[i] != null && _pss[i].IsAlive(true))
			{
				return;
			}
		}
		_pss.Clear();
		for (int j = 0; j < _pes.Count; j++)
		{
			// A legacy emitter counts as running only while emit is on and it has a nonzero
			// emission rate.
			if (_pes[j] != null && _pes[j].emit && (_pes[j].minEmission > 0f || _pes[j].maxEmission > 0f))
			{
				return;
			}
		}
		_pes.Clear();
		// _isKilled keeps the mesh hiding and the timed Destroy from repeating on later frames.
		if (!_isKilled)
		{
			DisableMeshs();
			Object.Destroy(base.gameObject, _defaultDestroyTime);
			_isKilled = true;
		}
	}

	private void OnDisable()
	{
		// With no looping system or emitting emitter, the object is destroyed as soon as it is
		// disabled.
		if (!_hasLoopParticle)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void OnDestroy()
	{
		Object.Destroy(base.gameObject);
	}
}
