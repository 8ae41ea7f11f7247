/*
 * A homing rocket: on Start it snapshots every Enemy-tagged object, tweens to a point beyond the
 * launcher, then turns toward the nearest enemy and tweens onto it. When the first enemy in the
 * snapshot is gone, it flies to a RocketDistraction object instead. Any collision spawns an
 * explosion, and an enemy hit raises RocketFired for listeners.
 */
using UnityEngine;
using DG.Tweening;

public class HomingMissile_Launcher : MonoBehaviour {

    public GameObject closestTarget;
    public GameObject rocketLauncher;
    public GameObject explosion;
    public GameObject noTarget;
    public GameObject[] enemiesInScene;
    GameObject closestEnemy;
    public float velocity;
    public bool enemyFound;

    public delegate void RocketLauncherFired(GameObject enemy, HomingMissile_Launcher referenceObject);
    public static event RocketLauncherFired RocketFired;

    // Use this for initialization
    void Start ()
    {        
		// The enemy list is captured once, so enemies spawned later are never targeted.
		enemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");
        rocketLauncher = GameObject.FindWithTag("Launcher");
        noTarget = GameObject.FindGameObjectWithTag("RocketDistraction");
        fireRocket();        

        // With int arguments Random.Range excludes the maximum, so the x factor is always 10, y is
        // 10–12 and z adds 10 or 11 whole units. The x and y offsets are scaled by the frame time,
        // which is about 0.17 units at 60 fps.
        iTween.MoveTo(gameObject, iTween.Hash("x", rocketLauncher.transform.position.x + Random.Range(10, 11) * Time.deltaTime, "y",
              rocketLauncher.transform.position.y + Random.Range(10, 13) * Time.deltaTime, "z", rocketLauncher.transform.position.z + Random.Range(10,12),
             "time", 0.5f, "oncomplete", "onCompletePart1"));             
    }


    /// <summary>
    /// Re-picks the target every frame, but the tween started in onCompletePart1 keeps the
    /// destination it read when it began.
    /// </summary>
    private void LateUpdate()
    {
        fireRocket();
    }


    /// <summary>
    /// Runs when the first 0.5 s tween ends and flies the last second to where the target was at
    /// that moment.
    /// </summary>
    void onCompletePart1()
    {
        transform.LookAt(closestTarget.transform);
        iTween.MoveTo(gameObject, iTween.Hash("x", closestTarget.transform.position.x, "y",
              closestTarget.transform.position.y, "z", closestTarget.transform.position.z,
             "time", 1f));
    }

    void fireRocket()
    {
        // A destroyed first entry sends the rocket to the distraction object; later destroyed
        // entries are skipped when the closest is picked.
        if (enemiesInScene.Length > 0 && enemiesInScene[0] != null)
        {
            closestTarget = findClosestTarget();            
            // Once set, enemyFound stays true even if the rocket later falls back to noTarget.
            enemyFound = true;
        }
        else
        {
            closestTarget = noTarget;
        }
    }

    GameObject findClosestTarget()
    {
        // Compares squared distances to skip the square root; the order is the same, since
        // distances 3 and 4 give 9 and 16.
        float distanceSqr = Mathf.Infinity;
        
        for (int i = 0; i < enemiesInScene.Length; i++)
        {
            if (enemiesInScene[i] == null)
                continue;
            Vector3 directionToTarget = enemiesInScene[i].transform.position - rocketLauncher.transform.position;
            float dSqrToTarget = directionToTarget.sqrMagnitude;
            if (dSqrToTarget < distanceSqr)
            {
                closestEnemy = enemiesInScene[i];
                distanceSqr = dSqrToTarget;
            }
        }

        return closestEnemy;
    }

    /// <summary>
    /// Every collision makes an explosion, and only Enemy-tagged hits also raise RocketFired; the
    /// rocket is not destroyed here, and DestroyGameobject does that when called.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.CompareTag("Enemy"))
        {
            ApplyDamage(col.transform.gameObject);
            CreateExplosion();
        }
        else
        {
            CreateExplosion();
        }
    }

    void ApplyDamage(GameObject enemy)
    {
        // Passes this rocket along with the enemy it hit.
        if (RocketFired != null)
            RocketFired(enemy, this);
    }

    void CreateExplosion()
    {
        Instantiate(explosion, transform.position, transform.rotation);
    }

    public void DestroyGameobject()
    {
        Destroy(gameObject);
    }
}
