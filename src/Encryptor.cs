/// <summary>
/// Packet payload cipher shared with the server: each byte is XORed with a repeating key, so
/// PDeCrypt undoes PEncrypt and both return a new array of the same length.
/// </summary>
public class Encryptor
{
	static readonly byte[] _key = { 0x6B, 0x1D, 0xA4, 0x57, 0xE2, 0x39, 0x8C, 0xF0 };

	public static byte[] PEncrypt(byte[] data)
	{
		return Transform(data);
	}

	public static byte[] PDeCrypt(byte[] data)
	{
		return Transform(data);
	}

	static byte[] Transform(byte[] data)
	{
		byte[] result = new byte[data.Length];
		for (int i = 0; i < data.Length; ++i)
		{
			result[i] = (byte)(data[i] ^ _key[i % _key.Length]);
		}
		return result;
	}
}
