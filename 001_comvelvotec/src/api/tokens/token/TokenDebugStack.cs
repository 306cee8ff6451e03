using System.Diagnostics;

namespace com.velvotec.api.tokens.token
{
	public class TokenDebugStack
	{

		public int sequence;
		public StackFrame[] stackFrame;
		public object oo;

		/// <summary>
		/// One debug record: the captured frames, the value logged and a sequence number.
		/// </summary>
		public TokenDebugStack(StackFrame[] se, object o, int i)
		{
			this.sequence = i;
			this.stackFrame = se;
			oo = o;
		}
	}
}
