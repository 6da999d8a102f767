// lib -> seq_number -> bson_packet_length -> bson_packet
using System.Text;
using System.IO;
using System;
using UnityEngine;

// Bson
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

/// <summary>
/// Wraps one network packet in a fixed-size byte buffer. The layout is: total size as an int at
/// offset 0, sequence number as an int at offset 4, then a length word at offset 8. The length word
/// has its top bit set, and its low 31 bits count the encrypted payload plus one type byte. After
/// it come the payload, the type byte, and the lowercase packet-type name, with no length prefix.
/// </summary>
public class CPacket {
	/// <summary>
	/// All reads and writes go into this one preallocated buffer; writing past its end makes
	/// Buffer.BlockCopy throw ArgumentException.
	/// </summary>
	const int MAX_PACKET_SIZE = 786420;
    const int PACKET_SEQUENCE_INDEX = 4;
	const int PACKET_START_INDEX = 8;
    int _size;
	int _writePos, _readPos;

    public double _firstSendTime;
    public int _sequenceNumber;

	byte[] _buffer;
	PacketType _type;

	System.Text.Encoding _encUtf8;

	public CPacket(){
        // An empty packet has size 8, which GetBsonPacket treats as having no payload and answers
        // with null.
        _size = PACKET_START_INDEX;
        _buffer = new byte[MAX_PACKET_SIZE];
		_encUtf8 = System.Text.Encoding.UTF8;
        _sequenceNumber = 0;
        _firstSendTime = 0.0;
    }

	public PacketType getType() {
		return _type;
	}

	/// <summary>
	/// Parsing is case-insensitive. A name that fails to parse throws inside Enum.Parse and is
	/// swallowed, and a numeric string that maps to an undefined value is rejected by IsDefined;
	/// either way the previous type stays.
	/// </summary>
	public void SetType(string typeStr) {
        try
        {
            PacketType eType = (PacketType)Enum.Parse(typeof(PacketType), typeStr, true);

            if (Enum.IsDefined(typeof(PacketType), eType))
            {
                _type = eType;
            }
        }
        catch
        {
        }
	}

	public void SetType(PacketType eType) {
		_type = eType;
	}

	// Header
	public int Size
	{
		// After SetBuffer or any write, _writePos holds the packet length; _size is reported only
		// while nothing has been written.
		get
		{
			if (_writePos > 0)
				return _writePos;
			return _size;
		}
		set { _size = value; }
	}

	public byte[] GetBuffer()
	{
		return _buffer;
	}

	// 32비트 쓰기
	public void write(uint data)
	{
		// BitConverter uses the machine's byte order, so values written here match read(ref uint)
		// only between machines of the same endianness.
		Buffer.BlockCopy(BitConverter.GetBytes(data), 0, _buffer, _writePos, sizeof(uint));
		_writePos += sizeof(uint);
	}

    // 8비트 쓰기
	public void write(byte data)
	{
		// Only the first byte of the two-byte short is copied; on little-endian machines that is
		// the low byte, which equals data.
		Buffer.BlockCopy(BitConverter.GetBytes((short)data), 0, _buffer, _writePos, sizeof(byte));
		_writePos += sizeof(byte);
	}

	// 32비트 읽기
	public void read(ref uint data)
	{
		data = BitConverter.ToUInt32(_buffer, _readPos);
		_readPos += sizeof(uint);
	}

