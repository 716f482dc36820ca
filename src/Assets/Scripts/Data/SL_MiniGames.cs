[System.Serializable]
public struct SL_MiniGames
{
	public int tutorialPlayedFuses;
	public int tutorialPlayedCodeLock;
	public int tutorialPlayedDestroyChip;
	public int tutorialPlayedVoltageStabilization;
	public int tutorialPlayedCutWire;
}
