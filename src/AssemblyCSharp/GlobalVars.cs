/*
 * Mutable game-wide timing values; TIME_LIMIT starts equal to TIME_LIMIT_PUBLIC, which is 60.
 */
namespace AssemblyCSharp
{
	public static class GlobalVars
	{
		public static float TIME_LIMITUp = 10f;
		public static float TIME_LIMIT_PUBLIC = 60f;
		public static float TIME_LIMIT = TIME_LIMIT_PUBLIC;
		public static float FEVER_DURATION = 31.0f;
	}
}
