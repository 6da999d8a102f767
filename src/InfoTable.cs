/*
 * Base component for a game data table. On Awake it loads the text sheet named by InfoFileName,
 * and subclass factories size the _infoes array and create one TableInfo per data row, each
 * filling itself through ReadInfo. Done then runs as a subclass hook. The binary path built in
 * Awake is only recorded, since loading goes through the text sheet. ReadBinary and
 * ReadBinaryAsset fill _infoes the same way from a binary file or asset.
 */
using System;

using UnityEngine;

//! 테이블 클래스의 베이스
public abstract class InfoTable : MonoBehaviour
{
    public string InfoFileName;
	protected TableInfo[] _infoes;
	TextDataTable dataTable;
    string readfilenam = string.Empty;
	
	public int Length
	{
		// Throws if read before any load has assigned _infoes.
		get{ return _infoes.Length; }
	}

	public abstract TableInfo[] CreateInfoContainer(int size);
	public abstract TableInfo CreateInfoInstance();

	protected virtual void Done() {}
	
	public virtual void Awake()
	{
		// For example, InfoFileName "Item" yields "Assets/Resources/DataTable/Item_bin.bytes".
		string binaryFilePath = string.Format("Assets/Resources/DataTable/{0}_bin.bytes", InfoFileName);
		ReadTextAndSaveBinary(binaryFilePath);

        Done();
	}

    private void ReadBinaryAsset(string binaryFile)
    {
        Debug.Log(binaryFile + " Reading ");
        float time = Time.realtimeSinceStartup;

        BinaryAssetDataTable dataTable = new BinaryAssetDataTable(binaryFile);
        _infoes = CreateInfoContainer(dataTable.Length);

        for (int i = 0; i < _infoes.Length; i++)
        {
            TableInfo ti = _infoes[i] = CreateInfoInstance();
            ti.ReadInfo(dataTable, i);
        }

        Debug.Log("item table load time : " + (Time.realtimeSinceStartup - time));
        // Closed only after every row is read, because the binary getters read sequentially from
        // the open stream.
        dataTable.Close();
    }

	private void ReadBinary(string binaryFile)
	{
        Debug.Log(binaryFile + " Reading ");
		float time = Time.realtimeSinceStartup;
		
		BinaryDataTable dataTable = new BinaryDataTable(binaryFile);
		_infoes = CreateInfoContainer(dataTable.Length);

		for (int i = 0; i < _infoes.Length; i++)
		{
			TableInfo ti = _infoes[i] = CreateInfoInstance();
			ti.ReadInfo(dataTable, i);
		}
		
		Debug.Log("item table load time : " + (Time.realtimeSinceStartup - time));
		dataTable.Close();
        
	}

	private void ReadTextAndSaveBinary(string saveBinaryFile)
	{
        readfilenam = saveBinaryFile;
        // The sheet is fetched from the language-specific text path plus InfoFileName, not from
        // saveBinaryFile.
        dataTable = new TextDataTable(ResourceManager.Instance.RetrieveObject<TextAsset>(LanguageManager.GetTextTablePath() + this.InfoFileName));

		float time = Time.realtimeSinceStartup;
        
		_infoes = CreateInfoContainer(dataTable.Length);
        Debug.Log("Load InfoTable Length " + _infoes.Length);
        // Declared outside the try so the catch can report which row failed.
        int i = 0;
        try
        {
            for (i = 0; i < _infoes.Length; i++)
            {
                TableInfo ti = _infoes[i] = CreateInfoInstance();
                ti.ReadInfo(this.dataTable, i);
            }
        }
        catch (Exception ex)
        {
            // A failing row stops the loop, and that slot and every later one in _infoes stay
            // null.
            Debug.LogError(string.Format("[{0}/{1}] Sheet Error\n{2}", InfoFileName, i, ex.Message));
        }

		Debug.Log(this.InfoFileName + "loadedtime" + (Time.realtimeSinceStartup - time));
	}
}
