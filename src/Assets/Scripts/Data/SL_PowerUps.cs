[System.Serializable]
public struct SL_PowerUps
{
	public PowerUp powerup;
	public int index;
}
