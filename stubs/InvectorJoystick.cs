// Stand-in for the Invector asset's touch joystick: its axes, stopMovement, and OnPointerUp releasing it.
using UnityEngine;

public class InvectorJoystick : MonoBehaviour
{
	public bool stopMovement;
	public float horizontal, vertical;

	/// <summary>The stick is released: both axes back to 0.</summary>
	public void OnPointerUp(object eventData)
	{
		horizontal = 0f;
		vertical = 0f;
	}
}
