/*
 * Holds the robot's health and turns damage and healing into a 0–1 fraction broadcast through
 * NormalizedHealthLeft. Its other public methods show weapons, toggle flight particles or raise
 * static events for pick-up, person switching, landing and repositioning.
 */
using UnityEngine;

public class HeroControllerExtension : MonoBehaviour {

    public float healthLeft;
    public float totalHealth;

    public GameObject miniGun;
    public GameObject rocketLauncher;
    public GameObject[] flyParticles;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0)==1)
        {
            // Doubling both values keeps the fraction unchanged: 100 of 100 becomes 200 of 200,
            // still 1.0, while doubling how much damage the robot can take.
            healthLeft *= 2;
            totalHealth *= 2;
        }
    }
    public delegate void NormalizedHealth(float value);
    public static event NormalizedHealth NormalizedHealthLeft;

    public delegate void PickedUpPerson();
    public static event PickedUpPerson HasPickedUpPerson;

    public delegate void SwitchPerson();
    public static event SwitchPerson SwitchPersons;

    public delegate void LandingEffect();
    public static event LandingEffect OnLandingEffect;

    public delegate void SetPosition();
    public static event SetPosition OnSetPosition;

    public void ApplyDamage(float damage)
    {
        // Damage is ignored once the level has ended, so late hits do not move the bar after the
        // dialogue opens.
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            healthLeft -= damage;
            if (healthLeft < 0) healthLeft = 0;
            float normalizedHealthLeft = normalizeHealth();
            

            if (NormalizedHealthLeft != null)
                NormalizedHealthLeft(normalizedHealthLeft);
        }
    }

    /// <summary>
    /// totalHealth must be nonzero; for example 30 left of 120 gives 0.25.
    /// </summary>
    float normalizeHealth()
    {
        return healthLeft / totalHealth;
    }

    /// <summary>
    /// Clears the pick-up animation flag on HeroCtrl and switches its animator before raising
    /// OnSetPosition.
    /// </summary>
    public void pickupAnimHandler()
    {
        GetComponent<HeroCtrl>().SetPickUpAnimValue(false);
        GetComponent<HeroCtrl>().ChangeAnimator();
        if (OnSetPosition != null)
            OnSetPosition();
    }

    public void ShowWeaponary()
    {
        miniGun.SetActive(true);
        rocketLauncher.SetActive(true);
    }

    public void HasPickedUp()
    {

        if (HasPickedUpPerson != null)
            HasPickedUpPerson();
        
    }

    public void SwitchPersonInHand()
    {
        if (SwitchPersons != null)
            SwitchPersons();

    }

    public void SetFlyParticles(bool check)
    {
        for (int i = 0; i < flyParticles.Length; i++)
        {
            flyParticles[i].SetActive(check);
        }
    }

    /// <summary>
    /// Healing is capped at totalHealth: 80 of 100 plus 30 gives 100. Unlike ApplyDamage, it is not
    /// blocked after the level ends.
    /// </summary>
    public void AddHealth(float amount)
    {
        if (healthLeft + amount > totalHealth)
            healthLeft = totalHealth;
        else
            healthLeft += amount;
        float normalizedHealthLeft = normalizeHealth();


        if (NormalizedHealthLeft != null)
            NormalizedHealthLeft(normalizedHealthLeft);
    }

    public void HandleLandingEffect()
    {
        if(OnLandingEffect!=null)
        OnLandingEffect();
    }
}
