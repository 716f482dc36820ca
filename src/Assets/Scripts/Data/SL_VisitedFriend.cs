[System.Serializable]
public class SL_VisitedFriend
{
	public string fbid;
	public long lastVisited;
}
