/*
 * Keeps, in creation order, every bracket opened while scanning tokens, along with the current
 * bracket and its nesting level. The constructor opens a root bracket at level 0 for the zero
 * token and stores it as zero.b0. addBracket goes one level deeper, and closeBracket steps back to
 * the nearest earlier bracket with a lower level. Lookups past either end of the list fall back to
 * b0.
 */
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;
using System;
using System.Collections.Generic;

namespace com.velvotec.api.tokens
{
	public class BracketList
	{
        public BracketList(TokenList tl)
		{
			this.list = new List<Bracket>();
			this.zero = tl.getZero();
			// nowBrLevel starts at -1, so this first bracket gets level 0 and becomes the root.
			this.addBracket(zero.t0);
			zero.b0 = this.nowBr;
		}

		
		/// <summary>
		/// Each call nests one level deeper and makes the new bracket current, e.g. root 0, then
		/// "(" at 1, then an inner "(" at 2.
		/// </summary>
		public Bracket addBracket(Token token)
		{
			this.setNowBrLevel(this.getNowBrLevel() + 1);
			this.nowBr = new Bracket(this, token, this.getNowBrLevel());
			this.getList().Add(this.nowBr);
			return this.nowBr;
		}


		/// <summary>
		/// Example: with [b0(0), A(1), B(2)] and B current, the level drops to 1 and the backward
		/// walk returns A.
		/// </summary>
		public virtual Bracket closeBracket()
		{
			this.setNowBrLevel(this.getNowBrLevel() - 1);
			this.nowBr = this.getFirstBrLowerLvl(this.nowBr);
			return this.nowBr;
		}



		/// <summary>
		/// Appends b0 a second time, so the root sits both at index 0 and at the end. IndexOf still
		/// reports 0 for it.
		/// </summary>
		public virtual void finaliseBracketList()
		{
			this.getList().Add(this.getB0());
		}

		protected internal virtual bool isEmpty()
		{
			return this.getList().Count == 0;
		}

		/// <summary>
		/// Uses the first occurrence of the bracket. After the last element the indexer throws, and
		/// b0 is returned instead.
		/// </summary>
		public virtual Bracket getNextBracket(Bracket bracket)
		{
			try
			{
				return this.getList()[list.IndexOf(bracket) + 1];
			}
			catch (ArgumentOutOfRangeException)
			{
				return this.getB0();
			}
		}




		/// <summary>
		/// Walks backwards until it finds a lower level. If it reaches index 0 it returns that
		/// element; a bracket not in the list is returned unchanged because IndexOf gives -1.
		/// </summary>
		public virtual Bracket getFirstBrLowerLvl(Bracket bracket)
		{
			var br = bracket;
			while (list.IndexOf(br) > 0)
			{
				if (br.getLevel() < bracket.getLevel())
				{
					return br;
				}
				else
				{
					br = this.getLastBracket(br);
				}
			}
			return br;
		}

		public virtual Bracket getLastBracket(Bracket bracket)
		{
			// Index 0 or a bracket not in the list both yield b0.
			return list.IndexOf(bracket) > 0 ? this.getList()[list.IndexOf(bracket) - 1] : this.getB0();
		}



		public virtual List<Bracket> getList()
		{
			return this.list;
		}

		public virtual int getSize()
		{
			return this.list.Count;
		}

		public virtual Bracket getLastIndexBracket()
		{
			return this.list[list.Count - 1];
		}

		public virtual int getIndex(Bracket b)
		{
			return this.list.IndexOf(b);
		}

		public virtual Bracket getB0()
		{
			return this.zero.b0;
		}

		public virtual Token getT0()
		{
			return this.zero.t0;
		}

		public virtual void setZero(Zero z)
		{
			this.zero = z;
		}

		public virtual int getNowBrLevel()
		{
			return this.nowBrLevel;
		}

		public virtual void setNowBrLevel(int i)
		{
			this.nowBrLevel = i;
		}

		public virtual Bracket getNowBr()
		{
			return this.nowBr;
		}

		private readonly List<Bracket> list;
		private Zero zero;


		private Bracket nowBr;
		private int nowBrLevel = -1;
	}
}
