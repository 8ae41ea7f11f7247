// Stand-in for the AI asset's enemy attack: an attack hurts the player through ConsumePlayerHealth, or,
// while the shield is on, hits the shield instead.
using UnityEngine;

public class NPCAttack : MonoBehaviour
{
	public delegate void PlayerHealth(float damage);
	public static event PlayerHealth ConsumePlayerHealth;

	public float damage = 10;

	public void Attack()
	{
		if (GameConstants.shield_check)
		{
			GpUiManager.instance.shield_health_function();
			return;
		}
		if (ConsumePlayerHealth != null)
			ConsumePlayerHealth(damage);
	}
}
