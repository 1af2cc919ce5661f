/*
 * Plays short voice lines loaded from Resources, either at once, after a delay through coroutines,
 * or as a random numbered variant made by appending an index to a base clip name. Callers queue
 * candidate lines with PlayOneSoundWithPriority and later call PlayChosenSound. That call plays
 * only the highest-ranked queued line, shows a subtitle for some ranks and empties the queue. One
 * instance survives scene loads and later copies destroy themselves, and nothing plays while
 * SoundManager reports sound disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VoiceManager : MonoBehaviour 
{
	public enum voicePriority
	{
		Amazing = 0,
		Excelent,
		Super,
		Impresive,
		Spectecular,
		Awesome,
		Great,
		Use_a_compas,
		Watch_out,
		Beware_of_ghosts,
		Oh_its_a_ghost
	}

	private bool initialized = false;

	private static VoiceManager instance = null;

	/// <summary>
	/// A lower number means a higher rank. A queued clip takes the rank of any key that is a prefix
	/// of its name, so "super2" ranks 3.
	/// </summary>
	public Dictionary<string, int> soundPriorities = new Dictionary<string, int>
	{
		{"amazing", 1}, {"excelent", 2}, {"super", 3}, {"imp", 4}, {"spect", 5}, {"awesome", 6}, {"great", 7}, {"use", 8}, {"watch", 9}, {"beware", 10}, {"oh", 11}
	};

	public List<string> playlist = new List<string>();

	public static VoiceManager Instance
	{
		get { return instance; }
	}
	
	public bool Initialized
	{
		get { return this.initialized; }
	}
	
	void Awake()
	{
		// This runs before the duplicate check and needs an AudioSource on this same object.
		audio.rolloffMode = AudioRolloffMode.Linear;

		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);

			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	private void Start()
	{
		initialized = true;
	}

	private AudioClip GetClip(string name)
	{
		return Resources.Load("Sounds/voices/"+name) as AudioClip;
	}	

	public void PlayOneSound(string clip)
	{
		if(clip != null && SoundManager.Instance.SoundEnabled)
		{
			AudioSource.PlayClipAtPoint(GetClip(clip), Vector3.zero);
		}
	}

	public void PlayOneSound(string clip, float volume)
	{
		if(clip != null && SoundManager.Instance.SoundEnabled)
		{
			AudioSource.PlayClipAtPoint(GetClip(clip), Vector3.zero, volume);
		}
	}

	public void PlayOneSound(float delay, string clip)
	{
		StartCoroutine(PlaySound(clip, delay));
	}

	public void PlayOneSoundWithPriority(string clip)
	{
		// The clip is only stored here; nothing plays until PlayChosenSound runs.
		playlist.Add(clip);
	}

	public void PlayChosenSound(float delay)
	{ 
		if(playlist.Count > 0)
		{
			string chosenClip = playlist[0];
			// The search starts at 11 and uses a strict less-than test, so a clip wins only with a
			// rank below 11; if none qualifies, the first queued clip plays. Example: for
			// ["great2", "super1"], "great2" (7) is picked first and then replaced by "super1"
			// (3), and the subtitle is "Super".
			int chosenRank = 11;
		
			foreach(string clip in playlist)
			{
				foreach(string prefix in soundPriorities.Keys)
				{
					if(clip.StartsWith(prefix) && soundPriorities[prefix] < chosenRank)
					{
						chosenClip = clip;
						chosenRank = soundPriorities[prefix];
					}
				}
			}

			PlayOneSound(delay, chosenClip);

			// Only ranks 2, 3, 4 and 6 show a subtitle, and it uses the same delay as the sound.
			switch (chosenRank)
			{
				case 2:
					EventManager.Instance.ShowSubtitles("Excellent!", delay);
					break;

				case 3:
					EventManager.Instance.ShowSubtitles("Super", delay);
					break;

				case 4:
					EventManager.Instance.ShowSubtitles("Impessive", delay);
					break;

				case 6:
					EventManager.Instance.ShowSubtitles("Awesome", delay);
					break;
			}
			
			// The delayed coroutine already holds its clip name, so clearing the queue here does
			// not affect the pending playback.
			playlist.Clear();
		}
	}

	public void PlayRandomSound(string clip, int min, int max)
	{
		// Random.Range with ints excludes the upper bound, hence max + 1: with min 1 and max 3
		// this plays clip1, clip2 or clip3.
		int index = Random.Range(min, max + 1);

		PlayOneSound(clip+index);
	}

	public void PlayRandomSound(string clip, int min, int max, float delay)
	{	
		StartCoroutine(PlayRandomSoundWithDelay(clip, min, max, delay));
	}

	public void PlayRandomTwoSounds(string clip1, int min1, int max1, string clip2, int min2, int max2)
	{
		// This gives 0 or 1 with equal odds, choosing which of the two clip families plays.
		int who = Random.Range(0, 2);

		if(who == 0)
		{
			int index = Random.Range(min1, max1 + 1);
			
			PlayOneSound(clip1+index);
		}
		else
		{
			int index = Random.Range(min2, max2 + 1);
			
			PlayOneSound(clip2+index);
		}
	}

	public void PlayRandomTwoSounds(string clip1, int min1, int max1, string clip2, int min2, int max2, float delay)
	{	
		int who = Random.Range(0, 2);
		
		if(who == 0)
		{
			StartCoroutine(PlayRandomSoundWithDelay(clip1, min1, max1, delay));
		}
		else
		{
			StartCoroutine(PlayRandomSoundWithDelay(clip2, min2, max2, delay));
		}
	}

	IEnumerator PlayRandomSoundWithDelay(string clip, int min, int max, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		int random = Random.Range(min, max + 1);
		
		PlayOneSound(clip + random);
	}

	IEnumerator PlaySound(string clip, float delay)
	{
		yield return new WaitForSeconds(delay);

		// The sound setting is checked when the delay ends, not when the call was made.
		PlayOneSound(clip);
	}
}
