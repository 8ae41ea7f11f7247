using UnityEngine;

/// <summary>
/// Plays the game's music on musicSource and its effects on fxSource. The two volumes are kept in
/// PlayerPrefs (musicValue, fxValue). Once the level is completed or the player died, the gameplay
/// loops (music, minigun, warning beep) do not start again; stopping them still works.
/// </summary>
public class SoundManager : MonoBehaviour
{
	#region CustomMembers

	public static SoundManager instance;

	public AudioSource musicSource;
	public AudioSource fxSource;

	public AudioClip mainMenuMusic;
	public AudioClip selectionScreenMusic;
	public AudioClip gpMusic;
	public AudioClip cutScene1, cutScene2, cutScene3, cutScene4, cutScene5, cutScene6, cutScene7, cutScene8, cutScene9;

	public AudioClip buttonClickSound;
	public AudioClip blastSound;
	public AudioClip coinSound;
	public AudioClip deathSound;
	public AudioClip dialogueBoxSound;
	public AudioClip levelCompleteSound;
	public AudioClip levelFailSound;
	public AudioClip ouchSound;
	public AudioClip robotDeathSound;
	public AudioClip robotOffSound;
	public AudioClip sparkSound;
	public AudioClip stampSound;
	public AudioClip warningBeepSound;
	public AudioClip miniGunFiredSound;
	public AudioClip rocketFiredSound;

	public float musicValue, soundValue;

	public bool levelCompleted, playerDied;

	/// <summary>
	/// Set when the rocket sound plays; GpUiManager clears it when the rocket button comes back, so
	/// the sound plays once per rocket cycle.
	/// </summary>
	public bool playRocketSoundOnce;

	#endregion

	#region UnityCallbackFunctions

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		// Both volumes default to full on the first start.
		musicValue = PlayerPrefs.GetFloat(MyPlayerPrefs.musicValue, 1);
		soundValue = PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue, 1);
		musicSource.volume = musicValue;
		fxSource.volume = soundValue;
	}

	#endregion

	#region VolumeFunctions

	public void musicValueChanged(float value)
	{
		musicValue = value;
		musicSource.volume = value;
		PlayerPrefs.SetFloat(MyPlayerPrefs.musicValue, value);
	}

	public void soundValueChanged(float value)
	{
		soundValue = value;
		fxSource.volume = value;
		PlayerPrefs.SetFloat(MyPlayerPrefs.fxValue, value);
	}

	#endregion

	#region MusicFunctions

	public void SetMainMenuMusic(bool play)
	{
		SetLoop(musicSource, mainMenuMusic, play);
	}

	public void SetSelectionScreenMusic(bool play)
	{
		SetLoop(musicSource, selectionScreenMusic, play);
	}

	public void SetGp(bool play)
	{
		if (play && GameplayOver())
			return;
		SetLoop(musicSource, gpMusic, play);
	}

	public void SetCutScene1(bool play)
	{
		SetLoop(musicSource, cutScene1, play);
	}

	public void SetCutScene2(bool play)
	{
		SetLoop(musicSource, cutScene2, play);
	}

	public void SetCutScene3(bool play)
	{
		SetLoop(musicSource, cutScene3, play);
	}

	public void SetCutScene4(bool play)
	{
		SetLoop(musicSource, cutScene4, play);
	}

	public void SetCutScene5(bool play)
	{
		SetLoop(musicSource, cutScene5, play);
	}

	public void SetCutScene6(bool play)
	{
		SetLoop(musicSource, cutScene6, play);
	}

	public void SetCutScene7(bool play)
	{
		SetLoop(musicSource, cutScene7, play);
	}

	public void SetCutScene8(bool play)
	{
		SetLoop(musicSource, cutScene8, play);
	}

	public void SetCutScene9(bool play)
	{
		SetLoop(musicSource, cutScene9, play);
	}

	#endregion

	#region OneShotFunctions

	public void PlayButtonClickSound()
	{
		fxSource.PlayOneShot(buttonClickSound);
	}

	public void PlayBlastSound()
	{
		fxSource.PlayOneShot(blastSound);
	}

	public void PlaycoinSound()
	{
		fxSource.PlayOneShot(coinSound);
	}

	public void PlayDeathSound()
	{
		fxSource.PlayOneShot(deathSound);
	}

	public void PlayDialogueBoxSound()
	{
		fxSource.PlayOneShot(dialogueBoxSound);
	}

	public void PlayLevelCompleteSound()
	{
		fxSource.PlayOneShot(levelCompleteSound);
	}

	public void PlayLevelFailSound()
	{
		fxSource.PlayOneShot(levelFailSound);
	}

	public void PlayOuchSound()
	{
		fxSource.PlayOneShot(ouchSound);
	}

	public void PlayRobotDeathSound()
	{
		fxSource.PlayOneShot(robotDeathSound);
	}

	public void PlayStampSound()
	{
		fxSource.PlayOneShot(stampSound);
	}

	/// <summary>
	/// Plays the rocket once per rocket cycle; false does nothing, as a one-shot cannot be stopped
	/// on its own.
	/// </summary>
	public void SetRocketFiredSound(bool play)
	{
		if (play && !playRocketSoundOnce)
		{
			playRocketSoundOnce = true;
			fxSource.PlayOneShot(rocketFiredSound);
		}
	}

	#endregion

	#region EffectLoopFunctions

	public void PlaySparkSound(bool play)
	{
		SetLoop(fxSource, sparkSound, play);
	}

	public void PlayRobotOffSound(bool play)
	{
		SetLoop(fxSource, robotOffSound, play);
	}

	public void PlayWarningBeepSound(bool play)
	{
		if (play && GameplayOver())
			return;
		SetLoop(fxSource, warningBeepSound, play);
	}

	public void SetMiniGunFiredSound(bool play)
	{
		if (play && GameplayOver())
			return;
		SetLoop(fxSource, miniGunFiredSound, play);
	}

	#endregion

	#region HelperFunctions

	bool GameplayOver()
	{
		return levelCompleted || playerDied;
	}

	/// <summary>
	/// true: loops clip on source, unless it is already playing there (the minigun asks every
	/// frame). false: stops source only while clip is its clip, and clears it, so a repeated false
	/// (again every frame from the minigun) leaves one-shots and other clips alone.
	/// </summary>
	void SetLoop(AudioSource source, AudioClip clip, bool play)
	{
		if (play)
		{
			if (source.clip == clip && source.isPlaying)
				return;
			source.clip = clip;
			source.loop = true;
			source.Play();
		}
		else if (source.clip == clip)
		{
			source.Stop();
			source.clip = null;
		}
	}

	#endregion
}
