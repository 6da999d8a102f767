using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rows of one table, shared by the table class (whose XML array property forwards to
/// DataList) and every caller. Setting DataList, as the XML reader does, also refills m_table and
/// the ID lookup; before a table is loaded all three are null.
/// </summary>
public class Table<T> where T : BaseProperty
{
	public static List<T> m_table;
	static Dictionary<int, T> _idMap;
	static T[] _dataList;

	public static T[] DataList
	{
		get { return _dataList; }
		set
		{
			_dataList = value;
			m_table = new List<T>();
			_idMap = new Dictionary<int, T>();
			if (value == null)
				return;

			m_table.AddRange(value);
			// With duplicate IDs the first row wins, as a Find over the rows would return.
			foreach (T row in value)
			{
				if (row != null && !_idMap.ContainsKey(row.ID))
					_idMap.Add(row.ID, row);
			}
		}
	}

	public static List<T> TableList
	{
		get { return m_table; }
	}

	public static int Count
	{
		get { return m_table == null ? 0 : m_table.Count; }
	}

	/// <summary>
	/// Returns the row with this ID, or null after logging when the table has none.
	/// </summary>
	public static T GetProperty(int id)
	{
		T row;
		if (_idMap != null && _idMap.TryGetValue(id, out row))
			return row;

		Debug.Log(string.Format("There isn't property of ID {0} in {1}", id, typeof(T).Name));
		return null;
	}

	/// <summary>
	/// Returns the first row whose Name matches, or null after logging when none does.
	/// </summary>
	public static T GetProperty(string name)
	{
		T row = m_table == null ? null : m_table.Find(rhs => rhs.name == name);
		if (row == null)
			Debug.Log(string.Format("There isn't property of Name {0} in {1}", name, typeof(T).Name));
		return row;
	}
}
