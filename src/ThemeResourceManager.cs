/*
 * Packs block textures into one runtime atlas and serves its sprites by name. GenerateSprite must
 * run before GetSprite, which reads the map it builds. Each call to GenerateSprite replaces the
 * previous atlas and map.
 */
using System.Collections.Generic;
using UnityEngine;
using AldeLia;
using DG.Tweening;

/// <summary>
/// 테마 리소스매니저. 
/// </summary>
public class ThemeResourceManager : SYTARABehaviour
{
	private static ThemeResourceManager _instance;
	public static ThemeResourceManager it
	{
		get
		{
			// Created on first access through CreateSingleton.
			if (null == _instance)
			{
				_instance = SYTARACommon.CreateSingleton<ThemeResourceManager>("(Singleton)ThemeResourceManager");
			}
			return _instance;
		}
	}

    private Texture2D blockAtlas = null;
    private Dictionary<string, Sprite> blockSptires = null;
    
    public void GenerateSprite(List<string> resourceName)
    {
        Texture2D[] textureArray = new Texture2D[resourceName.Count];
        for( int i = 0; i < resourceName.Count; i++ )
        {
            textureArray[i] = AssetManager.it.GetTex2D(AssetManager.TYPE.BLOCK, resourceName[i]);
			// A missing texture is logged and left as null in the array passed to the packer.
			if( textureArray[i] == null ) {
				SYTARADebug.LogWarning(resourceName[i]);
				LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogWarn,ENelo.ENeloPlace.ASSET_BUNDLE.ToString(), 7007.ToString(), ENelo.ENeloErrorMessage.NULL+"_"+ resourceName[i], "InGameResourceManager_GenerateSprite");
			}
        }
        int size = 1024;
        // A 1024×1024 ARGB32 texture with no mipmaps and linear colour.
        blockAtlas = new Texture2D(size, size, TextureFormat.ARGB32, false, true);
        blockSptires = SpritePacker.Pack(textureArray, ref blockAtlas, 1f);

        for( int i = 0; i < resourceName.Count; i++ ) {
            // Source textures are released once packing is done; only the atlas and the sprite map
            // are kept.
            Resources.UnloadAsset(textureArray[i]);
        }
    }
    public Sprite GetSprite( string name )
    {
        if( name != null && blockSptires.ContainsKey(name) ) {
            // Each lookup renames the sprite to its key; a null or unknown name returns null.
            blockSptires[name].name = name;
            return blockSptires[name];
        } 
        return null;
    }
}
