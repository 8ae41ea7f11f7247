// Stand-in for the hero asset's camera: only the vertical angle limits that src sets.
using UnityEngine;

public class HeroCamera : MonoBehaviour
{
	public float minAngleY, maxAngleY;
}
