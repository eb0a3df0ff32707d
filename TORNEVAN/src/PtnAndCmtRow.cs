/*
 * Pairs a pattern name with its comment and orders rows by name alone, using culture-sensitive
 * string comparison.
 */
using System;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for PtnAndCmtRow.
	/// </summary>
	internal class PtnAndCmtRow : IComparable
	{
		public string ptn;
		public string cmt;

		public string Ptn
		{
			get { return ptn; }
		}
		public string Cmt
		{
			get { return cmt; }
		}

		public PtnAndCmtRow(string _ptn, string _cmt)
		{
			ptn = _ptn;
			cmt = _cmt;
		}

	    /// <summary>
	    /// Throws on an argument that is not a PtnAndCmtRow.
	    /// </summary>
	    public int CompareTo(object obj)
	    {
	        PtnAndCmtRow obj2 = (PtnAndCmtRow)obj;
	        return	this.ptn.CompareTo (obj2.ptn);
	    }
	}
}
