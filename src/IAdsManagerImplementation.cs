/*
 * Contract for an ads back end: it is started with the ad list, updated, destroyed, and told when
 * an ad shows or fails.
 */
using System.Collections;
using System.Collections.Generic;

public interface IAdsManagerImplementation
{
	IEnumerator Start(List<AdsItem> t_AdsList);

	void Destroy();

	void Update();

	void AfterAdShowAction(AdsItem t_AdItem);

	void AfterFailedShowAction();

	bool CheckAvalibleDayAds();

	double MaxTimeAds
	{
		get;
	}

	int MovesFromAdsCount
	{
		get;
	}
}
