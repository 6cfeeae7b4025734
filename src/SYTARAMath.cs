public class SYTARAMath {

	/// <summary>
	/// Returns b when the two are equal.
	/// </summary>
	public static long Max(long a, long b)
	{
		return ( ((a) > (b)) ? (a) : (b) );
	}

	public static long Min(long a, long b)
	{
		return ( ((a) < (b)) ? (a) : (b) );
	}
}
