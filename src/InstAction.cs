/*
 * Handles taps on map decorations. Start disables the collider until the player reaches a required
 * level. Cloud objects, marked by the "Chmura_move" event name, delay showing their sprite. A tap
 * slides a cloud off screen or fires an animator trigger, then plays a sound. It also records the
 * element id in the dot-separated PlayerPrefs "ElementsFound" list and shows a particle effect.
 */
using UnityEngine;
using System;
using System.Collections;

public class InstAction : MonoBehaviour
{
	private Animator animator;

	public string eventName;
	public string soundName;
	public int NeedLevelReached;
    public int elemId;
    public bool childParticle;
    public GameObject particle;
    public float particleLifetime;
	public bool secondVariant = true;
	private BoxCollider2D myCollider;
	private Vector3 virtualPosition;

	void Start ()
	{
		myCollider = GetComponent<BoxCollider2D>();
		animator = GetComponent<Animator>();

		// Example: with NeedLevelReached 5 and last available level Id 4, the collider is off and
		// the object ignores taps.
		if (NeedLevelReached > ProgressManager.Instance.FindLastAvailableLevel().Id)
			myCollider.enabled = false;

		if (eventName == "Chmura_move")
		{
			StartCoroutine("GetPos");
		}
	}
	
	IEnumerator GetPos()
	{
		virtualPosition= transform.position;
		
		// The sprite renderer is enabled about 0.12 seconds after Start.
		yield return new WaitForSeconds(0.1f);
		
		virtualPosition+= transform.parent.transform.parent.position;

		yield return new WaitForSeconds(0.02f);

		GetComponent<SpriteRenderer>().enabled = true;
	}

	void OnMouseDown ()
	{
		if (eventName == "Chmura_move")
		{
			// The collider is disabled first, so a cloud reacts to only one tap.
			myCollider.enabled = false;
			
			int direction = 1;
			
			// Clouds right of x = 0 slide to x = 11, and all others slide to x = -11. y and z stay
			// unchanged.
			if (transform.position.x>0)
			{
				direction = 1;
			}
			else 
			{
				direction = -1;
			}
			
			Holoville.HOTween.TweenParms paramPosCloud = new Holoville.HOTween.TweenParms().Prop("position", new Vector3(11*direction,
			                                                                                                              transform.position.y,
			                                                                                                              transform.position.z)).
				Ease(Holoville.HOTween.EaseType.EaseInBack);
			Holoville.HOTween.HOTween.To(transform, 1.5f, paramPosCloud);
		}
		else if (eventName != string.Empty)
		{
			animator.SetTrigger(eventName);
		}

		if (soundName != string.Empty)
		{
			SoundManager.Instance.PlayOneSound(soundName);
		}
		
		// The list looks like ".3.37". A trailing dot is added and ".id." is searched, so id 3 is
		// not mistaken for 37. For example, ".3.37." contains ".37." but not ".7.".
		if(!(PlayerPrefs.GetString("ElementsFound")+".").Contains("."+elemId+"."))
		{
			PlayerPrefs.SetString("ElementsFound", PlayerPrefs.GetString("ElementsFound")+"."+elemId);
		}

        if (particle != null)
        {
            // A child particle is switched on for particleLifetime. Otherwise a new instance is
            // spawned at this object and destroyed after particleLifetime.
            if (childParticle)
            {
                StartCoroutine(ShowParticle());
            }
            else
            {
                GameObject particleInstance = Instantiate(particle, transform.position, Quaternion.identity) as GameObject;
                Destroy(particleInstance, particleLifetime);
            }
        }
	}
    IEnumerator ShowParticle()
    {
        // A tap while the particle is already active does nothing here, so overlapping taps don't
        // restart its timer.
        if (!particle.activeSelf)
        {
            particle.SetActive(true);
            yield return new WaitForSeconds(particleLifetime);
            particle.SetActive(false);
        }
            
    }

	
}
