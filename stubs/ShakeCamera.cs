// Stand-in for the camera-shake script: DoShake shakes for shakeDuration seconds, isShakeRunning meanwhile.
using System.Collections;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
	public float shakeIntensity;
	public float shakeDuration = 0.3f;
	public bool isShakeRunning;

	int shakeNumber;

	/// <summary>Starts a shake; a new one started meanwhile runs its own full duration.</summary>
	public void DoShake()
	{
		isShakeRunning = true;
		shakeNumber++;
		StartCoroutine(Shake(shakeNumber));
	}

	IEnumerator Shake(int number)
	{
		yield return new WaitForSeconds(shakeDuration);
		if (number == shakeNumber)
			isShakeRunning = false;
	}
}
