/*
 * Loads a binary data table from a TextAsset's bytes held in memory instead of a file, reading the
 * same name and row-count header as its base.
 */
using System;
using System.IO;

using UnityEngine;

public class BinaryAssetDataTable : BinaryDataTable
{
	MemoryStream _stream;
	
	public BinaryAssetDataTable(string binaryFile)
	{
		TextAsset t = ResourceManager.Instance.RetrieveObject<TextAsset>(binaryFile); 
		
        _stream = new MemoryStream(t.bytes);
		_reader = new BinaryReader(_stream);
		
		_reader.ReadString(); // Skip Name
		_count = Convert.ToInt32(_reader.ReadString());
	}
	
	/// <summary>
	/// Overridden because this class fills its own _stream field, while the base field stays null
	/// after the parameterless base constructor.
	/// </summary>
	public override void Close()
	{
		_reader.Close();
		_stream.Close();
	}
}
