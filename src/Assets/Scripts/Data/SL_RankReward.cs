[System.Serializable]
public class SL_RankReward
{
	public PowerUp powerUpType;
	public RankPreferences.RewardType rewardType;
	public int rewardAmount;
}
