/*
 * Holds the formatting instructions attached to a keyword match: line breaks before and after
 * (lbB, lbA), indent levels before and after (indB, indA), and a list of Action flags. A null
 * value means no setting. The setters skip nulls, so an earlier value stays in place. Constructors
 * take the order lbBefore, lbAfter, indentBefore, indentAfter. The static presets follow that
 * order in their names, with n standing for null.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;

namespace com.velvotec.api.parser.regex
{
    public class MatchAction
    {
        private IList<Action> actions = new List<Action>();
        private int? indA;
        private int? indB;
        private int? lbA;
        private int? lbB;
        public MatchAction()
        {
        }

        public MatchAction(int? lbBefore, int? lbAfter, int? indentBefore, int? indentAfter, params Action[] values)
        {
            setLinebreaks(lbBefore, lbAfter);
            setIndentions(indentBefore, indentAfter);
            // Copies the params array into a new list so that addFormat can append to it.
            setActions(new List<Action>(values));
        }

        public MatchAction(params Action[] values)
        {
            setActions(new List<Action>(values));
        }

        public virtual int? getIndA()
        {
            return indA;
        }

        public virtual int? getIndB()
        {
            return indB;
        }

        public virtual int? getLbA()
        {
            return lbA;
        }

        public virtual int? getLbB()
        {
            return lbB;
        }

        /// <summary>
        /// Appends to whatever list getActions returns, so after setActions the list that was
        /// passed in grows.
        /// </summary>
        public virtual void addFormat(Action f)
        {
            getActions().Add(f);
        }

        public void setIndentions(int? nbrIndentLevelsBeforeT, int? nbrIndentLevelsAfterT)
        {
            if (nbrIndentLevelsBeforeT.HasValue)
            {
                setIndB(nbrIndentLevelsBeforeT);
            }

            if (nbrIndentLevelsAfterT.HasValue)
            {
                setIndA(nbrIndentLevelsAfterT);
            }
        }

        /// <summary>
        /// lbBefore is the line break before the keyword and lbAfter the one after it.
        /// </summary>
        public void setLinebreaks(int? lbBefore, int? lbAfter)
        {
            if (lbAfter.HasValue)
            {
                lbA = lbAfter;
            }

            if (lbBefore.HasValue)
            {
                lbB = lbBefore;
            }
        }

        private void setIndA(int? i)
        {
            if (i.HasValue)
            {
                indA = i;
            }
        }

        private void setIndB(int? i)
        {
            if (i.HasValue)
            {
                indB = i;
            }
        }

        public virtual IList<Action> getActions()
        {
            return actions;
        }

        /// <summary>
        /// Stores the reference without copying, so the caller's list and this object share
        /// entries.
        /// </summary>
        public void setActions(IList<Action> a)
        {
            actions = a;
        }

        /// <summary>
        /// Presets are shared static instances, so calling addFormat or a setter on one changes it
        /// for every rule that uses it. ma_1_n_n_1 sets lbB 1 and indA 1 and leaves lbA and indB
        /// null.
        /// </summary>
        public static readonly MatchAction
            ma_1_n_n_1 = new MatchAction(1, null, null, 1);

        public static readonly MatchAction
            ma_1_n_n_n = new MatchAction(1, null, null, null);

        public static readonly MatchAction
            ma_1_1_n_n = new MatchAction(1, 1, null, null);

        public static readonly MatchAction
            ma_n_1_n_1 = new MatchAction(null, 1, null, 1);

        public static readonly MatchAction
            ma_n_1_n_n = new MatchAction(null, 1, null, null);

        public static readonly MatchAction
            ma_0_1_n_n = new MatchAction(0, 1, null, null);

        public static readonly MatchAction
            ma_1_1_n_1 = new MatchAction(1, 1, null, 1);

        /// <summary>
        /// Same values as ma_1_1_n_1, plus the PRIMARY_INDENT_NULL action.
        /// </summary>
        public static readonly MatchAction
            ma_1_1_n_1_IndentNull = new MatchAction(1, 1, null, 1, Action.PRIMARY_INDENT_NULL);
    }
}
