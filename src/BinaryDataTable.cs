/*
 * Reads a binary table whose header is a name string and then the row count, stored as a string.
 * It feeds TableInfo.ReadInfo through the TextDataTable getters. Each getter ignores its row and
 * cell arguments and consumes the next string in the stream.
 */
using System;
using System.IO;

using UnityEngine;

public class BinaryDataTable : TextDataTable
{
	FileStream _stream;
	protected BinaryReader _reader;
	protected int _count;
		
	public BinaryDataTable() {}
	
	public BinaryDataTable(string binaryFile)
	{
		// FileMode.Open throws if the file does not exist.
		_stream = new FileStream(binaryFile, FileMode.Open);
		_reader = new BinaryReader(_stream);
		
		_reader.ReadString(); // Skip Name
		_count = Convert.ToInt32(_reader.ReadString());
	}
	
	public override int Length
	{
		get{ return _count; }
	}
	
	public virtual void Close()
	{
		_reader.Close();
		_stream.Close();
	}
	
	/// <summary>
	/// Values come back strictly in stream order, so ReadInfo must request cells in the same order
	/// TableInfo.BinaryWrite wrote them.
	/// </summary>
	public override string GetString(int line, string cellName)
	{
		return _reader.ReadString();
	}

	public override int GetInt(int line, string cellName)
	{
		return Convert.ToInt32(_reader.ReadString());
	}
	
	public override float GetFloat(int line, string cellName)
	{
		return Convert.ToSingle(_reader.ReadString());
	}
	
	public override bool GetBool(int line, string cellName)
	{
		return Convert.ToBoolean(_reader.ReadString());
	}
	
	public override T GetEnum<T>(int line, string cellName)
	{
		return (T)Enum.Parse(typeof(T), _reader.ReadString());
	}
}
