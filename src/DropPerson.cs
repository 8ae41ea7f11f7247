using UnityEngine;

/// <summary>
/// The drop spot of the trios levels: tells listeners once that the player has reached it.
/// </summary>
public class DropPerson : MonoBehaviour
{
	bool once;

	public delegate void DropPersonAtPosition();
	/// <summary>
	/// Static, so subscribers hear every instance's drop.
	/// </summary>
	public static event DropPersonAtPosition OnDropingPosition;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("Player") && !once)
		{
			// Set before the call below, so a handler that triggers another enter cannot fire the
			// drop twice.
			once = true;

			if (OnDropingPosition != null)
			{
				OnDropingPosition();
			}
		}
	}
}
