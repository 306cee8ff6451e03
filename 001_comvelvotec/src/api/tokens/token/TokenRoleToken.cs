/*
 * Holds the per-token flags that say where a token sits relative to blocks, case constructs,
 * double quotes, frozen zones, line and paragraph comments, literals and token groups, along with
 * plain boolean roles for alias, delimiter and name. Each region is tracked by one status that
 * moves among OUTSIDE, START, INSIDE, END and combined values. The query methods turn that status
 * into start, end or inside answers. Setters for quotes, literals, comments and block ends also
 * raise a shared not-in-format-zone flag, which the format-zone queries read back. Most setters
 * push a debug stack entry onto the owning token when debugging is on.
 */
using com.velvotec.utilities.java;



namespace com.velvotec.api.tokens.token;

/// <summary>
/// <para>Internal detail, tokens roles management. The constructs <CODE>word.isXXXX()</CODE> or
/// <CODE>word.setXXXX()</CODE> are equivalents to <CODE>word.getRole().isXXXX()</CODE> or
/// <CODE>word.getRole().setXXXX()</CODE>.
/// </para>
/// </summary>
/// <seealso cref="Token">
/// </seealso>
public class TokenRoleToken
{
    private bool alias;

    private bool delimiter;

    private bool name;

    /// <summary>
    /// Read back by isNotInFormatZone and, negated, by isInFormatZone.
    /// </summary>
    private bool notInFormatZone;

    // Status indicates for a walk in a token the "value", or the boolean
    // transformations which are allowed.
    private enums.Status inBlock;

    private enums.Status inCase;

    private enums.Status inDoubleQuotes;

    private enums.Status inFrozenZone;

    private enums.Status inLineComment;

    private enums.Status inLiteral;

    private enums.Status inParaComment;

    private enums.Status inTokenGroup;

    /// <summary>
    /// Owning token, reached only through its dbg member and only inside debug checks.
    /// </summary>
    private readonly Token token;

    /// <summary>
    /// Every region status is set to OUTSIDE explicitly, so a fresh token reports being outside
    /// every region whatever numeric value OUTSIDE has; the four boolean roles start false.
    /// </summary>
    internal TokenRoleToken(in Token t)
    {
        token = t;
        inBlock = enums.Status.OUTSIDE;
        inCase = enums.Status.OUTSIDE;
        inDoubleQuotes = enums.Status.OUTSIDE;
        inFrozenZone = enums.Status.OUTSIDE;
        inTokenGroup = enums.Status.OUTSIDE;
        inParaComment = enums.Status.OUTSIDE;
        inLiteral = enums.Status.OUTSIDE;
        inLineComment = enums.Status.OUTSIDE;
    }