    public void AddBsonPacket<T>(T bsonPacket, PacketType packetID)
    {
        // Writing restarts at offset 8, leaving the size and sequence fields in bytes 0 to 7 to
        // SetSize and SetSequenceNumber.
        _writePos = PACKET_START_INDEX;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BsonWriter writer = new BsonWriter(ms))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, bsonPacket);
            }

            byte[] bson_data = ms.ToArray();
            byte[] enBytes = Encryptor.PEncrypt(bson_data);

            // Example: a 100-byte encrypted payload gives 101 | 0x80000000. The +1 counts the type
            // byte written after the payload, and readers mask off bit 31 and subtract one.
            uint encryptionFlag = (uint)(enBytes.Length + 1) | 0x80000000;
            write(encryptionFlag);
            write(enBytes, enBytes.Length);

            byte type = 1;
            write(type);
            enBytes = null;

            string strPacketID = packetID.ToString();
            strPacketID = strPacketID.ToLower();

            write(strPacketID);
            SetType(packetID);
            
            // SetSize must run last so that offset 0 holds the final length. Example: 8 + 4 + 100
            // + 1 + 5 bytes for "login" gives 118.
            SetSize();
            bson_data = null;
        }
    }

	private byte[] DeCompressPacket( byte[] data)
    {
        return Ionic.Zlib.ZlibStream.UncompressBuffer(data);
    }

	public T GetBsonPacket<T>() where T : class
	{
        // Size 8 means nothing was filled past the header region.
        if (this._size == PACKET_START_INDEX)
            return null;

        T rc = null;

        UInt32 header = BitConverter.ToUInt32(_buffer, PACKET_START_INDEX);
		header &= 0x7FFFFFFF;

		// Rejects a zero length and any length that reaches past the bytes actually held, which is
		// the size minus the 12 header bytes.
		if (header == 0 || header > _size - PACKET_START_INDEX - sizeof(uint))
			return null;

		// Drops the type byte counted in the length word, so only the payload is copied.
		int dataLen = (int)--header;

		byte[] encripted = new byte[dataLen];
		Buffer.BlockCopy(_buffer, PACKET_START_INDEX + sizeof(uint), encripted, 0, dataLen);

		byte[] decriptedPacket = null;


		// With compression enabled on the socket, the payload is zlib-inflated instead of
		// decrypted; the two are alternatives, never applied together.
		if (ClientSocket.Instance.isCompress)
		{
			decriptedPacket = DeCompressPacket( encripted );
		}
		else
		{		
			decriptedPacket = Encryptor.PDeCrypt (encripted);
		}

        using (MemoryStream ms = new MemoryStream(decriptedPacket))
        {
            using (BsonReader reader = new BsonReader(ms))
            {
                JsonSerializer serializer = new JsonSerializer();
                rc = serializer.Deserialize<T>(reader);
            }
        }

        decriptedPacket = null;
        encripted = null;

        return rc;
	}
    
	/// <summary>
	/// Parses the same way as GetBsonPacket, but always decrypts regardless of the socket's
	/// compression setting.
	/// </summary>
	public T GetBsonPacketCrypt<T>() where T : class
	{
		if (this._size == PACKET_START_INDEX)
			return null;

		T rc = null;

		UInt32 header = BitConverter.ToUInt32(_buffer, PACKET_START_INDEX);
		header &= 0x7FFFFFFF;

		if (header == 0 || header > _size - PACKET_START_INDEX - sizeof(uint))
			return null;

		int dataLen = (int)--header;

		byte[] encripted = new byte[dataLen];
		Buffer.BlockCopy(_buffer, PACKET_START_INDEX + sizeof(uint), encripted, 0, dataLen);

		byte[] decriptedPacket = null;

		decriptedPacket = Encryptor.PDeCrypt (encripted);

		using (MemoryStream ms = new MemoryStream(decriptedPacket))
		{
			using (BsonReader reader = new BsonReader(ms))
			{
				JsonSerializer serializer = new JsonSerializer();
				rc = serializer.Deserialize<T>(reader);
			}
		}

		decriptedPacket = null;
		encripted = null;

		return rc;
	}

	public void SetSize() {
		// Stores the current write position as the total length in bytes 0 to 3.
		Buffer.BlockCopy(BitConverter.GetBytes(_writePos), 0, _buffer, 0, sizeof(int));
		_size = _writePos;
	}

    public void SetSequenceNumber(int num)
    {
        _sequenceNumber = num;
        // Independent of _writePos, so it can be called before or after AddBsonPacket.
        Buffer.BlockCopy(BitConverter.GetBytes(_sequenceNumber), 0, _buffer, PACKET_SEQUENCE_INDEX, sizeof(int));
    }

	public void write(string str)
	{
        str = Unicode2Utf8(str);
		byte[] data = _encUtf8.GetBytes(str);
		int byte_count = _encUtf8.GetByteCount(str);
		Buffer.BlockCopy(data, 0, _buffer, _writePos, data.Length);
		_writePos += data.Length;
	}

	public void read(ref string data, int size)
	{
		byte[] readBytes = new byte[size];
		Buffer.BlockCopy(_buffer, _readPos, readBytes, 0, size);
		data = System.Text.Encoding.UTF8.GetString (readBytes);
        readBytes = null;
		_readPos += size;
	}

	public void write(byte[] data, int size)
	{
		Buffer.BlockCopy(data, 0, _buffer, _writePos, size);
		_writePos += size;
	}

	/// <summary>
	/// data must already be allocated with at least size bytes.
	/// </summary>
	public void read(ref byte[] data, int size)
	{
		Buffer.BlockCopy(_buffer, _readPos, data, 0, size);
		_readPos += size;
	}

	public void read(ref int data)
	{
		data = BitConverter.ToInt32(_buffer, _readPos);
		_readPos += 4;
	}

	/// <summary>
	/// Loads a received packet, reads its sequence number, and takes its type from the trailing
	/// name. Example: size 118 with length word 101 puts the payload end at 8 + 101 + 4 = 113,
	/// leaving a 5-byte name.
	/// </summary>
	public void SetBuffer(byte[] data, int dataOffset, int size)
	{
		Buffer.BlockCopy (data, dataOffset, _buffer, 0, size);
		_size = size;
		_writePos = size;
		_readPos = PACKET_SEQUENCE_INDEX;

		read(ref _sequenceNumber);

		int header = BitConverter.ToInt32(_buffer, PACKET_START_INDEX);

		header &= int.MaxValue;
		// A length word larger than the held bytes leaves the type unchanged, though the buffer
		// and sequence number are already loaded.
		if (header > _size - PACKET_START_INDEX - sizeof(uint))
			return;

		int dataLen = PACKET_START_INDEX + header;
        dataLen += sizeof(uint);

		// Json 문자열의 길이
		int jsonLen = _size - dataLen;
		string jsonData = string.Empty;
		_readPos = dataLen;
		read (ref jsonData, jsonLen);

		SetType (jsonData);
	}

	string Unicode2Utf8(string str)
	{
        return str;
	}
}
