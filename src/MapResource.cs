/*
 * Looks up sprites by name from a serialized array on a scene object named "MapResource", which is
 * kept across scene loads.
 */
using UnityEngine;
using AldeLia;

public class MapResource : MonoBehaviour {
    private static MapResource _instance;

	public static MapResource it
	{
		get
		{
			if ( _instance == null )
			{
                GameObject go = GameObject.Find ( "MapResource" );
                // Returns null, caching nothing, while no such object exists.
                if ( go == null )
                    return null;
                _instance = go.GetComponent<MapResource>();
				DontDestroyOnLoad(go);
			}

			return _instance;
		}
	}
	
	[SerializeField] Sprite[]	resources;
	
	public Sprite GetSprite(string name)
	{
		// First sprite with a matching name, or null.
		foreach (Sprite sprite in resources)
		{
			if (sprite.name == name)
			{
				return sprite;
			}
		}
		return null;
	}
}
