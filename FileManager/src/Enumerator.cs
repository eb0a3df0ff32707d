using System;
using System.Collections;

namespace FileManager
{

	/// <summary>
	/// DictionaryHashListの列挙子クラス(IEnumerator)
	/// </summary>
	public class Enumerator : IEnumerator
	{
		private System.Collections.DictionaryEntry[] deArr;
		private int Cursor;

		// コンストラクタ
		public Enumerator(System.Collections.DictionaryEntry[] dearry)
		{
			deArr = dearry;
			Cursor = -1;
		}

		/// <summary>
		/// Resets the enumerator to the beginning of its collection.
		/// </summary>
		void IEnumerator.Reset()
		{
			Cursor=-1;
		}
		
		/// <summary>
		/// Advances the enumerator to the next element of the collection.
		/// </summary>
		/// <returns>True if the enumerator was successfully advanced to the next element; 
		/// False if the enumerator has passed the end of the collection.</returns>
		bool IEnumerator.MoveNext()
		{
			// Cursor stops at Length, so repeated MoveNext calls at the end keep returning false.
			if( Cursor<deArr.Length )
				Cursor++;
			return (Cursor!=deArr.Length);
		}
		
		/// <summary>
		/// Gets the current element in the collection.
		/// By setting the return value as "DictionaryEntry", the value can be obtained by foreach statement.
		/// </summary>
		/// <returns>Current element</returns>
		object IEnumerator.Current
		{
			get
			{
				// Reading Current before the first MoveNext or after the end throws, as
				// IEnumerator requires.
				if( Cursor<0 || Cursor==deArr.Length)
					throw new InvalidOperationException();

				return deArr[Cursor];
			}
		}

	}
}
