namespace com.velvotec.api.helper
{
	/// <summary>
	/// Reaches the global StringHelper from this namespace.
	/// </summary>
	internal static class StringHelper
	{
		public static string[] Split(string text, string regexDelimiter, bool trimTrailingEmptyStrings)
		{
			return global::StringHelper.Split(text, regexDelimiter, trimTrailingEmptyStrings);
		}
	}
}
