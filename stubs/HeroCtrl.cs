// Stand-in for the hero asset's controller of the flying hero: flight, combat and carrying state, and the
// animation events of the pick-up, which it calls on HeroControllerExtension at once.
using UnityEngine;

public class HeroCtrl : MonoBehaviour
{
	public delegate void FlyingStopped();
	public static event FlyingStopped RobotFlyingStopped;

	public bool doFly, doCombat;
	public float h, v;
	public bool pickUpAnimValue;
	public bool carrying;

	bool flying;

	/// <summary>Whether the hero flies.</summary>
	public bool PlayerState()
	{
		return flying;
	}

	public void StartFlying()
	{
		flying = true;
		GetComponent<HeroControllerExtension>().SetFlyParticles(true);
	}

	/// <summary>Lands, when it flies: particles off, the landing effect, then RobotFlyingStopped.</summary>
	public void StopFlying()
	{
		if (!flying)
			return;
		flying = false;
		HeroControllerExtension extension = GetComponent<HeroControllerExtension>();
		extension.SetFlyParticles(false);
		extension.HandleLandingEffect();
		if (RobotFlyingStopped != null)
			RobotFlyingStopped();
	}

	/// <summary>Plays the pick-up; its animation events follow in their order.</summary>
	public void PickUpPerson()
	{
		SetPickUpAnimValue(true);
		HeroControllerExtension extension = GetComponent<HeroControllerExtension>();
		extension.SwitchPersonInHand();
		extension.HasPickedUp();
		extension.pickupAnimHandler();
	}

	public void SetPickUpAnimValue(bool value)
	{
		pickUpAnimValue = value;
	}

	/// <summary>Switches to the carrying animator.</summary>
	public void ChangeAnimator()
	{
		carrying = true;
	}

	/// <summary>Back to the normal animator.</summary>
	public void GotoNormalMode()
	{
		carrying = false;
	}
}
