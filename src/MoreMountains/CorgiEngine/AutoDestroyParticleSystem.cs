/*
 * Destroys its object on the first Update where the ParticleSystem is not playing. It also
 * destroys the parent when DestroyParent is set and a parent exists.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{	
	public class AutoDestroyParticleSystem:MonoBehaviour
	{
		public bool DestroyParent;

		protected ParticleSystem _particleSystem;

		protected virtual void Start()
		{
			_particleSystem=GetComponent<ParticleSystem>();
		}

		protected virtual void Update()
		{
			if (_particleSystem.isPlaying) { return; }
			if((transform.parent!=null) && DestroyParent)
			{
				Destroy(transform.parent.gameObject);
			}
			Destroy(gameObject);	
		}
	}
}
