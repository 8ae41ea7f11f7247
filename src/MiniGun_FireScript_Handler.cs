/*
 * Aims and fires the mini-gun from LateUpdate, using a line cast from startPosition to the gun's
 * first child. When the line first hits an Enemy, a scan effect runs for 0.5 seconds before the
 * target counts as locked. While locked, each frame starts a camera shake if none is running,
 * shows the red crosshair, keeps a shell-casing chain going every 0.1 seconds, and raises
 * GunBulletsFired with the hit object. Any frame where the line misses an enemy resets this state,
 * stops the firing sound and stops the gun animation.
 */
using UnityEngine;
using System.Collections;

public class MiniGun_FireScript_Handler : MonoBehaviour
{
	#region DelegatesDeclaration

	public delegate void BulletsFired(GameObject enemy);

	public delegate void ChangeYAxis(int minY,int maxY);

	#endregion

	#region DelegatesCreation

	/// <summary>
	/// Raised once per LateUpdate while the target is locked, so subscribers get one call per frame
	/// rather than per bullet.
	/// </summary>
	public static event BulletsFired GunBulletsFired;

	public static event ChangeYAxis SetYAxis;

	#endregion

	#region CustomMenbers

	public string enemyTag;
	public string envTag;
	RaycastHit hit;
	public GameObject emptyShellSpawn_location;
	public GameObject emptyshells;

	public GameObject bulletTracer;
	public float customFire_delay;
	public float barrelRotationSpeed;
	public bool firing;

	public bool stopping;
	ParticleSystem pst;
	public bool gunStartFiring;
	/// <summary>
	/// once guards the shell coroutine and onceAgain guards the scan coroutine; both are cleared
	/// when the line loses the enemy.
	/// </summary>
	private bool once;

	public Transform startPosition;

	public GameObject scanner;
	public GameObject targetLocked;

	public GameObject greenCrossHair;
	public GameObject redCrossHair;

	public ShakeCamera cam;
	public Material playerMat;

	Color temp;
	bool isTargetLocked;

	bool onceAgain;

	public GameObject gun_object;


	#endregion

	#region UnityCallbackFunctions

	void Start()
	{
	}

	IEnumerator scanTarget()
	{
		scanner.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		scanner.SetActive (false);
		targetLocked.SetActive (true);
		// Clearing onceAgain here does not restart scanning, because isTargetLocked now sends
		// LateUpdate into the firing branch.
		onceAgain = false;
		isTargetLocked = true;
	}

	void LateUpdate()
	{
		// Child 0 is the muzzle end; the line ends there. Hitting nothing resets as hitting
		// something else does. Uses the literal "Enemy" tag, not the enemyTag field.
		if (Physics.Linecast (startPosition.position, transform.GetChild (0).position, out hit) && hit.transform.CompareTag ("Enemy")) {

				gun_object.GetComponent<Animation> ().Play ();
					if (isTargetLocked) {

						if (!cam.isShakeRunning) {
							cam.shakeIntensity = 0.03f;
							cam.DoShake ();
						}

						greenCrossHair.SetActive (false);
						redCrossHair.SetActive (true);

						fireBarrel_Rotation ();
						firing = true;
						stopping = false;
						if (!once) {
							once = true;
							// Started by name, so only one chain runs; it restarts itself every
							// 0.1 seconds while firing stays true.
							StartCoroutine ("spawnEmptyBullets");
						}
						SoundManager.instance.SetMiniGunFiredSound (true);
						ApplyDamage (hit.transform.gameObject);
					} 
				else {
						
						if (!onceAgain)
						{
							onceAgain = true;
							StartCoroutine ("scanTarget");
						}
					}
				
		}
		else {

				greenCrossHair.SetActive (true);
				redCrossHair.SetActive (false);
				isTargetLocked = false;
				scanner.SetActive (false);
				// Stopping by name works because scanTarget was started by name, so a lock
				// interrupted within 0.5 seconds never completes.
				StopCoroutine ("scanTarget");
				targetLocked.SetActive (false);
				onceAgain = false;
				once = false;
				firing = false;
				stopping = true;

				SoundManager.instance.SetMiniGunFiredSound (false);
				gun_object.GetComponent<Animation> ().Stop ();
		}

		Debug.DrawLine (startPosition.position, transform.GetChild (0).position, Color.red);
	}

	IEnumerator spawnEmptyBullets()
	{
		yield return new WaitForSeconds (0.1f);
		// LateUpdate clears firing on a miss, which ends the chain after at most one more wait.
		if (firing) {
			
			Instantiate (emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
			StartCoroutine ("spawnEmptyBullets");
		}

	}

	#endregion

	#region CormmonMethods

	public void fireButton_State(bool check)
	{
		if (check) {
			gunStartFiring = true;
		} else {
			gunStartFiring = false;
		}
	}

	void ApplyDamage(GameObject enemyObject)
	{

		if (!stopping) {
			if (GunBulletsFired != null) {
				GunBulletsFired (enemyObject);
			}
		}
	}

	void fireBarrel_Rotation()
	{
		
	}

	#endregion
}
