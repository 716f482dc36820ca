public class Quest
{
	public enum Type
	{
		Moves,
		MovesOneGame,
		DefuseOneGame,
		MetSnipers,
		MetGrenadiers,
		Highscore,
		CarHit,
		WaterHit,
		SniperHit,
		ExplosionHit,
		MinigameSuccess,
		BuyEMP,
		UseFlash,
		SaveOrBuyMoney
	}

	public QuestAttributes QuestAttributes { get; private set; }
	public bool IsActive { get; set; }
	public bool IsCompleted { get; set; }
	public bool IsDone { get; set; }
	public long unlockTime = -1;

	public bool IsUnlocked
	{
		get { return unlockTime == 0; }
	}

	public Quest(QuestAttributes questAttributes)
	{
		QuestAttributes = questAttributes;
	}

	public new Type GetType()
	{
		return QuestAttributes.type;
	}
}
