// Stand-in for the AI asset's enemy health: ApplyDamage takes hit points; at 0 the enemy dies once,
// EnemyKilled is raised and the NPC is removed (a dead body has no collider).
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
	public delegate void Killed();
	public static event Killed EnemyKilled;

	public float hitPoints = 100;

	bool dead;

	public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion, object hitBody, float force)
	{
		if (dead)
			return;
		hitPoints -= damage;
		if (hitPoints > 0)
			return;
		hitPoints = 0;
		dead = true;
		if (EnemyKilled != null)
			EnemyKilled();
		Destroy(gameObject);
	}
}
