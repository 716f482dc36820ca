public class MiniGameManager : Singleton<MiniGameManager>
{
	public BaseBomb currentBomb { get; private set; }
	public MiniGame currentMiniGame { get; private set; }
	public int currentDifficulty { get; set; }

	public void Activate(BaseBomb bomb)
	{
		currentBomb = bomb;

		UiScreenMiniGames screen = Singleton<UiManager>.Instance.screenMiniGames;
		switch (bomb.miniGameType)
		{
			case MiniGameType.Fuses:
				currentMiniGame = screen.miniGameFuses;
				break;
			case MiniGameType.CodeLock:
				currentMiniGame = screen.miniGameCodeLock;
				break;
			case MiniGameType.DestroyChip:
				currentMiniGame = screen.miniGameDestroyChip;
				break;
			case MiniGameType.VoltageStabilization:
				currentMiniGame = screen.miniGameVoltageStabilization;
				break;
			case MiniGameType.CutWire:
				currentMiniGame = screen.miniGameCutWire;
				break;
		}

		currentMiniGame.Generate();
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MiniGames, 0f);
	}

	public void Deactivate()
	{
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Game, 0f);
	}
}
