[System.Serializable]
public struct SL_Characters
{
	public int bought;
	public int checkpointCounter;
	public bool bigSaleShowed;
	public bool isNotified;
}
