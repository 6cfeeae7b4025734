using System;
using System.Collections.Generic;

/// <summary>
/// Int and long values kept masked in memory: each is stored XORed with a random key of this
/// instance and unmasked when read, so what is set is what is read back.
/// </summary>
public class SecurityContext
{
	private readonly long _mask = new Random().NextInt64();
	private Dictionary<string, long> _ints = new Dictionary<string, long>();
	private Dictionary<string, long> _longs = new Dictionary<string, long>();

	public void SetInt(string key, int value)
	{
		_ints[key] = value ^ _mask;
	}

	public int GetInt(string key)
	{
		return (int)(_ints[key] ^ _mask);
	}

	public bool ContainsIntKey(string key)
	{
		return _ints.ContainsKey(key);
	}

	public void SetLong(string key, long value)
	{
		_longs[key] = value ^ _mask;
	}

	public long GetLong(string key)
	{
		return _longs[key] ^ _mask;
	}
}
