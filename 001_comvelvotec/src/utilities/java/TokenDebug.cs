/*
 * Holds process-wide debug and testing flags and, per instance, a list of captured call stacks.
 * addStack records the current stack with file information, together with the given object and a
 * sequence number, only while debug is on. setDebugOn must therefore come before the calls that
 * should be recorded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using com.velvotec.api.tokens.token;

namespace com.velvotec.utilities.java
{
    public class TokenDebug
    {
        #region Attributes

        public List<TokenDebugStack> stack;

        public static bool debug = false;

        public static bool testing = false;

        public static bool qa = false;

        #endregion Attributes

        #region Constructors and Destructor

        public TokenDebug()
        {
            stack = new List<TokenDebugStack>();
        }

        #endregion Constructors and Destructor

        #region Operations

        public virtual void addStack(object o)
        {
            if (debug)
            {
                StackTrace st = new StackTrace(true);
                // Token.debugCnt is a static counter shared by every instance, so the numbers rise
                // across all TokenDebug objects.
                stack.Add(new TokenDebugStack(st.GetFrames(), o, Token.debugCnt++));
            }
        }


        public static bool isDebug()
        {
            return debug;
        }

        public static void setDebugOff()
        {
            debug = false;
        }

        public static void setDebugOn()
        {
            debug = true;
        }

        public static void setTestingOn()
        {
            testing = true;
        }

        public static bool isTesting()
        {
            return testing;
        }

        #endregion Operations
    }
}
