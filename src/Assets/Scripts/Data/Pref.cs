public static class Pref
{
	public static class BoolType
	{
		public const int False = 0, True = 1;
	}
}
