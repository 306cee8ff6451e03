using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.utilities.java;
using System;
using System.Numerics;

namespace com.velvotec.api.tokens.token
{
	/// <summary>
	/// This class represents one token. It is used for reading, formatting,
	/// analyzing and writing sql
	/// </summary>
	public partial class Token
	{

		public static int debugCnt;

		// if two tokens are grouped c=together, this class contains info about this
		// group, e.g. length etc.
		protected internal Bracket bracket;
		// if a keyword token is in a sql, sql is initialized and keyword = new
		// sql.setRootToken(this), else sql==null, meaning this token is also in another
		// sql.
		// two different types of sqls, one that knows its rootSql and one that needs
		// to find its rootSql
		protected internal SQL sql;
		private Token sps;
		private Token ddl;
		// tokens text when sql is read
		protected internal string text = null;
		protected internal string textLower = null;
		protected internal TokenList tokenlist;
		protected internal int index; // e.g "BETWEEN" = token ix 1 , "1" = ix 2, "AND" = ix 3.

		// extract the token parameter and collect in function
		public TokenPrimaryIndent ind;
		// for alignment per line - eg alias etc
		public TokenAlign ali;
		public TokenDebug dbg;
		public TokenSpace spa;
		public TokenLinebreak lbr;
		public TokenKeyword key;
		public TokenNow now;
		public TokenRoleToken roleToken;
		public TokenRoleStructure roleStruct;
		public TokenRoleStatement roleStmt;
		public TokenColor color;
		public TokenInput inp;
		public TokenGroup group;
		public Line line;

		// if printToken=false, this token is added by group and is not sent to to
		// output function for writing
		public virtual void setPrintToken(bool b)
		{
			printToken = b;
		}

		public virtual bool isPrintToken()
		{
			return printToken;
		}

		/// <summary>
		/// Starts true and is updated by setText only. setTextUpperCase and setTextLowerCase leave
		/// textLower unchanged.
		/// </summary>
		private bool empty = true; // for nonliange check every token
		private bool printToken = true;

		public Token(TokenList tl)
		{
			initToken(tl);
		}

		public Token(TokenList tl, string s)
		{
			initToken(tl);
			setText(s);
		}

		public virtual Line getLine()
		{
			return line;
		}

		public virtual Token getLastLogical()
		{
			return this.tokenlist.getLastLogical(this);
		}

		public virtual void setLine(Line l)
		{
			line = l;
		}

		/*
		 * three fields tokens are a pair, this is called to move last nonempty token
		 * to previous token in the group. The token that has setIsLastTokenInGr(true)
		 * in TokenGroupStatement
		 */
		public virtual void moveActionsFromLastForTokenInGroup()
		{

			Token lastT = this.tokenlist.getLastNonEmpty(this);

			this.lbr.setNbrOfLinebreaks(0, lastT.lbr.getNbrOfLinebreaksAfterT());
			lastT.lbr.setNbrOfLinebreaks(null, 0);
			this.ind.setPrimaryIndent(lastT.ind.getPrimaryIndent());
			this.ind.setIndent(null, lastT.ind.getIndentLevelsAfterT());
			lastT.ind.setIndent(null, 0);
			this.now.setSpStmtSplitByComma(lastT.now.isSpStmtSplitByComma());
		}

		public virtual bool isFirstOfLine()
		{
			return this == line.getFirstToken();
		}

		public virtual bool isLastOfLine()
		{
			return this == line.getLastTokenOfLine();
		}

		/*
		 * for input tab strings there are linebreaks before each token. first token
		 * has no linebreaks before this, but must have after. e.g. '\n' string {\n}
		 */
		public virtual bool hasLinebreak()
		{
			// Index 1 counts as having a linebreak, since the first real token is preceded only by
			// t0.
			return this.tokenlist.getLastNonEmpty(this).lbr.getNbrOfLinebreaksAfterT() > 0 || this.lbr.getNbrOfLinebreaksBeforeT() > 0 || this.getIndex() == 1;
		}

