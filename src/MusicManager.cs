/*
 * Plays background music through one persistent instance and its AudioSource. Start finds the
 * AudioSource, marks the manager initialized and requests the theme clip. Later PlayClip calls
 * either start a clip at once or, if a different one is playing, flag a fade-out that Update runs
 * until volume reaches zero, after which PlayCurrentClip starts the new clip. The on/off choice is
 * saved in PlayerPrefs under music.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO.Compression;
using System.Collections;

public class MusicManager : MonoBehaviour {


	AudioClip currentClip;
	AudioSource audioSource;
	bool musicEnabled;
	bool fadeOut;
	bool initialized;

	
	private static MusicManager instance = null;
	public static MusicManager Instance {
		get{return instance;}
	}
		

	public bool MusicEnabled {
		get{return musicEnabled;}
	}

	public bool Initialized {
		get{return initialized;}
	}




	/// <summary>
	/// A missing music key counts as enabled; a stored 0 disables, any other value enables.
	/// </summary>
	public void InitializeMusicPref()
	{
		if(!PlayerPrefs.HasKey("music"))//la primera vez se activa la musica
		{
			EnableMusic();
		}
		else 
		{
			if(PlayerPrefs.GetInt("music")==0)
			{
				DisableMusic();
			}
			else
			{
				EnableMusic();
			}
		}
	}

	public void EnableMusic ()
	{
		musicEnabled=true;
		PlayerPrefs.SetInt("music",1);
		audioSource.mute=false;
		musicEnabled=true;
		audioSource.Play();
	}

	public void DisableMusic()
	{
		musicEnabled=false;
		PlayerPrefs.SetInt("music",0);
		audioSource.mute=true;
		musicEnabled=false;
		audioSource.Stop();
	}


	/// <summary>
	/// Looks first in a per-world subfolder such as Music/WorldId/theme, skipping it when the world
	/// id is Default, and falls back to Music/theme when that load returns null.
	/// </summary>
	AudioClip GetClip(string name)
	{
		string clipPath="Music/"+((WorldMapScene.LastWorldId=="Default")?string.Empty:WorldMapScene.LastWorldId+"/")+name;


		AudioClip bgClip =  Resources.Load(clipPath) as AudioClip;
		//if the clip is null means that we didn't find the clip on the folder, so we call the default one
		if(bgClip==null)
		{
			clipPath="Music/"+name;
			bgClip = Resources.Load(clipPath) as AudioClip;
		}
		return bgClip;

	}



	public void PlayClip(string audioClip)
	{
		if(initialized)
		{
			//if there is a clip playing , do fade out
			if(currentClip!=null)
			{
				//if its same clip, do nothing
				if(GetClip(audioClip)!=currentClip)
				{
					// Only currentClip changes here; Update fades the old clip out and then plays
					// currentClip through PlayCurrentClip.
					fadeOut=true;
					currentClip=GetClip(audioClip);
				}
			}
			else if(currentClip==null)
			{
				audioSource.Stop();
				audioSource.volume=1;
				audioSource.clip=GetClip(audioClip);
				currentClip = GetClip(audioClip);
				
				audioSource.Play();
			}
		}

        
		

	}
	

	/// <summary>
	/// Sets a temporary volume for time seconds, then restores full volume; it must be run with
	/// StartCoroutine.
	/// </summary>
	public IEnumerator VolumeDown(float time, float volume)
	{
		audioSource.volume=volume;
		yield return new WaitForSeconds(time);
		audioSource.volume=1f;

	}
	


	void Awake ()
	{
		// Later duplicates destroy themselves, leaving the first instance to persist across
		// scenes.
		if (instance!=null & instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		audioSource=GetComponent<AudioSource>();
		if(audioSource)
		{
			initialized=true;
			PlayClip("theme");
		}
		else
		{
			initialized=false;
		}
	}

	IEnumerator PlayCurrentClip()
	{		

		audioSource.Stop();
		audioSource.volume=1;
		audioSource.clip=currentClip;
		audioSource.Play();
		yield return null;

	}
	

	// Update is called once per frame
	void Update () 
	{
		if(fadeOut)
		{
			if(audioSource.volume >=0f)
			{
				// At 60 frames per second this lowers volume by about 0.05 per frame, a fade of
				// roughly a third of a second.
				audioSource.volume-= Time.deltaTime*3f;
			}
			
			if(audioSource.volume ==0f)
			{
				fadeOut=false;
				StartCoroutine(PlayCurrentClip());
			}
		}

	

	}
}
