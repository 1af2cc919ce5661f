/*
 * A coin of the gold counter's count-up (Prefabs/GUI/CoinLand, CoinPort), made by GoldControl when
 * gold was gained. After its flight it adds its share to the counter on CoinIcon, the last coin
 * (named lastCoin) the rest, and goes.
 */
using UnityEngine;
using System.Collections;

public class GoldCoin : MonoBehaviour
{
	public float flightTime = 0.5f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(flightTime);

		GoldControl counter = GameObject.Find("CoinIcon").GetComponent<GoldControl>();
		if (name == "lastCoin")
		{
			counter.LastCountPlus();
		}
		else
		{
			counter.CountPlus();
		}
		Destroy(gameObject);
	}
}
