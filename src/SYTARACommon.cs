using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using AldeLia;

/// <summary>
/// General class for common.
/// </summary>
public class SYTARACommon : SYTARABehaviour
{
	public const float SCREEN_WIDTH  = 640.0f;
	public const float SCREEN_HEIGHT = 1136.0f;

	#region General Class Method

	/// <summary>
	/// Takes alternating key and value arguments, e.g. ("a",1,"b",2). An odd count logs an error
	/// and returns null; a duplicate key throws.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) 
        {
			SYTARADebug.LogError("Hash requires an even number of arguments!");
			return null;
		} 
        else 
        {
			for (int i = 0; i < args.Length - 1; i += 2)
				hash.Add(args[i], args[i + 1]);
		}

		return hash;
	}

	public static void Swap<T>(ref T lhs, ref T rhs)
	{
		T temp;
		temp = lhs;
		lhs = rhs;
		rhs = temp;
	}

	public static string getTimestamp()
	{
		return DateTime.UtcNow.ToString ("HH:mm:ss.fff: ");
	}

	/// <summary>
	/// Compares only the first three parts numerically, so "1.10" sorts after "1.9" and equal
	/// versions return false.
	/// </summary>
	public static bool CompareVersionLessThan(string left, string right)
	{
		uint l_a = GetVersion(left, 0);
		uint l_b = GetVersion(left, 1);
		uint l_c = GetVersion(left, 2);

		uint r_a = GetVersion(right, 0);
		uint r_b = GetVersion(right, 1);
		uint r_c = GetVersion(right, 2);

		if(l_a < r_a) return true;
		if(l_a > r_a) return false;

		if(l_b < r_b) return true;
		if(l_b > r_b) return false;

		if(l_c < r_c) return true;
		
		return false;
	}

	/// <summary>
	/// Returns the dot-separated part at that index, or 0 when it is absent, so "1.2" reads as
	/// 1.2.0. A non-numeric part throws.
	/// </summary>
	public static uint GetVersion(string inVersion, int inTarget = 0)
	{
		List<string> list = inVersion.Split(new char[]{'.'}).ToList<string>();

		if(list.Count > inTarget)
		{
			return uint.Parse(list[inTarget]);
		}
		else
		{
			return 0;
		}
	}

    /// <summary>
    /// Reuses any existing instance. Only a newly created one is kept across scene loads.
    /// </summary>
    public static T CreateSingleton<T>(string name) where T : Component
    {
        T instance = FindObjectOfType(typeof(T)) as T;
        if (instance == null)
        {
            GameObject obj = new GameObject(name);
            instance = obj.AddComponent<T>();
            DontDestroyOnLoad(instance);
        }

        return instance;
    }

	#endregion
}
