/*
 * Plays an idle animation or a particle burst on a board item at random intervals, choosing which
 * by the ItemBase type on the same object. Update accumulates frame time until the current
 * interval passes, triggers the effect for that type, and picks a new interval. It then starts a
 * coroutine that hides the effect object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class RandomBlikEffect : MonoBehaviour{
    public float minTime = 1;
    public float maxTime = 50;
    public GameObject effect;
    ParticleSystem particle;
    float currentTime=0;
    float blinkTime = 2;

    void Start () {
        // With the default values the first interval is a random float from 1 to 50 seconds.
        blinkTime = Random.Range(minTime, maxTime);
	
        if (effect != null)
        {
            // The effect starts hidden, and its ParticleSystem is cached for the Gem case.
            effect.SetActive(false);
            particle = effect.GetComponent<ParticleSystem>();
        }
    }

    IEnumerator DeActiveEffect()
    {
        yield return new WaitForSeconds(2);
        if (effect != null)
            effect.SetActive(false);
    }

	void Update () {
	    currentTime+=Time.deltaTime;
        if (currentTime >= blinkTime )
        {
            switch (GetComponent<ItemBase>().Type)
            {
                case en_ItemsTypes.Dune:
                    if (!animation.isPlaying)
                    {
                        // Items scaled to half size or less skip the idle animation; every
                        // animated case uses the same check, and none restarts an animation
                        // already playing.
                        if (transform.localScale.x > 0.5f)
                            animation.Play("animIdle_Flower");
                    }
                    break;
                case en_ItemsTypes.Ruins:
                    if (!animation.isPlaying)
                    {
                        if (transform.localScale.x > 0.5f)
                            animation.Play("animIdle_Ruin");
                    }
                    break;
                case en_ItemsTypes.Grass:
                    if (!animation.isPlaying)
                    {
                         if (transform.localScale.x > 0.5f)
                            animation.Play("animIdle_Mushroom");
                    }
                    break;
                case en_ItemsTypes.Gem:
                    if (effect != null)
                    {
                        effect.SetActive(true);
                        particle.Play();
                    }
                    
                    break;
                case en_ItemsTypes.Tree:
                    if (!animation.isPlaying)
                    {
                        if (transform.localScale.x > 0.5f)
                            animation.Play("animIdle_Leaf");
                    }
                    break;
                default:
                    break;
            }
            currentTime = 0;
            blinkTime = Random.Range(minTime, maxTime);
            // Started on every trigger, even for types that have no effect object.
            StartCoroutine(DeActiveEffect());


        }

	}
}
