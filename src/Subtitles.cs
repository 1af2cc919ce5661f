/*
 * Listens for the subtitle event and puts the sprite named Slogan_ plus the given name on the
 * first child's renderer. After the given delay plus 0.05 s it fires a random animator trigger;
 * Random.Range with int bounds excludes the upper one, so the trigger is Anim1 or Anim2.
 */
using UnityEngine;
using System.Collections;

public class Subtitles : MonoBehaviour {
	public Sprite[] subs;
	GameObject slogan;
	
	void Start () 
	{
		EventManager.showSubtitles += showSubtitles;
		slogan = transform.GetChild(0).gameObject;
	}
	
	void showSubtitles (string subName, float sec)
	{
		foreach (Sprite sprite in subs)
		{
			if(sprite != null && sprite.name == "Slogan_"+subName && slogan != null)
			{
				LORLEZAScaler.SetSprite(slogan.GetComponent<SpriteRenderer>(), sprite);
				StartCoroutine(WaitAndShow(sec+0.05f));
				break;
			}
		}
	}
	
	IEnumerator WaitAndShow (float sec)
	{
		yield return new WaitForSeconds(sec);
		GetComponent<Animator>().SetTrigger("Anim"+Random.Range(1,3));
	}
}
