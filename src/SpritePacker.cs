/*
 * Packs textures into one atlas and makes a centred sprite for each, keyed by texture name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpritePacker
{	
	public static Dictionary<string,Sprite> Pack(Texture2D[] atlasTextures, ref Texture2D atlas, float pixelPerUnit = 100)
	{
		if(atlas == null)
		{
			atlas = new Texture2D(1024, 1024);
		}
		
		// Rects come back as 0 to 1 fractions, scaled by the atlas size read after packing; e.g. x
		// 0.25 on 1024 pixels gives 256.
		Rect[] rects = atlas.PackTextures(atlasTextures,1,2048);
		Dictionary<string,Sprite> dicSprites = new Dictionary<string, Sprite>();
		
		Vector2 vecPivot = new Vector2(0.5f, 0.5f);
		float fAtlasWidthPixel = atlas.width;
		float fAtlasHeightPixel = atlas.height;
		
		for(int i=0; i<rects.Length; i++)
		{
			// Rects line up with input indexes; null textures and repeated names are skipped, so
			// the first texture with a name wins.
			if(atlasTextures[i] == null)
				continue;
			
			if(dicSprites.ContainsKey(atlasTextures[i].name))
				continue;
			
			Sprite itemSprite = Sprite.Create(atlas, new Rect(rects[i].x * fAtlasWidthPixel
				                                                                     , rects[i].y * fAtlasHeightPixel
																					 , rects[i].width * fAtlasWidthPixel
																					 , rects[i].height * fAtlasHeightPixel
												 					 ), vecPivot, pixelPerUnit);
			dicSprites.Add(atlasTextures[i].name, itemSprite);
		}
		
		return dicSprites;
	}
}
