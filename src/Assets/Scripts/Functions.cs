namespace SollaRex
{
	public static class Functions
	{
	}
}