    public virtual bool isAlias()
    {
        return alias;
    }
    public virtual void setAlias()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack("");
        alias = true;
    }
    /// <summary>
    /// START_AND_END counts as an end, so a token that both opens and closes a block answers true
    /// to isStartBlock and isEndBlock.
    /// </summary>
    public virtual bool isEndBlock()
    {
        return inBlock == enums.Status.END || inBlock == enums.Status.START_AND_END;
    }
    /// <summary>
    /// True when either the line-comment or the paragraph-comment status ends here;
    /// START_AND_END_PLUS_STAR does not count as an end.
    /// </summary>
    public virtual bool isEndComment()
    {
        return inLineComment == enums.Status.END || inLineComment == enums.Status.START_AND_END || inParaComment == enums.Status.END || inParaComment == enums.Status.START_AND_END;
    }
    public virtual bool isEndDoubleQuotes()
    {
        return inDoubleQuotes == enums.Status.END || inDoubleQuotes == enums.Status.START_AND_END;
    }
    public virtual bool isEndFrozenZone()
    {
        return inFrozenZone == enums.Status.END || inFrozenZone == enums.Status.START_AND_END;
    }
    public virtual bool isEndLineComment()
    {
        return inLineComment == enums.Status.END || inLineComment == enums.Status.START_AND_END;
    }
    public virtual bool isEndLiteral()
    {
        return inLiteral == enums.Status.END || inLiteral == enums.Status.START_AND_END;
    }
    public virtual bool isEndParaComment()
    {
        return inParaComment == enums.Status.END || inParaComment == enums.Status.START_AND_END;
    }
    public virtual bool isEndTokenGroup()
    {
        return inTokenGroup == enums.Status.END || inTokenGroup == enums.Status.START_AND_END;
    }
    /// <summary>
    /// Uses isIn, so opening and closing tokens count as inside, not just INSIDE ones.
    /// </summary>
    public virtual bool isInBlock()
    {
        return isIn(inBlock);
    }
    public virtual bool isInCase()
    {
        return isIn(inCase);
    }
    /// <summary>
    /// Any status other than OUTSIDE qualifies, including START, END, START_AND_END and
    /// START_AND_END_PLUS_STAR.
    /// </summary>
    private static bool isIn(in enums.Status ts)
    {
        return ts != enums.Status.OUTSIDE;
    }
    /// <summary>
    /// Narrower than isIn: only START and INSIDE qualify. For example, a line comment's closing
    /// token (END) answers isInLineComment true but isStartOrInLineComment false.
    /// </summary>
    private static bool isStartOrIn(in enums.Status ts)
    {
        return ts == enums.Status.START || ts == enums.Status.INSIDE;
    }
    public virtual bool isInComment()
    {
        return isInLineComment() || isInParaComment();
    }
    public virtual bool isInDoubleQuotes()
    {
        return isIn(inDoubleQuotes);
    }
    /// <summary>
    /// Because notInFormatZone is only ever raised, this becomes false once any non-format setter
    /// has run and then stays false.
    /// </summary>
    public virtual bool isInFormatZone()
    {
        return !isNotInFormatZone();
    }
    public virtual bool isInFrozenZone()
    {
        return isIn(inFrozenZone);
    }
    public virtual bool isInLineComment()
    {
        return isIn(inLineComment);
    }
    public virtual bool isStartOrInLineComment()
    {
        return isStartOrIn(inLineComment);
    }
    public virtual bool isStartOrInParaComment()
    {
        return isStartOrIn(inParaComment);
    }
    public virtual bool isInLiteral()
    {
        return isIn(inLiteral);
    }
    public virtual bool isStartOrInLiteral()
    {
        return isStartOrIn(inLiteral);
    }
    public virtual bool isInParaComment()
    {
        return isIn(inParaComment);
    }
    public virtual bool isInTokenGroup()
    {
        return isIn(inTokenGroup);
    }
    /// <summary>
    /// True only for INSIDE and END, so the opening token of a group, including a one-token group,
    /// is excluded.
    /// </summary>
    public virtual bool isInTokenGroupNotFirst()
    {
        // FALSE quand commence
        return inTokenGroup == enums.Status.INSIDE || inTokenGroup == enums.Status.END;
    }
    public virtual bool isNotInFormatZone()
    {
        return notInFormatZone;
    }
    public virtual bool isStartBlock()
    {
        return inBlock == enums.Status.START || inBlock == enums.Status.START_AND_END;
    }
    /// <summary>
    /// Only blocks, literals, comments and double quotes count here; frozen zones, token groups and
    /// case constructs are not checked.
    /// </summary>
    public virtual bool isStartNonFormatZone()
    {
        return isStartBlock() || isStartLiteral() || isStartComment() || isStartDoubleQuotes();
    }
    public virtual bool isStartComment()
    {
        return isStartLineComment() || isStartParaComment();
    }
    public virtual bool isStartDoubleQuotes()
    {
        return inDoubleQuotes == enums.Status.START || inDoubleQuotes == enums.Status.START_AND_END;
    }
    public virtual bool isStartFrozenZone()
    {
        return inFrozenZone == enums.Status.START || inFrozenZone == enums.Status.START_AND_END;
    }
    public virtual bool isStartLineComment()
    {
        return inLineComment == enums.Status.START || inLineComment == enums.Status.START_AND_END;
    }
    public virtual bool isStartLiteral()
    {
        return inLiteral == enums.Status.START || inLiteral == enums.Status.START_AND_END;
    }
    public virtual bool isStartParaComment()
    {
        return inParaComment == enums.Status.START || inParaComment == enums.Status.START_AND_END;
    }
    public virtual bool isStartTokenGroup()
    {
        return inTokenGroup == enums.Status.START || inTokenGroup == enums.Status.START_AND_END;
    }
    /// <summary>
    /// Clears only the block status; notInFormatZone keeps whatever value earlier setters gave it.
    /// </summary>
    public virtual void resetInBlockFlags()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack("");
        inBlock = enums.Status.OUTSIDE;
    }
    /// <summary>
    /// Unlike resetInBlockFlags, this reset and resetInLiteralFlags write no debug entry; all three
    /// leave notInFormatZone untouched.
    /// </summary>
    public virtual void resetDoubleQuoteFlags()
    {
        inDoubleQuotes = enums.Status.OUTSIDE;
    }
    public virtual void resetInLiteralFlags()
    {
        inLiteral = enums.Status.OUTSIDE;
    }
    // Sets
    public virtual void setEndBlock()
    {
        // If this token already opened the block, the status becomes START_AND_END and the
        // format-zone flag is left alone. Otherwise it becomes END and the token is marked as
        // outside the format zone. Calling this before setStartBlock gives END, and the later
        // start then overwrites it with START.
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartBlock())
        {
            inBlock = enums.Status.START_AND_END;
        }
        else {
            inBlock = enums.Status.END;
            setInNonFormatZone(true);
        }
    }
    public virtual void setEndDoubleQuotes()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartDoubleQuotes())
        {
            inDoubleQuotes = enums.Status.START_AND_END;
        }
        else {
            inDoubleQuotes = enums.Status.END;
            setInNonFormatZone(true);
        }
    }
    public virtual void setEndFrozenZone()
    {
        // Uses the same start-then-end merge as setEndBlock, but frozen zones never touch
        // notInFormatZone; setEndTokenGroup behaves the same way.
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartFrozenZone())
        {
            inFrozenZone = enums.Status.START_AND_END;
        }
        else
            inFrozenZone = enums.Status.END;
    }
    public virtual void setEndLineComment()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartLineComment())
        {
            inLineComment = enums.Status.START_AND_END;
        }
        else {
            inLineComment = enums.Status.END;
            setInNonFormatZone(true);
        }
    }
    public virtual void setEndLiteral()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartLiteral())
        {
            inLiteral = enums.Status.START_AND_END;
        }
        else {
            inLiteral = enums.Status.END;
            setInNonFormatZone(true);
        }
    }
    /// <summary>
    /// With b true, an opening token becomes START_AND_END; with b false it becomes
    /// START_AND_END_PLUS_STAR, which isStartParaComment and isEndParaComment reject but
    /// isInParaComment accepts. A status already set to START_AND_END_PLUS_STAR by
    /// setStartParaComment(false) fails isStartParaComment, so it is replaced here by END.
    /// </summary>
    public virtual void setEndParaComment(bool b)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(b);
        if (isStartParaComment())
        {
            inParaComment = b ? enums.Status.START_AND_END : enums.Status.START_AND_END_PLUS_STAR;
        }
        else {
            inParaComment = enums.Status.END;
            setInNonFormatZone(true);
        }
    }
    public virtual void setEndTokenGroup()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        if (isStartTokenGroup())
        {
            inTokenGroup = enums.Status.START_AND_END;
        }
        else
            inTokenGroup = enums.Status.END;
    }
    /// <summary>
    /// Overwrites any earlier START or END unconditionally, unlike setEndBlock, which merges with
    /// START; notInFormatZone is not changed.
    /// </summary>
    public virtual void setInBlock()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inBlock = enums.Status.INSIDE;
    }
    /// <summary>
    /// The case setters only overwrite inCase with no merging, so setStartCase followed by
    /// setEndCase leaves END, and isInCase stays true.
    /// </summary>
    public virtual void setStartCase()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inCase = enums.Status.START;
    }
    public virtual void setInCase()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inCase = enums.Status.INSIDE;
    }
    public virtual void setEndCase()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inCase = enums.Status.END;
    }
    public virtual void setInDoubleQuotes()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inDoubleQuotes = enums.Status.INSIDE;
        setInNonFormatZone(true);
    }
    public virtual void setInFrozenZone()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inFrozenZone = enums.Status.INSIDE;
    }
    public virtual void setInLineComment()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inLineComment = enums.Status.INSIDE;
        setInNonFormatZone(true);
    }
    public virtual void setInLiteral()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inLiteral = enums.Status.INSIDE;
        setInNonFormatZone(true);
    }
    /// <summary>
    /// Private, and every caller in this class passes true, so notInFormatZone only ever moves from
    /// false to true for the life of the object.
    /// </summary>
    private void setInNonFormatZone(bool b)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(b);
        notInFormatZone = b;
    }
    /// <summary>
    /// With b false, START_AND_END_PLUS_STAR is stored instead of INSIDE; in either case the token
    /// leaves the format zone.
    /// </summary>
    public virtual void setInParaComment(bool b)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(b);
        inParaComment = b ? enums.Status.INSIDE : enums.Status.START_AND_END_PLUS_STAR;
        setInNonFormatZone(true);
    }
    public virtual void setInTokenGroup()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inTokenGroup = enums.Status.INSIDE;
    }
    public virtual void setStartBlock()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inBlock = enums.Status.START;
    }
    public virtual void setStartDoubleQuotes()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inDoubleQuotes = enums.Status.START;
        setInNonFormatZone(true);
    }
    public virtual void setStartFrozenZone()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inFrozenZone = enums.Status.START;
    }
    public virtual void setStartLineComment()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inLineComment = enums.Status.START;
        setInNonFormatZone(true);
    }
    public virtual void setStartLiteral()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inLiteral = enums.Status.START;
        setInNonFormatZone(true);
    }
    /// <summary>
    /// With b false, START_AND_END_PLUS_STAR is stored at once instead of START, so
    /// isStartParaComment returns false for this token afterwards.
    /// </summary>
    public virtual void setStartParaComment(bool b)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(b);
        inParaComment = b ? enums.Status.START : enums.Status.START_AND_END_PLUS_STAR;
        setInNonFormatZone(true);
    }
    public virtual void setStartTokenGroup()
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(true);
        inTokenGroup = enums.Status.START;
    }
    public virtual bool isDelimiter()
    {
        return delimiter;
    }
    public virtual void setDelimiter(bool b)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(b);
        delimiter = b;
    }
    public virtual bool isName()
    {
        return name;
    }
    /// <summary>
    /// Unlike the other setters, this writes no debug entry, and it takes false so the role can be
    /// cleared, whereas setAlias can only raise alias.
    /// </summary>
    public virtual void setName(bool b)
    {
        name = b;
    }
}
