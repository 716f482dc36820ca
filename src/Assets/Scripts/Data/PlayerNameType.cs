public enum PlayerNameType
{
	none,
	own
}
