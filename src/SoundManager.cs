/*
 * Plays short sound effects loaded from Resources "Sounds/" while sound is enabled; the setting is
 * kept in PlayerPrefs "sound".
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private bool initialized = false;
	private bool soundEnabled = false;

	private static SoundManager instance = null;

	public static SoundManager Instance
	{
		get { return instance; }
	}

	public bool Initialized
	{
		get { return initialized; }
	}

	public bool SoundEnabled
	{
		get { return soundEnabled; }
	}

	void Awake()
	{
		// A later copy destroys its own object and returns, so the first instance stays and
		// survives scene loads.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		initialized = true;
	}

	public void InitializeSoundPref()
	{
		// Sound stays off only when the key holds 0; a missing key turns it on and writes 1.
		if (PlayerPrefs.HasKey("sound") && PlayerPrefs.GetInt("sound") == 0)
		{
			soundEnabled = false;
		}
		else
		{
			EnableSound();
		}
	}

	public void EnableSound()
	{
		soundEnabled = true;
		PlayerPrefs.SetInt("sound", 1);
	}

	public void DisableSound()
	{
		soundEnabled = false;
		PlayerPrefs.SetInt("sound", 0);
	}

	public void PlayOneSound(string clip)
	{
		PlayOneSound(clip, 1f);
	}

	public void PlayOneSound(string clip, float volume)
	{
		if (clip != null && soundEnabled)
		{
			// Loads the clip by name from Resources "Sounds/" on each call and plays it at the
			// world origin; the one-argument overload uses volume 1.
			AudioSource.PlayClipAtPoint(Resources.Load("Sounds/" + clip) as AudioClip, Vector3.zero, volume);
		}
	}
}
