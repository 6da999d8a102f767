/*
 * Abstract per-row record. Subclasses read their fields from a TextDataTable in ReadInfo and can
 * serialize them through BinaryWrite. Every value is written as a string, matching
 * BinaryDataTable, which reads everything with ReadString.
 */
using System.IO;

using UnityEngine;

//! 테이블 정보의 베이스
/*! 텍스트에서 로드해서 바이너리로 뿌려주는 역할 수행
 */
public abstract class TableInfo
{
	BinaryWriter _writer;

	public abstract void ReadInfo(TextDataTable table, int index);
	
	public virtual void WriteInfo(BinaryWriter writer)
	{
		// BinaryWrite uses this writer, so an override must call base.WriteInfo before writing.
		_writer = writer;
	}
	
	protected void BinaryWrite(string str)
	{
		_writer.Write(str);
	}
	
	protected void BinaryWrite(int num)
	{
		_writer.Write(num.ToString());
	}

	protected void BinaryWrite(float single)
	{
		_writer.Write(single.ToString());
	}

	protected void BinaryWrite(bool boolean)
	{
		_writer.Write(boolean.ToString());
	}
}
