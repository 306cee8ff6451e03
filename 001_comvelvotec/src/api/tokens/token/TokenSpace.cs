/*
 * Keeps two blank counts for a token, a base count and an alignment count, and reports their sum
 * as its total spacing. Every change to the base count goes through setNbrOfBlanks, which clamps
 * it at zero, while the alignment count is adjusted directly with no clamping. When debugging is
 * on, each change pushes a before/after trace onto the owning token's debug stack.
 */
using com.velvotec.utilities.java;

using System;

namespace com.velvotec.api.tokens.token;

/// <summary>
/// <para>Internal detail, management of the number of blanks of a token.
/// </para>
/// </summary>
/// <seealso cref="Token">
/// </seealso>
public class TokenSpace
{
    private int nbrOfBlanks;
    private int nbrOfBlanksAlign;
    private readonly Token token;
    public TokenSpace(Token t)
    {
        token = t;
    }
    /// <summary>
    /// Goes through setNbrOfBlanks, so a negative i that would cross zero is clamped: 3 plus -5
    /// gives 0, not -2.
    /// </summary>
    public virtual void addNbrOfBlanks(int i)
    {
        setNbrOfBlanks(getNbrOfBlanks() + i);
        if (TokenDebug.isDebug())
            this.token.dbg.addStack("+" + i + "=" + getNbrOfBlanks().ToString());
    }
    public virtual void reduceNbrOfBlanks(int i)
    {
        // The old count is captured as text first so the debug entry can read, for example, 2-5=0
        // after clamping.
        System.String a = getNbrOfBlanks().ToString();
        setNbrOfBlanks(getNbrOfBlanks() - i);
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(a + "-" + i + "=" + getNbrOfBlanks().ToString());
    }
    /// <summary>
    /// The alignment part is never clamped, so a negative alignment can pull the total below the
    /// base count, even below zero.
    /// </summary>
    public virtual int getTotalNbrOfBlanks()
    {
        return nbrOfBlanks + nbrOfBlanksAlign;
    }
    public virtual int getNbrOfBlanks()
    {
        return nbrOfBlanks;
    }
    // Sets minimum 0
    public virtual void setNbrOfBlanks(int i)
    {
        int a = i;
        if (i < 0)
        {
            a = 0;
        }
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(a);
        nbrOfBlanks = a;
    }
    /// <summary>
    /// Only raises the count: with 2 blanks, i=5 gives 5 and i=1 keeps 2; a negative i is treated
    /// as 0 before the comparison.
    /// </summary>
    public virtual void setNbrOfBlanksMax(int i)
    {
        int a = i;
        if (i < 0)
        {
            a = 0;
        }
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(getNbrOfBlanks().ToString() + "->" + a);
        setNbrOfBlanks(System.Math.Max(a, getNbrOfBlanks()));
    }
    /// <summary>
    /// Only lowers the count: with 4 blanks, i=2 gives 2 and i=9 keeps 4; a negative i becomes 0
    /// and so resets the count to 0.
    /// </summary>
    public virtual void setNbrOfBlanksMin(int i)
    {
        int a = i;
        if (i < 0)
        {
            a = 0;
        }
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(getNbrOfBlanks().ToString() + "->" + a);
        setNbrOfBlanks(System.Math.Min(a, getNbrOfBlanks()));
    }
    public virtual int getNbrOfBlanksAlign()
    {
        return nbrOfBlanksAlign;
    }
    public virtual void setNbrOfBlanksAlign(int i)
    {
        if (TokenDebug.isDebug())
            this.token.dbg.addStack(getNbrOfBlanks().ToString() + "->" + i);
        nbrOfBlanksAlign = i;
    }
    public virtual void addNbrOfBlanksAlign(int i)
    {
        nbrOfBlanksAlign += i;
        if (TokenDebug.isDebug())
            this.token.dbg.addStack("+" + i + "=" + getNbrOfBlanksAlign().ToString());
    }
    public virtual void reduceNbrOfBlanksAlign(int i)
    {
        nbrOfBlanksAlign -= i;
        if (TokenDebug.isDebug())
            this.token.dbg.addStack("-" + i + "=" + getNbrOfBlanksAlign().ToString());
    }
}
