/*
 * A type with no fields and only an empty constructor.
 */
namespace com.velvotec.api.tokens
{
	public class StackTraceElement
	{
		public StackTraceElement()
		{
		}
	}
}