		public virtual bool checkIfIndent2CursorLaterOnSameLine()
		{
			return this.tokenlist.checkIfIndent2CursorLaterOnSameLine(this);
		}

		public virtual int getNbrOfTokensInGroup()
		{
			if (this.group == null)
				return 0;
			return this.group.getNbrOfTokensInGroup();
		}

		public virtual bool hasNoLinebreak()
		{
			return !hasLinebreak();
		}

		public virtual bool isKeyword()
		{
			return this.key.isKeyword();
		}

		public virtual bool eq(KG kwg)
		{
			return key.eq(kwg);
		}

		public virtual bool eq(KN kn)
		{
			return key.eq(kn);
		}

		public virtual bool eq(params KN[] values)
		{
			return key.eq(values);
		}

		public virtual bool eq(params KG[] values)
		{
			return key.eq(values);
		}

		public virtual bool eq(KG kwg, KN kn)
		{
			return key.eq(kwg) && key.eq(kn);
		}

		public virtual bool isAlso(KG kwg, KN kn)
		{
			return key.isAlso(kwg, kn);
		}

		public virtual bool isAlso(params KG[] values)
		{
			return key.isAlso(values);
		}

		public virtual bool isAlso(params KN[] values)
		{
			return key.isAlso(values);
		}



		/// <summary>
		/// True only for a comma with no blanks on either side between two integers, e.g. "1,000".
		/// If either neighbour's text fails BigInteger.Parse, the result is false.
		/// </summary>
		public virtual bool isNumericComma()
		{
			if (!text.Equals(","))
				return false;
			if (spa.getTotalNbrOfBlanks() > 0)
				return false;
			Token next = getNextNonEmpty();
			if (next.spa.getTotalNbrOfBlanks() > 0)
				return false;
			try
			{
				BigInteger b = BigInteger.Parse(next.getText());
				b = BigInteger.Parse(tokenlist.getLastNonEmpty(this).getText());
				return true;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// A comma in its statement's own bracket can always break. In a nested bracket it can
		/// break only when that bracket surrounds a comma list.
		/// </summary>
		public virtual bool commaInBracketCanGetLinebreak()
		{
			if (this.bracket != null && this.sql != null)
				if (this.sql.getMasterKeyword().getBracket() != bracket)
					return this.bracket.isSurroundsCommaList();
			return true;
		}

		/// <param name="removeLeadingBlanks"> if true; the text of token is added without blanks
		/// between text =
		/// sel.toString or
		/// text + " " + token.toString()
		/// </param>
		public virtual Token concat(Token token, bool removeLeadingBlanks)
		{
			if (TokenDebug.isDebug())
				dbg.addStack(token.getText());
			if (removeLeadingBlanks)
			{
				// removeLeadingBlanks joins texts directly; otherwise the other token's blanks and
				// input linebreaks are kept between them.
				setText(text + token.getText());
			}
			else
			{
				string blanks = StringUtil.repeat(' ', token.spa.getTotalNbrOfBlanks());
				string lbrs = StringUtil.repeat(Environment.NewLine, token.inp.getNbrOfLinebreaks());
				setText(text + lbrs + blanks + token.getText());
			}
			return this;
		}

		public virtual bool eqIgnoreCase(params string[] values)
		{
			foreach (string s in values)
			{
				if (getText().Equals(s,StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <returns> true if token text equals s.
		/// </returns>
		public virtual bool eq(string s)
		{
			return getText().Equals(s);
		}

		public virtual bool notEq(string s)
		{
			return !eq(s);
		}

		public virtual bool notAlso(KN kwn)
		{
			return !isAlso(kwn);
		}

		public virtual bool eqIgnoreCase(string s)
		{
			return getText().Equals(s, StringComparison.OrdinalIgnoreCase);
		}

		public virtual bool eqInFormatZoneIgnoreCase(params string[] values)
		{
			return roleToken.isInFormatZone() && eqIgnoreCase(values);
		}

		public virtual bool eqLc(string s)
		{
			return getTextLower().Equals(s);
		}

		/// <returns> true if lower case token text equals one of the strings.
		/// </returns>
		public virtual bool eqLc(params string[] values)
		{
			foreach (string s in values)
			{
				if (getTextLower().Equals(s))
					return true;
			}

			return false;
		}

		public virtual Bracket getBracket()
		{
			if (this.bracket != null)
				return this.bracket;
			return tokenlist.getZero().b0;
		}

		public virtual int getBracketLevel()
		{
			if (this.bracket != null)
				return this.bracket.getLevel();
			return tokenlist.getZero().b0.getLevel();
		}

		public virtual bool isSameLevelAsMasterSQLKeyword()
		{
			return getBracketLevel() == getMasterKeywordSQL().getBracketLevel();
		}

		public virtual int countNbrCommasSPStatement()
		{
			return this.tokenlist.countNbrCommasSPStatement(this);
		}

		public virtual void setBracket(Bracket b)
		{
			if (TokenDebug.isDebug())
				dbg.addStack("Brix: " + b.getIndex());
			this.bracket = b;
		}

		/// <returns> index starting with 0 to n
		/// </returns>
		public virtual int getIndex()
		{
			return this.index;
		}

		/// <returns> Number of char in Token, including all blanks before token.
		/// </returns>
		public virtual int getLengthWithBlanks()
		{
			return getText().Length + spa.getTotalNbrOfBlanks();
		}

		/// <returns> number of char in token
		/// </returns>
		public virtual int getLengthWithoutBlanks()
		{
			return getText().Length;
		}

		public virtual Bracket getNextBracket()
		{
			if (this.bracket == null)
				return tokenlist.getZero().b0;
			return this.bracket.getNextBracket();
		}

		public virtual Token getNextNonEmpty()
		{
			return this.tokenlist.getNextNonEmpty(this);
		}

		public virtual Token getNextNoBracketNoComment()
		{
			return this.tokenlist.getNextNoBracketNoComment(this);
		}

		public virtual Token getLastNoBracketNoComment()
		{
			return this.tokenlist.getLastNoBracketNoComment(this);
		}

		public virtual Token getLastNonEmpty()
		{
			return this.tokenlist.getLastNonEmpty(this);
		}

		public virtual SQL getSQL()
		{
			if (sql == null)
				return tokenlist.getZero().sql0;
			return sql;
		}

		public virtual Token getMasterKeywordSQL()
		{
			if (sql == null)
				return tokenlist.getZero().t0;
			else
			{
				return sql.getMasterKeyword();
			}
		}

		public virtual void groupTokens(MatchResult matchResult)
		{
			this.tokenlist.groupTokens(this, matchResult);
		}

		public virtual SQL getItsRootSql()
		{
			if (sql == null)
				return tokenlist.getZero().sql0;
			else
			{
				return sql.getRootSQL();
			}
		}

		public virtual void setSQL(SQL s)
		{
			if (TokenDebug.isDebug())
				dbg.addStack("sqlix: " + s.getIndex());
			sql = s;
		}

		/// <returns> original string from open file 
		/// </returns>
		public virtual string getText()
		{
			return text;
		}

		public void initText(string s)
		{
			if (TokenDebug.isDebug())
				dbg.addStack(s);
			setText(s);
		}

		public void setText(string s)
		{
			if (TokenDebug.isDebug())
				dbg.addStack(s);
			this.text = s;
			// Assigning null throws here, since Equals is called on the text.
			this.empty = text.Equals("");
			setTextLower(s);
		}

		public void setTextUpperCase()
		{
			if (TokenDebug.isDebug())
				dbg.addStack("");
			this.text = text.ToUpper();
		}

		public void setTextLowerCase()
		{
			if (TokenDebug.isDebug())
				dbg.addStack("");
			this.text = text.ToLower();
		}

		public void replaceCharsInText(string search, string replace)
		{
			if (TokenDebug.isDebug())
				dbg.addStack(getText() + "s:" + search + "r:" + replace);
			// setText already updates the lower-case text, so the following call repeats it.
			setText(StringUtil.replaceAll(getText(), search, replace));
			setTextLower(this.text);
		}

		public virtual string getTextLower()
		{
			return textLower;
		}

		private void setTextLower(string s)
		{
			this.textLower = s.ToLower();
		}

		public virtual Token searchLastTokenWithKwg(params KG[] kwg)
		{
			return getTokenlist().searchLastTokenWithKwg(this, kwg);
		}

		/// <summary>
		/// The search returns t0 when nothing is found, so comparing with t0 means "found".
		/// </summary>
		public virtual bool belongsToKeywordGroup(params KG[] kwg)
		{
			return searchLastTokenWithKwg(kwg) != getTokenlist().getZero().t0;
		}

		public virtual TokenList getTokenlist()
		{
			return tokenlist;
		}

		public virtual bool isAdjacent()
		{
			return spa.getTotalNbrOfBlanks() == 0 && inp.getNbrOfLinebreaks() == 0;
		}

		public virtual bool isCloseSQLBracket()
		{
			return eq(")") && getBracket().isSurroundsSQL();
		}

		public virtual bool isEmpty()
		{
			return empty;
		}

		public virtual bool isFirstToken()
		{
			return getIndex() == 1;
		}

		public virtual bool isLastToken()
		{
			return tokenlist.hasNoMoreTokens();
		}

		public virtual bool isLocatedBefore(Token t)
		{
			return getIndex() < t.getIndex();
		}

		public virtual bool isNotAdjacent()
		{
			return !isAdjacent();
		}

		public virtual bool isNotEmpty()
		{
			return !empty;
		}

		public virtual bool isNotEq(string s)
		{
			return !text.Equals(s);
		}

		public virtual void setToNull()
		{
			if (TokenDebug.isDebug())
				dbg.addStack("");
			setText("");
		}

		/// <summary>
		/// In qa mode this throws; otherwise it is only recorded when debug is on.
		/// </summary>
		public virtual void logIllegalStateException(string s)
		{
			if (TokenDebug.qa)
				throw new System.InvalidOperationException();
			if (TokenDebug.isDebug())
				dbg.addStack("*** logIllegalStateException ***: " + s);
		}

		public virtual bool startsCommentOnNewLine()
		{
			return roleToken.isStartComment() && (inp.getNbrOfLinebreaks() > 0 || isFirstToken());
		}

		public virtual void setIndex(int i)
		{
			if (TokenDebug.isDebug())
				dbg.addStack(i);
			index = i;
		}

		public virtual Token getSPS()
		{
			if (sps == null)
				return tokenlist.getZero().t0;
			return sps;
		}

		public virtual void setSPS(Token t)
		{
			if (TokenDebug.isDebug())
				if (!t.getText().Equals(""))
					dbg.addStack(t.getIndex() + " " + t.getText());
			sps = t;
		}

		public virtual Token getDDL()
		{
			if (ddl == null)
				return tokenlist.getZero().t0;
			return ddl;
		}

		public virtual void setDDL(Token t)
		{
			if (TokenDebug.isDebug())
				if (!t.getText().Equals(""))
					dbg.addStack(t);
			ddl = t;
		}

		public virtual void setGr(TokenGroup g)
		{
			group = g;
		}

		/// <summary>
		/// Walks backwards through keywords at the same bracket level, stopping at index 1 so t0 is
		/// skipped. BETWEEN is true, AND/OR is false, and only the two nearest keywords are
		/// checked. For "x BETWEEN 1 AND 2", the walk from the AND reaches BETWEEN first.
		/// </summary>
		public virtual bool isLastKeywordTokenSameBrLvlBETWEEN()
		{
			int cnt = 0;
			int ix = getIndex();
			int level = getBracketLevel();
			while (ix > 1)
			{
				ix--;
				Token t = getTokenlist().getTokenArrayList()[ix];
				if (t.isKeyword() && t.getBracketLevel() == level)
				{
					cnt++;
					if (t.eqLc("between"))
						return true;
					if (t.isAlso(KN.AND_OR))
						return false;
					if (cnt >= 2)
						return false;
				}
			}

			return false;
		}
	}
}
