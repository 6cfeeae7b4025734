public class Flags
{
	private uint _data;
	public uint data
	{
		get
		{
			return _data;
		}
	}
	
	public Flags(uint inFlags = 0)
	{
		_data = inFlags; 
	}
	
	public bool Empty()
	{
		return _data == 0;
	}
	
	public void Reset()
	{
		_data = 0;
	}
	
	public void Set(uint inFlags)
	{
		_data = inFlags;
	}
	
	public void Add(uint inFlags)
	{
		_data = _data | inFlags;
	}
	
	public void Remove(uint inFlags)
	{
		// Clears only the given bits, e.g. 0b1011 with 0b0010 removed gives 0b1001.
		_data = _data & (~inFlags);
	}
	
	/// <summary>
	/// True only when every bit in inFlags is set; an argument of zero always returns true.
	/// </summary>
	public bool Has(uint inFlags)
	{
		return (_data & inFlags) == inFlags;
	}
}
