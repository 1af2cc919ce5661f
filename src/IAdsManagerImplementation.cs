/*
 * Contract for an ads back end: it is started with the ad list, updated, destroyed, and told when
 * an ad shows or fails.
 */
using System.Collections;
using System.Collections.Generic;

public interface IAdsManagerImplementation
{
	IEnumerator Start(List<AdsItem> adsList);

	void Destroy();

	void Update();

	void AfterAdShowAction(AdsItem adItem);

	void AfterFailedShowAction();

	bool CheckAvailableDayAds();

	double MaxTimeAds
	{
		get;
	}

	int MovesFromAdsCount
	{
		get;
	}
}
