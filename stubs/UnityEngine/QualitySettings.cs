// Stand-in for Unity's UnityEngine.QualitySettings: three named levels, the current one kept.
namespace UnityEngine
{
	public static class QualitySettings
	{
		internal static int level = 2;

		public static string[] names => new[] { "Low", "Medium", "High" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}
}
