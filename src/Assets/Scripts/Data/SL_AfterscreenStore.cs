[System.Serializable]
public struct SL_AfterscreenStore
{
	public CompleteProject.Purchaser.Type type;
	public int showCountCoins;
	public int showCountMoney;
	public int showCountConvertGear;
	public int showCountInAppGear;
}
