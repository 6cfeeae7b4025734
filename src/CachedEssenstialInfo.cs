/*
 * Keeps an unsigned hash and a push token in a FileMap file under the documents path, loaded on
 * construction unless inLoad is false.
 */
using UnityEngine;
using AldeLia;

public class CachedEssenstialInfo : FileMap
{
	private const string AGE_AUTH_CI_HASH = "ageAuthCIHash";
	private const string PUSH_TIKEN = "pushToken";

	public CachedEssenstialInfo(bool inLoad = true) : base(PathManager.GetDocumentsPath()+"/"+ExtensionMethod.MD5("CachedEssenstialInfo"), "ESSENSTIAL-INFO")
	{
		if(inLoad)
			Load();
	}


	public uint ageAuthCIHash
	{
		// The casts keep the bits, so 4294967295 is stored as -1 and read back unchanged.
		get{return (uint)GetInt(AGE_AUTH_CI_HASH);}
		set{SetInt(AGE_AUTH_CI_HASH, (int)value);}
	}

	public string pushToken
	{
		get{return GetString(PUSH_TIKEN);}
		set{SetString(PUSH_TIKEN, value);}
	}
}
