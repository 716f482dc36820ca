[System.Serializable]
public struct SL_Dialogs
{
	public int showed_notification;
	public int showed_rate;
}
