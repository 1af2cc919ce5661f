/*
 * Animates a gold counter toward the saved gold amount, but only while the world map scene
 * component is registered. When gold rises, a particle burst plays after about a second and the
 * counter then counts up in steps. When gold falls, the new value shows at once.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class GUIMainCoinPanel : MonoBehaviour
{	
	public TextBox goldCounterGO;
    public ParticleSystem addedCoin;

	private float currentTimePlay = 0;
	private int goldValueCurrent = 0;
	private int goldValue = 0;
	private bool isPlayed = false;

	private float currentTimeToUpdate = 0;
	private float timeToPlay = 1;
	private float timeToUpdateMax = 1;
	private float timeToUpdate = 0.1f;
	private int countAdd = 1;

	void Awake ()
	{
		EventManager.onGoldUpdated += OnGoldUpdated;

        goldValue = ProgressManager.Instance.PlayerDataXml.Gold;
		goldValueCurrent = goldValue;
		UpdateCoinCounter (goldValueCurrent);
	}

	void OnDestroy ()
    {
        EventManager.onGoldUpdated -= OnGoldUpdated;
    }

	void OnGoldUpdated ()
	{
		RecalculateGold ();
    }

	void RecalculateGold ()
	{
		goldValue = ProgressManager.Instance.PlayerDataXml.Gold;

		// Spreads the gap over about one second and is recomputed every frame from what remains.
		// For example, a gap of 1000 gives 0.001 s, which is clamped to 0.02 s with steps of 10,
		// while a gap of 50 gives 0.02 s with steps of 1.
		timeToUpdate = timeToUpdateMax / (goldValue - goldValueCurrent);

		if (timeToUpdate < 0.02f)
		{
			timeToUpdate = 0.02f;

			countAdd = Mathf.Max (1, (goldValue - goldValueCurrent) / 100);
		}
		else
		{
			countAdd = 1;
		}
	}

	void UpdateCoinCounter (int value)
	{
		goldCounterGO.SetText (value.ToString());
		goldCounterGO.RenderText ();
	}

	void Update ()
	{
		if (ProgressManager.Instance.PlayerDataXml.Gold != goldValueCurrent)
		{
			if (ElementManager.Instance.Contains ("WorldMapSceneComponentId"))
			{
				RecalculateGold ();

				// The delay timer runs until the burst plays and the step timer only after that,
				// so counting starts about one second after the change. isPlayed resets once the
				// counter has caught up.
				if (!isPlayed)
				{
					currentTimePlay += Time.deltaTime;
				} else {
					currentTimeToUpdate += Time.deltaTime;
				}

				if (goldValue < goldValueCurrent)
				{
					currentTimeToUpdate = 0;

					UpdateCoinCounter (goldValue);

					goldValueCurrent = goldValue;
				} else {
					if (!isPlayed && currentTimePlay >= timeToPlay)
					{
						currentTimePlay = 0;
						isPlayed = true;

                        addedCoin.Play();
					}

					if (currentTimeToUpdate >= timeToUpdate)
					{
						currentTimeToUpdate = 0;

						goldValueCurrent += countAdd;

						if (goldValueCurrent > goldValue)
						{
							goldValueCurrent = goldValue;
						}
	
						UpdateCoinCounter (goldValueCurrent);
					}
				}
			}
		}
		else
		{
			isPlayed = false;
		}
	}
}
