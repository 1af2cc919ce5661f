/*
 * Sets a trigger on this object's Animator after a delay each time Run is called.
 */
using System.Collections;
using UnityEngine;

public class RunAnimationWithDelay : MonoBehaviour
{
	public string trigger;
	public float delay;

	public void Run()
	{
		StartCoroutine(RunWithDelay());
	}

	IEnumerator RunWithDelay()
	{
		yield return new WaitForSeconds(delay);
		GetComponent<Animator>().SetTrigger(trigger);
	}
}
