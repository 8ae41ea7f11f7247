using UnityEngine;

namespace UnityStandardAssets.Effects
{
	/// <summary>
	/// Scales every child particle system once at start.
	/// </summary>
	public class ParticleSystemMultiplier : MonoBehaviour
	{
		// a simple script to scale the size, speed and lifetime of a particle system
		
		public float multiplier = 1;
		
		
		void Start()
		{
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem ps in systems)
			{
				ps.startSize *= multiplier;
				ps.startSpeed *= multiplier;
				// Lifetime scales half as much: multiplier 3 gives a factor of 2.
				ps.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
				// Clearing before Play restarts emission with the new values.
				ps.Clear();
				ps.Play();
			}
		}
	}
}
