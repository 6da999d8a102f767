using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the data tables from their XML text. Each table class (a Table&lt;T&gt; subclass) names
/// its own root and row elements, and its XML file under LanguageManager.GetXmlPath() is named
/// after the class, e.g. "Resources/XML/English/AccountLevelTable". Quest monster tables are read
/// one stage at a time from QuestMonster/QuestMonsterTable_{code} and
/// ChallengeMonster/ChallengeMonsterTable_{code} under the same folder.
/// </summary>
public class DataTable : MonoBehaviour
{
	private static DataTable instance = null;
	public static DataTable Instance
	{
		get
		{
			// Created on first use when no scene object carries it.
			if (instance == null)
			{
				instance = new GameObject("DataTable").AddComponent<DataTable>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Set once CorLoadTableFromPC has read every table.
	/// </summary>
	public static bool IsLoaded = false;

	/// <summary>
	/// The bundle table comes from the bundle server and quest monsters are read per stage, so the
	/// full load skips them.
	/// </summary>
	static readonly string[] _skipTables = { "BundleTable", "QuestMonsterTable" };

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Deserializes xmlText into the table class named tableName, which fills that table's rows.
	/// Returns false after logging when the class is unknown or the text does not parse; the rows
	/// loaded before are then kept.
	/// </summary>
	public static bool InitializeTable(string xmlText, string tableName)
	{
		Type tableType = Type.GetType(tableName);
		if (tableType == null || string.IsNullOrEmpty(xmlText))
		{
			Debug.LogError(string.Format("[{0}] Table Not Found", tableName));
			return false;
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(tableType);
			using (StringReader reader = new StringReader(xmlText))
			{
				serializer.Deserialize(reader);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(string.Format("[{0}] Table Error\n{1}", tableName, ex.Message));
			return false;
		}
		return true;
	}

	public void CorLoadTableFromPC()
	{
		IsLoaded = false;
		StartCoroutine(LoadTableFromPC());
	}

	/// <summary>
	/// One table a frame, so the loading screen keeps drawing. OptionTable comes first: costume and
	/// constellation rows look their options up in it while they are read.
	/// </summary>
	IEnumerator LoadTableFromPC()
	{
		foreach (Type type in typeof(DataTable).Assembly.GetTypes().OrderBy(t => t != typeof(OptionTable)))
		{
			if (type.BaseType == null || !type.BaseType.IsGenericType || type.BaseType.GetGenericTypeDefinition() != typeof(Table<>))
				continue;
			if (Array.IndexOf(_skipTables, type.Name) >= 0)
				continue;

			LoadTable(LanguageManager.GetXmlPath() + type.Name, type.Name);
			yield return null;
		}

		IsLoaded = true;
	}

	public bool IsLoadingCompleate()
	{
		return IsLoaded;
	}

	public static bool LoadQuestMonsterTable(int tableCode)
	{
		return LoadTable(string.Format("{0}QuestMonster/QuestMonsterTable_{1}", LanguageManager.GetXmlPath(), tableCode), "QuestMonsterTable");
	}

	/// <summary>
	/// Challenge tower stages use the same rows as quest stages, so they fill QuestMonsterTable.
	/// </summary>
	public static bool LoadChallengeMonsterTable(int tableCode)
	{
		return LoadTable(string.Format("{0}ChallengeMonster/ChallengeMonsterTable_{1}", LanguageManager.GetXmlPath(), tableCode), "QuestMonsterTable");
	}

	/// <summary>
	/// A missing file is logged and leaves the table as it was.
	/// </summary>
	static bool LoadTable(string path, string tableName)
	{
		TextAsset tableText = ResourceManager.Instance.RetrieveObject<TextAsset>(path);
		if (tableText == null)
		{
			Debug.Log(string.Format("Table file not found : {0}", path));
			return false;
		}
		return InitializeTable(tableText.ToString(), tableName);
	}
}
