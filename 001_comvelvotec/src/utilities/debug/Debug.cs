using System.Reflection;
using System.Text;
using com.velvotec.api;
using com.velvotec.api.tokens.token;

namespace com.velvotec.utilities.debug
{
    public class Debug
    {
        /// <summary>
        /// Lists each token of the formatter's last result with its keyword and the entries its
        /// debug stack recorded while debug was on: number, recording method and its caller, value.
        /// </summary>
        public static string outputDebugInfo(SQLFormatter formatter)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Token t in formatter.getTokenlist().getTokenArrayList())
            {
                if (t.isEmpty())
                {
                    continue;
                }
                sb.Append(t.getIndex()).Append(' ').Append(t.getText()).Append(" [").Append(t.key.getKG()).Append(':').Append(t.key.getKN()).AppendLine("]");
                foreach (TokenDebugStack entry in t.dbg.stack)
                {
                    sb.Append("    ").Append(entry.sequence).Append(' ').Append(method(entry, 2)).Append(" > ").Append(method(entry, 1)).Append(": ").Append(entry.value).AppendLine();
                }
            }
            return sb.ToString();
        }

        private static string method(TokenDebugStack entry, int frame)
        {
            MethodBase m = frame < entry.stackFrame.Length ? entry.stackFrame[frame].GetMethod() : null;
            return m == null ? "" : m.DeclaringType.Name + "." + m.Name;
        }
    }
}
