[System.Serializable]
public struct SL_Quest
{
	public bool isCompleted;
	public bool isDone;
	public bool isActive;
	public long unlockTime;
}
