[System.Serializable]
public class SL_ThemeLetters
{
	public bool[] collected;
	public bool[] notified;
}
