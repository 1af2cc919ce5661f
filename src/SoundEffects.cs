/*
 * Keeps the last-awakened instance as a static entry point for playing sound clips through two
 * AudioSource components on one object. PlaySound uses the level source if it is idle, otherwise
 * the animal source. It drops the clip when both are busy, when sound is off or when the clip is
 * null.
 */
using UnityEngine;
using System.Collections;

public class SoundEffects : MonoBehaviour {

    public static SoundEffects Instance;
    [HideInInspector]
    public AudioSource animalSound = new AudioSource();
    public AudioSource levelSound = new AudioSource();

    AudioSource[] audioSources = new AudioSource[2];

	void Awake () {
        Instance = this;
        // Needs at least two AudioSource components, and their order on the object decides which
        // one is the animal source and which the level source.
        audioSources = GetComponents<AudioSource>();
        animalSound = audioSources[0];
        levelSound = audioSources[1];
    }
	void Start () {
    }
	
	void Update () {
		
	}
    public void PlaySound(AudioClip clip)
    {
        if (SoundManager.Instance.SoundEnabled && clip!=null)
        {
            if (!levelSound.isPlaying)
            {
                levelSound.clip = clip;
                levelSound.Play();
            }
            else if(!animalSound.isPlaying)
            {
                animalSound.clip = clip;
                animalSound.Play();
            }
        }
      
    }
    /// <summary>
    /// Loops while the application runs, playing any clip assigned to the animal source and
    /// clearing that clip after its length has elapsed.
    /// </summary>
    IEnumerator PlayAnimalSound()
    {
        
        while (Application.isPlaying)
        {
            if (animalSound.clip != null && SoundManager.Instance.SoundEnabled)
            {
                    animalSound.Play();
                if(animalSound.isPlaying)
                    yield return new WaitForSeconds(animalSound.clip.length);
                animalSound.clip = null;
            }
            yield return null;

            
            
        }
    }
    IEnumerator PlayLevelSound()
    {

        while (Application.isPlaying)
        {
            if (SoundManager.Instance.SoundEnabled)
            {
                if (levelSound.clip != null)
                {
                    levelSound.Play();
                }
                yield return new WaitForSeconds(levelSound.clip.length);
                levelSound.clip = null;
            }
            yield return null;
        }
    }
}
