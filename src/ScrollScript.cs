/*
 * Slides the material's main texture sideways by speed units for each second of game time.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour
{
	public float speed;
	
	void Update ()
	{
		renderer.material.mainTextureOffset = new Vector2(Time.time*speed, 0);
	}
}
