/// <summary>
/// An int held XORed with a key of its own, so the plain value is not found by scanning memory.
/// It converts implicitly to and from int; Set changes the value in place.
/// </summary>
public class SecureInt
{
	static System.Random _random = new System.Random();

	int _key;
	int _masked;

	public SecureInt()
	{
		_key = _random.Next();
		Set(0);
	}

	public SecureInt(int value)
	{
		_key = _random.Next();
		Set(value);
	}

	public int Get()
	{
		return _masked ^ _key;
	}

	public void Set(int value)
	{
		_masked = value ^ _key;
	}

	public override string ToString()
	{
		return Get().ToString();
	}

	public static implicit operator int(SecureInt value)
	{
		return value.Get();
	}

	public static implicit operator SecureInt(int value)
	{
		return new SecureInt(value);
	}
}
