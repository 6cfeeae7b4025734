/*
 * Resolves fonts, prefabs, textures and sprites by trying Resources first and then the registered
 * asset bundles, where lookups use only the last path segment. Sprites are created from textures
 * once and cached in a pool keyed by their resolved name. Each pool entry carries a flag that
 * decides whether Clean destroys it, while UnloadAll destroys every pooled sprite and unloads both
 * bundles. The bundle fallback only takes effect after CreateBundle or CreateFontBundle has been
 * called. Item sprite names are derived from id strings through GetNameFromItemIds.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using LineSDK;
using AldeLia;

public class AssetManager : MonoBehaviour {
    #region SingleTon
    private static AssetManager _instance;
    public static AssetManager it
	{
		get
		{
            if (_instance == null)
            {
                _instance = SYTARACommon.CreateSingleton<AssetManager>("(Singleton)AssetManager");
            }
            return _instance;
		}
	}
    #endregion
    /// <summary>
    /// Both bundles are null until they are registered, and every fallback checks for null, so
    /// without them only Resources is searched.
    /// </summary>
    private AssetBundle s_AssetBundle;
    private AssetBundle s_FontAssetBundle;

    /// <summary>
    /// Keyed by the final name after item mapping. Missing textures are pooled under "none", so
    /// every miss shares one placeholder sprite.
    /// </summary>
    private Dictionary<string, SpriteInfo> s_SpritePool = new Dictionary<string, SpriteInfo>();


    /// <summary>
    /// Returns the Resources font, then the bundle font, and otherwise logs through the SDK and
    /// loads the default font from Resources. The result is still null if that default font is
    /// absent.
    /// </summary>
    public Font GetFont(string path)
    {
        Font font = Resources.Load(path) as Font;

        if (font == null && s_FontAssetBundle != null) {
            // Assets in the bundle are looked up by file name only, so "Fonts/WELTABEX_B" is
            // searched as "WELTABEX_B".
            var s_Str = path.Split('/');
            font = s_FontAssetBundle.LoadAsset(s_Str[s_Str.Length - 1]) as Font;
        }

        if (font == null) {
            SYTARADebug.LogWarning("GetFont is null: " + path);
            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogWarn, ENelo.ENeloPlace.ASSET_BUNDLE.ToString(), 7007.ToString(), ENelo.ENeloErrorMessage.NULL.ToString() + "_" + path, "AssetManager_GetFont");
            return Resources.Load("Fonts/WELTABEX_B") as Font;
        }

        return font;
	}

    /// <summary>
    /// Unlike GetFont there is no default: a missing prefab is logged and null is returned. A
    /// prefab that is found is instantiated, so each call creates a new scene object.
    /// </summary>
    public GameObject GetGameObject(string path) {
        GameObject go = Resources.Load(path) as GameObject;
        if (go == null && s_AssetBundle != null) {
            var s_Str = path.Split('/');
            go = s_AssetBundle.LoadAsset(s_Str[s_Str.Length - 1]) as GameObject;
        }

        if (go == null) {
            SYTARADebug.LogWarning("GetGameObject is null: " + path);
            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogWarn,
                ENelo.ENeloPlace.ASSET_BUNDLE.ToString(), 7007.ToString(), ENelo.ENeloErrorMessage.NULL.ToString() + "_" + path,
                    "AssetManager_GetGameObject");
            return null;
        }
        return Instantiate(go);
    }

    /// <summary>
    /// Loads from Resources only, with no bundle fallback and no logging, so it may return null.
    /// </summary>
    public SkeletonDataAsset GetSkeletonDataAsset(string path) {
        SkeletonDataAsset sda = Resources.Load(path) as SkeletonDataAsset;
        return sda;
    }

    /// <summary>
    /// Rebinds each renderer's shader, including those on inactive children, to the shader found by
    /// the same name, and leaves it unchanged when none is found. Assigning through sharedMaterial
    /// changes the material for every renderer that uses it.
    /// </summary>
    public void ProcessShader(GameObject go) {
        Renderer[] rendes = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rendes.Length; i ++) {
            Material mtl = rendes[i].sharedMaterial;
            if (mtl != null && mtl.shader != null) {
                string shaderName = mtl.shader.name;
                Shader newShader = Shader.Find(shaderName);
                if (newShader != null) {
                    rendes[i].sharedMaterial.shader = newShader;
                }
            }
        }
    }

    /// <summary>
    /// For ITEM, the name comes from itemName when given, otherwise from the id string; for example
    /// "3:17" with no itemName becomes "item_17". A pooled sprite is returned before any load
    /// happens, so pixelPer and inAutoDestroy apply only when the sprite is first created.
    /// </summary>
    public Sprite GetSprite(TYPE type, string name, bool inAutoDestroy = true, float pixelPer = 200f, bool checkNull = true, string itemName = "") {
        // ItemID만으로 itemImage를 뽑기에는 imageName이 너무 제각각이라 이것만 예외처리
        if (name == null) {
            return null;
        }
        if (type == AssetManager.TYPE.ITEM) {
            if(itemName == string.Empty){
                name = GetNameFromItemIds(name);
            }else{
                name = itemName;
            }
        } 
        if (s_SpritePool.ContainsKey(name)) {
            return s_SpritePool[name].sprite;
        }

        StringBuilder sb = new StringBuilder();
        Texture2D tex = null;
        // MAPTOOL has no case, so those names are searched only in the bundle.
        switch (type) {
            case TYPE.BLOCK: {
                tex = Resources.Load("AssetBundle/Texture/Block/" + name) as Texture2D;
                break;
            }
            case TYPE.INGAME_BG: {
                tex = Resources.Load("AssetBundle/Texture/Bg/" + name) as Texture2D;
                // A missing background whose name contains ingame_bg falls back to ingame_bg1, and
                // the world bg_middle_ case likewise falls back to bg_middle_0. The fallback
                // texture is pooled under the requested name.
                if (tex == null && name.Contains("ingame_bg")) {
                    tex = Resources.Load("AssetBundle/Texture/Bg/ingame_bg1") as Texture2D;
                }
                break;
            }
            case TYPE.INGAME_TUTORIAL: {
                tex = Resources.Load("AssetBundle/Texture/InGame/Tutorial/" + name) as Texture2D;
                break;
            }
            case TYPE.WORLD: {
                tex = Resources.Load("AssetBundle/Texture/World/" + name) as Texture2D;
                if (tex == null && name.Contains("bg_middle_")) {
                    tex = Resources.Load("AssetBundle/Texture/World/bg_middle_0") as Texture2D;
                }
                break;
            }
            case TYPE.ITEM: {
                tex = Resources.Load("AssetBundle/Texture/Item/" + name) as Texture2D;
                break;
            }
            case TYPE.ITEM_SHOP: {
                tex = Resources.Load("AssetBundle/Texture/Item/Shop/" + name) as Texture2D;
                break;
            }
            case TYPE.ITEM_INFO: {
                tex = Resources.Load("AssetBundle/Texture/ItemInfo/" + name) as Texture2D;
                break;
            }
            case TYPE.EMOJI: {
                tex = Resources.Load("AssetBundle/Texture/Emoji/" + name) as Texture2D;
                break;
            }
            case TYPE.DEFAULT: {
                tex = Resources.Load("AssetBundle/Texture/Default/" + name) as Texture2D;
                break;
            }
        }
       
        if (tex == null && s_AssetBundle != null) {
            var s_Str = name.Split('/');
            tex = s_AssetBundle.LoadAsset(s_Str[s_Str.Length - 1]) as Texture2D;
        }

        // When checkNull is false a miss returns null and nothing is cached. Otherwise the
        // placeholder texture at AssetBundle/0 is used and pooled under "none".
        if (tex == null){
            if(!checkNull){
                return null;
            }
            tex = Resources.Load("AssetBundle/0") as Texture2D;
            name = "none";
        }
        if (!s_SpritePool.ContainsKey(name)) {
            // The rect covers the whole texture and the pivot is at its center.
            s_SpritePool.Add(name, new SpriteInfo
            {
                sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height),
                            new Vector2(0.5f, 0.5f), pixelPer),
                autoDestroy = inAutoDestroy
            });
            s_SpritePool[name].sprite.name = name;
        }

        return s_SpritePool[name].sprite;
    }

    /// <summary>
    /// Answers with the same lookup order as GetSprite but creates and caches nothing. It has no
    /// itemName override, no background or world fallbacks, and no ITEM_INFO or DEFAULT folders, so
    /// those types are found only in the bundle.
    /// </summary>
    public bool ExistSprite(TYPE type, string name, bool inAutoDestroy = true, float pixelPer = 200f) {
        if (name == null) {
            return false;
        }
        if (type == AssetManager.TYPE.ITEM) {
            name = GetNameFromItemIds(name);
        }
        if (s_SpritePool.ContainsKey(name)) {
            return true;
        }

        Texture2D tex = null;
        switch (type) {
            case TYPE.BLOCK: {
                tex = Resources.Load("AssetBundle/Texture/Block/" + name) as Texture2D;
                break;
            }
            case TYPE.INGAME_BG: {
                tex = Resources.Load("AssetBundle/Texture/Bg/" + name) as Texture2D;
                break;
            }
            case TYPE.INGAME_TUTORIAL: {
                tex = Resources.Load("AssetBundle/Texture/InGame/Tutorial/" + name) as Texture2D;
                break;
            }
            case TYPE.WORLD: {
                tex = Resources.Load("AssetBundle/Texture/World/" + name) as Texture2D;
                break;
            }
            case TYPE.ITEM: {
                tex = Resources.Load("AssetBundle/Texture/Item/" + name) as Texture2D;
                break;
            }
            case TYPE.ITEM_SHOP: {
                tex = Resources.Load("AssetBundle/Texture/Item/Shop/" + name) as Texture2D;
                break;
            }
            case TYPE.EMOJI: {
                tex = Resources.Load("AssetBundle/Texture/Emoji/" + name) as Texture2D;
                break;
            }
        }
        if (tex == null && s_AssetBundle != null) {
            var s_Str = name.Split('/');
            tex = s_AssetBundle.LoadAsset(s_Str[s_Str.Length - 1]) as Texture2D;
        }

        return tex != null;
    }
    /// <summary>
    /// Expects input of the form "id:value" with at least one colon. Ids 1, 2 and 5 map to fixed
    /// names, 3 maps to item_ plus the value, and any other id maps to item_unknown. For example,
    /// "2:500" gives item_coin.
    /// </summary>
    public string GetNameFromItemIds(string inIds) {
        string[] s = inIds.Split(':');
        string id = s[0];
        string value = s[1];
        if (id == "1") {
            return "item_cash";
        } else if (id == "2") {
            return "item_coin";
        } else if (id == "5") {
            return "item_heart";
        } else if (id == "3") {
            return "item_" + value;
        }
        return "item_unknown";
    }
    /// <summary>
    /// Only BLOCK is read from Resources; other types go straight to the bundle and then to the
    /// placeholder. Textures returned here are not pooled.
    /// </summary>
    public Texture2D GetTex2D(TYPE type, string name) {
        Texture2D tex = null;
        switch (type) {
            case TYPE.BLOCK: {
                tex = Resources.Load("AssetBundle/Texture/Block/" + name) as Texture2D;
                break;
            }
        }

        if (tex == null && s_AssetBundle != null) {
            var s_Str = name.Split('/');
            tex = s_AssetBundle.LoadAsset(s_Str[s_Str.Length - 1]) as Texture2D;
        }

        if (tex == null) {
            tex = Resources.Load("AssetBundle/0") as Texture2D;
        }
        return tex;
    }

    public void CreateBundle(AssetBundle inAssetBundle) {
        // Replaces the stored reference without unloading a previously registered bundle.
        s_AssetBundle = inAssetBundle;
    }

    public void CreateFontBundle(AssetBundle isAssetBundle) {
        s_FontAssetBundle = isAssetBundle;
    }


    /// <summary>
    /// Destroys every pooled sprite regardless of autoDestroy, empties the pool, and unloads both
    /// bundles together with the objects loaded from them.
    /// </summary>
    public void UnloadAll() {
        Resources.UnloadUnusedAssets();
        if (s_SpritePool != null) {
            var keys = new List<string>(s_SpritePool.Keys);
            for (int index = 0; index < keys.Count; ++index) {
                if (s_SpritePool[keys[index]].sprite != null) {
                    UnityEngine.Object.Destroy(s_SpritePool[keys[index]].sprite);
                }
                s_SpritePool.Remove(keys[index]);
            }
        }
        System.GC.Collect();
        if (s_AssetBundle != null) {
            s_AssetBundle.Unload(true);
        }

        if (s_FontAssetBundle != null)
        {
            s_FontAssetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Destroys and removes only the entries flagged autoDestroy, so sprites created with
    /// inAutoDestroy false survive each cleanup. The keys are copied to a list first so the
    /// dictionary can be changed inside the loop.
    /// </summary>
    public void Clean() {
        Resources.UnloadUnusedAssets();
        if (s_SpritePool != null) {
            var keys = new List<string>(s_SpritePool.Keys);
            for (int index = 0; index < keys.Count; ++index) {
                if (s_SpritePool[keys[index]].autoDestroy) {
                    if (s_SpritePool[keys[index]].sprite != null) {
                        UnityEngine.Object.Destroy(s_SpritePool[keys[index]].sprite);
                    }
                    s_SpritePool.Remove(keys[index]);
                }
            }
        }
        System.GC.Collect();
    }

    /// <summary>
    /// Values start at 0 and follow declaration order, so inserting a member renumbers every member
    /// after it.
    /// </summary>
    public enum TYPE {
        WORLD = 0,
        BLOCK,
        INGAME_BG,
        INGAME_TUTORIAL,
        ITEM,
        ITEM_INFO,
        EMOJI,
        MAPTOOL,
        ITEM_SHOP,
        DEFAULT
    }

    /// <summary>
    /// A pool entry that pairs the created sprite with whether Clean may destroy it.
    /// </summary>
    public class SpriteInfo {
        public Sprite sprite;
        public bool autoDestroy;
    }
}
