/*
 * Parses a tab-separated sheet whose first non-empty line holds column names and whose later lines
 * are data rows. Getters take a zero-based data row and a case-insensitive column name, then
 * convert the cell text. The split fields of the last-read row are cached, so reading several
 * cells of one row splits it once. BinaryDataTable overrides the getters to read sequentially
 * instead.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using UnityEngine;

public class TextDataTable
{
	/// <summary>
	/// Lines split on both '\n' and '\r', so the '\r' of CRLF files never stays in a line.
	/// </summary>
	static char[] _lineSeparater = new char[] { '\n', '\r' };
	/// <summary>
	/// '\r' is also a cell separator, so a trailing carriage return never sticks to the last cell.
	/// </summary>
	static char[] _cellSeparater = new char[] { '\t', '\r' };
	
	public string Name;
	
	string[] _lineString, _cellNameList;
    string[] fields;
    int lastUpdateLine = -1;
	
	public TextDataTable() {}
	
	public TextDataTable(TextAsset textFile)
	{
		Init(textFile.text, textFile.name);
    }
	
	public virtual int Length
	{
		// The header line is not counted, so a sheet with a header and three rows reports 3.
		get{ return _lineString.Length - 1; }
	}

    public void Init(string text, string name) {
        // Blank lines are dropped, so row indexes count only non-empty lines.
        _lineString = text.Split(_lineSeparater, StringSplitOptions.RemoveEmptyEntries);
		Name = name.ToUpper();

		_cellNameList = _lineString[0].Split(_cellSeparater, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < _cellNameList.Length; i++)
			_cellNameList[i] = _cellNameList[i].ToUpper();
    }

	public virtual string GetString(int line, string cellName)
	{
        if (lastUpdateLine != line)
        {
            lastUpdateLine = line;
            fields = _lineString[line + 1].Split(_cellSeparater);
        }
		string upperCellName = cellName.ToUpper();

        for (int i = 0; i < _cellNameList.Length; i++)
        {
            if (_cellNameList[i].Equals(upperCellName))
            {
                // A literal backslash-n in the sheet becomes a real newline.
                return fields[i].Replace("\\n", "\n");
            }
        }

		UnityEngine.Debug.LogError(String.Format("Not Found Cell : {0}", cellName));

        // Frame 2 skips this method and its direct caller to name the code that asked for the
        // cell.
        StackFrame frame = new StackFrame(2, true);
        throw new ArgumentException(String.Format("Can't Find Cell [{0}] at {1}:{2} ", cellName, frame.GetFileName(), frame.GetFileLineNumber()));
    }

	public virtual int GetInt(int line, string cellName)
	{
		string cell = GetString(line, cellName);
		// An empty cell reads as 0 instead of throwing.
		if (cell == String.Empty) return 0;
		
		try { return Convert.ToInt32(cell); }
		catch (Exception ex) { throw new ArgumentException(String.Format("Error In Cell [{1}] Line {0} : {2}", line + 2, cellName, ex.Message)); }
	}
	
	public virtual float GetFloat(int line, string cellName)
	{
		string cell = GetString(line, cellName);
		if (cell == String.Empty) return 0;
		
		// The invariant culture makes "1.5" parse the same on every device locale.
		try { return Convert.ToSingle(cell, CultureInfo.InvariantCulture); }
		catch (Exception ex) { throw new ArgumentException(String.Format("Error In Cell [{1}] Line {0} : {2}", line + 2, cellName, ex.Message)); }
	}
	
	public virtual bool GetBool(int line, string cellName)
	{
		string cell = GetString(line, cellName);
		if (cell == String.Empty) return false;
		
		try { return Convert.ToBoolean(cell); }
		catch (Exception ex) { throw new ArgumentException(String.Format("Error In Cell [{1}] Line {0} : {2}", line + 2, cellName, ex.Message)); }
	}
	
	public virtual T GetEnum<T>(int line, string cellName)
	{
		string cell = GetString(line, cellName);
		Type t = typeof(T);
		// An empty cell falls back to the enum's member named for value 0.
		if (cell == String.Empty) cell = Enum.GetName(t, 0);
		
		try { return (T)Enum.Parse(t, cell); }
		catch (Exception ex) { throw new ArgumentException(String.Format("Error In Cell [{1}] Line {0} : {2}", line + 2, cellName, ex.Message)); }
	}
}
