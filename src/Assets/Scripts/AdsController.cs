using UnityEngine.Advertisements;

public class AdsController : Singleton<AdsController>
{
	public string gameId;
	public string rewardedPlacementId;
	public bool testMode;

	public void RequestVideo()
	{
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(gameId, testMode);
		}
	}

	public bool IsVideoAvailable()
	{
		return Advertisement.IsReady(rewardedPlacementId);
	}

	public void ShowVideo(UiSub uiSub)
	{
		AudioManager audioManager = Singleton<AudioManager>.Instance;
		audioManager.MuteMusic();
		audioManager.MuteSounds();
		Advertisement.Show(rewardedPlacementId, new ShowOptions
		{
			resultCallback = result =>
			{
				audioManager.SetMusic();
				audioManager.SetSounds();
				uiSub.OnBuyFinished(result == ShowResult.Finished);
			}
		});
	}
}
