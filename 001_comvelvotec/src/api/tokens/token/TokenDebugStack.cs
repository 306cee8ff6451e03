/*
 * One debug trace entry: the captured stack frames, the logged value and its sequence number.
 */
using System.Diagnostics;

namespace com.velvotec.api.tokens.token
{
	public class TokenDebugStack
	{

		public int sequence;
		public StackFrame[] stackFrame;
		public object value;

		public TokenDebugStack(StackFrame[] stackFrame, object value, int sequence)
		{
			this.sequence = sequence;
			this.stackFrame = stackFrame;
			this.value = value;
		}
	}
}
