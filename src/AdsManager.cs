/*
 * Shows a rewarded video through Unity Monetization and, when the viewer watches it to the end,
 * starts the reward coroutine on the scene's RunSpin object. Start initializes the service, and
 * ShowAd then waits for the placement before showing it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;

public class AdsManager : MonoBehaviour
{
	private EconomyManager economyManager;
	private readonly bool testMode = false;
	private string gameId = "YOUR_GAME_ID";
	public string placementId = "rewardedVideo";
	private void Start()
	{
		Monetization.Initialize(gameId, testMode);
	}
	public void ShowAd()
	{
		StartCoroutine(WaitForAd());
	}
	IEnumerator WaitForAd()
	{
		// Polls once per frame with no timeout, so the coroutine keeps waiting for as long as the
		// placement is not ready.
		while (!Monetization.IsReady(placementId))
		{
			yield return null;
		}
		ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

		if (ad != null)
		{
			ad.Show(AdFinished);
		}
	}
	void AdFinished(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			StartCoroutine(FindObjectOfType<RunSpin>().GetReward(true));
		}
		else if(result == ShowResult.Failed)
		{
		}
	}
}
