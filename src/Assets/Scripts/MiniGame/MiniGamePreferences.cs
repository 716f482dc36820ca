public class MiniGamePreferences : Singleton<MiniGamePreferences>
{
	public int fusesRank, codeLockRank, destroyChipRank, voltageStabilizationRank, cutWireRank;

	bool IsUnlocked(int rank)
	{
		return Singleton<RankPreferences>.Instance.currentRank >= rank;
	}

	public bool isFusesAvailable { get { return IsUnlocked(fusesRank); } }
	public bool isCodeLockAvailable { get { return IsUnlocked(codeLockRank); } }
	public bool isDestroyChipAvailable { get { return IsUnlocked(destroyChipRank); } }
	public bool isVoltageStabilizationAvailable { get { return IsUnlocked(voltageStabilizationRank); } }
	public bool isCutWireAvailable { get { return IsUnlocked(cutWireRank); } }
}
