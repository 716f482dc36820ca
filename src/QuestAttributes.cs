using I2.Loc;

[System.Serializable]
public class QuestAttributes
{
	public Quest.Type type;
	public string title;
	public string description;
	public int target;
	public int rewardBombs;
	public int rewardCoins;
	public int rewardMoney;
	public Currency skipCurrency;
	public int skipPrice;

	public string titleLocalized
	{
		get { return ScriptLocalization.Get(title); }
	}

	public string descriptionLocalized
	{
		get { return string.Format(ScriptLocalization.Get(description), target); }
	}
}
