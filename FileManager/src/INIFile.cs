using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace FileManager
{
	/// <summary>
	/// INIFile holds an INI document in memory. Categories and keys keep the order of the file
	/// or of insertion, and names are kept as written, so a name that is a single blank stays " ".
	/// </summary>
	public class INIFile
	{
		/// <summary>
		/// Category name -> OrderedDictionary of key -> value, in file order
		/// </summary>
		private OrderedDictionary _categories;

		/// <summary>
		/// Constructor
		/// Creates an empty document.
		/// </summary>
		public INIFile()
		{
			_categories = new OrderedDictionary();
		}

		/// <summary>
		/// Reads an INI file. Lines outside a category and lines without '=' are skipped.
		/// </summary>
		/// <param name="fileName">file path name</param>
		/// <returns>the document read</returns>
		public static INIFile ReadIni(string fileName)
		{
			INIFile ini = new INIFile();
			string category = null;
			foreach (string line in File.ReadAllLines(fileName, Encoding.Default))
			{
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					category = line.Substring(1, line.Length - 2);
					ini.AddCategory(category);
				}
				else if (category != null && line.IndexOf('=') >= 0 && !line.StartsWith(";"))
				{
					int pos = line.IndexOf('=');
					ini.AddValue(category, line.Substring(0, pos), line.Substring(pos + 1));
				}
			}
			return ini;
		}

		/// <summary>
		/// Writes the document over the file.
		/// </summary>
		/// <param name="ini">document to write</param>
		/// <param name="fileName">file path name</param>
		/// <returns>true when written</returns>
		public static bool WriteIni(INIFile ini, string fileName)
		{
			StringBuilder text = new StringBuilder();
			foreach (DictionaryEntry cat in ini._categories)
			{
				text.Append("[" + cat.Key + "]\r\n");
				foreach (DictionaryEntry entry in (OrderedDictionary)cat.Value)
				{
					text.Append(entry.Key + "=" + entry.Value + "\r\n");
				}
			}
			// Written without a byte order mark, as the converter reads the plain bytes.
			File.WriteAllBytes(fileName, Encoding.Default.GetBytes(text.ToString()));
			return true;
		}

		#region Categories
		public bool AddCategory(string category)
		{
			if (category == null || _categories.Contains(category))
			{
				return false;
			}
			_categories.Add(category, new OrderedDictionary());
			return true;
		}

		public void DeleteCategory(string category)
		{
			if (category != null)
			{
				_categories.Remove(category);
			}
		}

		public void DeleteAllCategories()
		{
			_categories.Clear();
		}

		public bool ContainsCategory(string category)
		{
			return category != null && _categories.Contains(category);
		}

		public string[] GetCategories()
		{
			string[] names = new string[_categories.Count];
			_categories.Keys.CopyTo(names, 0);
			return names;
		}

		public string GetCategoryName(int index)
		{
			return GetCategories()[index];
		}

		/// <summary>
		/// Renames a category in place; false when the old one is missing or the new one exists.
		/// </summary>
		public bool RenameCategory(string oldCategory, string newCategory)
		{
			if (!ContainsCategory(oldCategory) || ContainsCategory(newCategory))
			{
				return false;
			}
			int index = Array.IndexOf(GetCategories(), oldCategory);
			object keys = _categories[oldCategory];
			_categories.RemoveAt(index);
			_categories.Insert(index, newCategory, keys);
			return true;
		}
		#endregion

		#region Keys
		/// <summary>
		/// Keys of a category in file order; null when the category is missing.
		/// </summary>
		public string[] GetKeys(string category)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null)
			{
				return null;
			}
			string[] names = new string[keys.Count];
			keys.Keys.CopyTo(names, 0);
			return names;
		}

		/// <summary>
		/// Value of a key; null when the category or the key is missing.
		/// </summary>
		public string GetValue(string category, string key)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null || key == null)
			{
				return null;
			}
			return (string)keys[key];
		}

		public string GetValue(int categoryIndex, int keyIndex)
		{
			return (string)((OrderedDictionary)_categories[categoryIndex])[keyIndex];
		}

		/// <summary>
		/// Appends a key; false when the category is missing or the key exists.
		/// </summary>
		public bool AddValue(string category, string key, string value)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null || key == null || keys.Contains(key))
			{
				return false;
			}
			keys.Add(key, value);
			return true;
		}

		public bool DeleteValue(string category, string key)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null || key == null || !keys.Contains(key))
			{
				return false;
			}
			keys.Remove(key);
			return true;
		}

		public bool ModifyValue(string category, string key, string value)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null || key == null || !keys.Contains(key))
			{
				return false;
			}
			keys[key] = value;
			return true;
		}

		/// <summary>
		/// Renames a key in place, keeping its value and position.
		/// </summary>
		public bool RenameKey(string category, string oldKey, string newKey)
		{
			OrderedDictionary keys = Keys(category);
			if (keys == null || oldKey == null || newKey == null || !keys.Contains(oldKey) || keys.Contains(newKey))
			{
				return false;
			}
			string[] names = GetKeys(category);
			int index = Array.IndexOf(names, oldKey);
			object value = keys[oldKey];
			keys.RemoveAt(index);
			keys.Insert(index, newKey, value);
			return true;
		}
		#endregion

		private OrderedDictionary Keys(string category)
		{
			return category == null ? null : (OrderedDictionary)_categories[category];
		}
	}
}
