using System.Collections.Generic;

public class RankPreferences : Singleton<RankPreferences>
{
	public enum RewardType
	{
		PowerUp,
		Coins,
		Money
	}

	[System.Serializable]
	public class CurrencySettings
	{
		public Currency currency;
		public int value;
	}

	[System.Serializable]
	public class PowerUpReward
	{
		public CurrencySettings price;
		public RewardType rewardType;
		public PowerUp type;
		public int rewardAmount;
	}

	[System.Serializable]
	public class Settings
	{
		public int defusedBombs;
		public PowerUpReward[] powerUps;
	}

	public List<Settings> settings = new List<Settings>();

	public int currentRank
	{
		get { return Singleton<GameSettings>.Instance.data.rank; }
	}

	public int rankCount
	{
		get { return settings.Count; }
	}

	public int currentDefusedBombs
	{
		get { return Singleton<GameSettings>.Instance.data.defusedBombs; }
	}

	public void Check(bool save = true)
	{
		if (currentRank < rankCount && currentDefusedBombs >= settings[currentRank].defusedBombs)
		{
			Singleton<GameSettings>.Instance.data.rank++;

			if (save)
			{
				Singleton<GameSettings>.Instance.SaveAll();
			}
		}
	}
}
