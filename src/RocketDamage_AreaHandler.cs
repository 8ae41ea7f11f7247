/*
 * Reacts to objects tagged Rocket that enter this trigger: if isEnemy is set, the parent
 * CharacterDamage takes 200 damage. In both cases the rocket's mesh is hidden, a blast sound plays
 * and the rocket is destroyed one second later.
 */
using System.Collections;
using UnityEngine;

public class RocketDamage_AreaHandler : MonoBehaviour
{

    public bool isEnemy;

    private void OnTriggerEnter(Collider col)
    {
      if (col.transform.CompareTag("Rocket") && isEnemy)
        {
            GetComponentInParent<CharacterDamage>().ApplyDamage(200, Vector3.zero,
                                        Vector3.zero, transform, true, false, null, 0);
            StartCoroutine(DestroyMissile(col.gameObject));           
        }
        else if (col.transform.CompareTag("Rocket"))
        {
            StartCoroutine(DestroyMissile(col.gameObject));
        }
    }

    IEnumerator DestroyMissile(GameObject missile)
    {
        missile.GetComponent<MeshRenderer>().enabled = false;
        SoundManager.instance.PlayBlastSound();
        yield return new WaitForSeconds(1f);
        Destroy(missile);
    }
}
