using System;
using System.Collections;
using System.Collections.Specialized;

namespace FileManager
{

	/// <summary>
	/// DictionaryとListの両方の機能を持ったクラス
	/// Dictionaryインターフェースを実装していない。代替機能を実装している。
	/// </summary>
	public class DictionaryHashList : NameObjectCollectionBase
	{
		/// <summary>
		/// The int indexer reuses this one struct; because DictionaryEntry is a value type, each
		/// caller still receives its own copy.
		/// </summary>
		private System.Collections.DictionaryEntry _de = new DictionaryEntry();
	
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public DictionaryHashList()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// ここで初期設定をしておくとインデックス指定でもアクセスできる。
		/// </summary>
		/// <param name="d">IDictionaryインターフェースを実装しているクラスのインスタンスを指定する</param>
		/// <param name="bReadOnly">true:読み込み専用</param>
		public DictionaryHashList(System.Collections.IDictionary d, bool bReadOnly)
		{
			// Every key must be a string; any other key type throws on the cast.
			foreach( System.Collections.DictionaryEntry de in d )
			   this.BaseAdd( (string)de.Key, de.Value );

			// Read-only is set after loading, so the constructor can still add entries; later Add
			// or Remove calls throw.
			this.IsReadOnly = bReadOnly;

		}

		/// <summary>
		/// インデックスプロパティ Item[int]
		/// </summary>
		public System.Collections.DictionaryEntry this[int index]
		{
		    get
		    {
		        _de.Key = this.BaseGetKey(index);
		        _de.Value = this.BaseGet(index);
				return _de;
			}
		}

		/// <summary>
		/// インデックスプロパティ Item[string]
		/// </summary>
		public object this[string key] 
		{ 
			get 
			{
				return this.BaseGet(key);
			}
			set 
			{ 
				// BaseSet replaces the value of an existing key or adds the key when it is not
				// present.
				this.BaseSet(key, value);
			}
		}

		/// <summary>
		/// 全てのKeyを返す
		/// </summary>
		public string[] AllKeys
		{
			get
			{
				return this.BaseGetAllKeys();
			}
		}

		/// <summary>
		/// 全てのValueを返す
		/// </summary>
		public System.Array AllValues
		{
			get
			{
				return this.BaseGetAllValues();
			}
		}

		/// <summary>
		/// 全てのValueを文字列配列で返す
		/// </summary>
		public string[] AllStringValues
		{
			get
			{
				// Throws if any stored value is not a string.
				return (string[])this.BaseGetAllValues( System.Type.GetType("System.String") );
			}
		}

		/// <summary>
		/// KeyがあるかをBoolで返す
		/// </summary>
		public bool HasKeys
		{
			get
			{
				return this.BaseHasKeys();
			}
		}

		/// <summary>
		/// 指定したKeyとValueを追加する
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add( string key, object value )
		{
			// BaseAdd does not reject a duplicate key; the string indexer then returns the first
			// match.
			this.BaseAdd( key, value );
		}

		/// <summary>
		/// 指定したKeyを削除する
		/// </summary>
		/// <param name="key"></param>
		public void Remove( string key )
		{
			this.BaseRemove( key );
		}

		/// <summary>
		/// 指定したIndexのKeyを削除する
		/// </summary>
		/// <param name="index"></param>
		public void Remove( int index )
		{
			this.BaseRemoveAt(index);
		}

		/// <summary>
		/// ディクショナリをクリアにする。
		/// </summary>
		public void Clear()
		{
			this.BaseClear();
		}

		/// <summary>
		/// 指定したKeyがあり、その値がnullでなければTrueを返す。
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsKey(string key)
		{
			// A key whose value is null is reported as absent, the same as a missing key.
			if (this.BaseGet(key) == null)
				return false;
			else
				return true;
		}

		public string GetKey( int index )
		{
			return this.BaseGetKey( index );
		}

		public object GetByIndex( int index )
		{
			return this.BaseGet( index );
		}


	}
}
