/*
 * Preloads in-game effect prefabs and score fonts, keeps ready instances or pools keyed by
 * EffectTypeDetail, and warms each effect up before signalling completion. LoadResouces stores the
 * callback and starts Co_LoadResources, which instantiates each prefab according to its
 * GameEffectType, loads the fonts, then runs the PrePlay methods. Sprites, text and fonts are
 * marked as played at once. Spine, animation and particle effects play in coroutines that mark
 * them when they finish. Every mark lands in playedEffectList, and loading ends once that list is
 * as long as the EffectTypeDetail enum.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameEffectManager : SYTARABehaviour
{
    /// <summary>
    /// Callback run once loading and warm-up have finished.
    /// </summary>
    public delegate void OnComplete();
    
    #region Constant
    
    /// <summary>
    /// Folder loaded in full by Resources.LoadAll; each prefab in it must be named after an
    /// EffectTypeDetail member.
    /// </summary>
    private const string PREFAB_PATH = "Common_Asset/Prefab/InGame/Effect/";
    /// <summary>
    /// Folder holding the fonts score_text_001_Font through score_text_008_Font.
    /// </summary>
    private const string FONT_PATH = "Common_Asset/Texture/InGame/Effect/Text/";
    
    #endregion Constant
    
    #region Property
    
    /// <summary>
    /// Effect types that finished warm-up. Its count, compared with the enum size, decides when
    /// loading ends, and once it is non-empty later LoadResouces calls return at once.
    /// </summary>
    private List<EffectTypeDetail> playedEffectList = new List<EffectTypeDetail>();
    
    /// <summary>
    /// Single instances live in the plain dictionaries and pooled effects in the matching pool
    /// dictionaries, all keyed by EffectTypeDetail; Dictionary.Add throws if two prefabs map to the
    /// same key in one dictionary.
    /// </summary>
    public Dictionary<EffectTypeDetail , SpriteRenderer> rendererDic = new Dictionary<EffectTypeDetail, SpriteRenderer>();
    public Dictionary<EffectTypeDetail , ObjectPool<SpriteRenderer>> rendererPoolDic = new Dictionary<EffectTypeDetail, ObjectPool<SpriteRenderer>>();
    
    public Dictionary<EffectTypeDetail , SkeletonAnimation> spineDic = new Dictionary<EffectTypeDetail, SkeletonAnimation>();
    public Dictionary<EffectTypeDetail , ObjectPool<SkeletonAnimation>> spinePoolDic = new Dictionary<EffectTypeDetail, ObjectPool<SkeletonAnimation>>();
    
    public Dictionary<EffectTypeDetail , AnimationController> animationDic = new Dictionary<EffectTypeDetail, AnimationController>();
    public Dictionary<EffectTypeDetail , ObjectPool<AnimationController>> animationPoolDic = new Dictionary<EffectTypeDetail, ObjectPool<AnimationController>>();
    
    public Dictionary<EffectTypeDetail , ParticleController> particleDic = new Dictionary<EffectTypeDetail , ParticleController>();    
    public Dictionary<EffectTypeDetail , ObjectPool<ParticleController>> particlePoolDic = new Dictionary<EffectTypeDetail, ObjectPool<ParticleController>>();
    
    public Dictionary<EffectTypeDetail , TextMeshCommon> textDic = new Dictionary<EffectTypeDetail , TextMeshCommon>();
    public Dictionary<EffectTypeDetail , ObjectPool<TextMeshCommon>> textPoolDic = new Dictionary<EffectTypeDetail, ObjectPool<TextMeshCommon>>();    
    /// <summary>
    /// Score fonts keyed FONT_SCORE1 to FONT_SCORE8; unlike the other entries they have no scene
    /// instance.
    /// </summary>
    public Dictionary<EffectTypeDetail , Font> fontDic = new Dictionary<EffectTypeDetail , Font>();

    #endregion Property
    
    #region Member
    
    /// <summary>
    /// Replaced on every LoadResouces call and invoked when Co_LoadResources finishes.
    /// </summary>
    private OnComplete _callback = null;
    
    #endregion Member
    
    #region Static
	
	private static GameEffectManager _instance = null;
    
	public static GameEffectManager it
    {
        get
        {
            if(_instance == null )
            {
                _instance = SYTARACommon.CreateSingleton<GameEffectManager>("(Singleton)GameEffectManager");
            }
 
            return _instance;
        }
	}
    
    #endregion Static
    
    #region System
    
    /// <summary>
    /// A call after a completed load skips the coroutine and runs the callback immediately, since
    /// playedEffectList is only filled during loading.
    /// </summary>
    public void LoadResouces(OnComplete callback)
    {
        _callback = callback;
        
        if(playedEffectList.Count > 0)
        {
            this._callback();
            return;
        }
        
        // Started by name, so StopCoroutine can stop it by the same name.
        StartCoroutine("Co_LoadResources");
    }
    
    private IEnumerator Co_LoadResources()
    {
        // All instantiation below happens in the first frame; the coroutine only yields in the
        // final wait.
        var prefabs = Resources.LoadAll<GameObject>(PREFAB_PATH);
        
        for(int i = 0; i < prefabs.Length; ++i)
        {
            // Each prefab needs a GameEffectType component; its type field picks the branch below.
            var effectType = prefabs[i].GetComponent<GameEffectType>();
            // Enum.Parse throws when the upper-cased prefab name is no EffectTypeDetail member,
            // e.g. a prefab named abc needs a member ABC.
            var effectList = (EffectTypeDetail)System.Enum.Parse(typeof(EffectTypeDetail), prefabs[i].name.ToUpper());
            
            switch(effectType.type)
            {
            case EffectType.Sprite:
                // Only the root object is searched for the SpriteRenderer here, unlike
                // CreateComponent, which also searches children.
                var obj1 = CreateObject(prefabs[i]);
                var renderer = obj1.GetComponent<SpriteRenderer>();
                
                // continue here advances the for loop, so a prefab without the component is never
                // stored under any key.
                if(renderer == null)
                    continue;
                
                rendererDic.Add(effectList, renderer);
                break;
            case EffectType.SpritePool:
                // The pool receives createCount, the prefab and CreateComponent as its creation
                // delegate.
                var rendererPool = new ObjectPool<SpriteRenderer>
                    (effectType.createCount , prefabs[i], CreateComponent<SpriteRenderer>);
                
                rendererPoolDic.Add(effectList, rendererPool);
                break;
            case EffectType.Spine:
                var obj2 = CreateObject(prefabs[i]);
                var spine = obj2.GetComponent<SkeletonAnimation>();
                
                if(spine == null)
                    continue;
                    
                spineDic.Add(effectList, spine);
                break;
            case EffectType.SpinePool:
                var spinePool = new ObjectPool<SkeletonAnimation>
                    (effectType.createCount , prefabs[i], CreateComponent<SkeletonAnimation>);
                
                spinePoolDic.Add(effectList, spinePool);
                break;
            case EffectType.Animation:
                var ani = CreateComponent<AnimationController>(prefabs[i]);
                
                if(ani == null)
                    continue;
                
                // prePlayName names the clip Co_PrePlayAni plays during warm-up.
                ani.prePlayName = effectType.prePlayName;
                animationDic.Add(effectList, ani);
                break;
            case EffectType.AnimationPool:
                var aniPool = new ObjectPool<AnimationController>
                    (effectType.createCount , prefabs[i], CreateComponent<AnimationController>);
                    
                animationPoolDic.Add(effectList, aniPool);
                break;
            case EffectType.Particle:
                var particle = CreateComponent<ParticleController>(prefabs[i]);
                
                if(particle == null)
                    continue;
                    
                particleDic.Add(effectList, particle);
                break;
            case EffectType.ParticlePool:
                var particlePool = new ObjectPool<ParticleController>
                    (effectType.createCount , prefabs[i], CreateComponent<ParticleController>);
                
                particlePoolDic.Add(effectList, particlePool);
                break;
            case EffectType.TextMesh:
                var textMesh = CreateComponent<TextMeshCommon>(prefabs[i]);
                
                if(textMesh == null)
                    continue;
                    
                textDic.Add(effectList, textMesh);
                break;
            case EffectType.TextMeshPool:
                var textPool = new ObjectPool<TextMeshCommon>
                    (effectType.createCount , prefabs[i], CreateComponent<TextMeshCommon>);

                textPoolDic.Add(effectList, textPool);
                break;
            }
        }
        
        // Loads up to eight score fonts; {1:D3} pads the index, so i = 3 requests
        // score_text_003_Font. A missing font is skipped and its FONT_SCORE key stays unmarked.
        for(int i = 1; i <= 8; ++i)
        {
            var font = Resources.Load(string.Format("{0}score_text_{1:D3}_Font", FONT_PATH, i)) as Font;
            
            if(font == null)
                continue;
            
            // The font for index i is stored under FONT_SCORE followed by i, and Enum.Parse throws
            // if that member is absent.
            var effectList = (EffectTypeDetail)System.Enum.Parse(typeof(EffectTypeDetail) , string.Format("FONT_SCORE{0}" , i));
            fontDic.Add(effectList, font);
            
            // Fonts need no warm-up, so they are marked here; the Contains check keeps each key in
            // the list once.
            if(playedEffectList.Contains(effectList))
                continue;
            
            playedEffectList.Add(effectList);
        }
        
        // Warm-up runs only after every instance exists. The sprite and text steps mark keys
        // immediately, and the other steps mark them later from coroutines.
        PrePlayRenderer();
        PrePlaySpine();
        PrePlaySpinePool();
        PrePlayAnimation();
        PrePlayAnimationPool();
        PrePlayParticle();
        PrePlayParticlePool();
        PrePlayText();
        
        // Loading ends only when playedEffectList reaches the number of enum names, so every
        // member has to be marked by one of the steps above.
        var maxCount = System.Enum.GetNames(typeof(EffectTypeDetail)).Length;
        
        // Polled once per frame while warm-up coroutines are still running.
        while(playedEffectList.Count < maxCount)
        {
            yield return null;
        }
        
        if(this._callback != null)
        {
            this._callback();
        }
        
        yield return null;
    }
    
    #endregion System
    
    #region Effect
    
    /// <summary>
    /// Sprites need no playback: each key is marked played and its instance deactivated right away.
    /// </summary>
    private void PrePlayRenderer()
    {
        // sprite render opretion
        var keys = new List<EffectTypeDetail>(rendererDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var ren = rendererDic[keys[i]];
            
            playedEffectList.Add(keys[i]);
            ren.gameObject.SetActive(false);
        }
        
        // sprite render pool object opretion
        keys = new List<EffectTypeDetail>(rendererPoolDic.Keys);        
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            // Popping and immediately pushing back touches one pooled renderer, which is then
            // deactivated while the pool keeps it.
            var ren = rendererPoolDic[keys[i]].Pop();
            rendererPoolDic[keys[i]].Push(ren);
            
            playedEffectList.Add(keys[i]);
            ren.gameObject.SetActive(false);
        }
    }
    
    
    private void PrePlaySpine()
    {
        var keys = new List<EffectTypeDetail>(spineDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var spine = spineDic[keys[i]];
            // The skeleton's first clip is the one played; a skeleton without clips is skipped,
            // and its key stays unmarked.
            var clips = spine.skeleton.Data.Animations;
            
            if(clips == null || clips.Count <= 0)
                continue;
            
            // The hashtable passes the instance, clip name, duration from GetDuration with index
            // 0, and the key to Co_PrePlaySpine.
            var data = SYTARACommon.Hash("target" , spine ,
                                      "ani_name" , clips[0].Name,
                                      "duration" , Cocos2dExtension.AnimationMethods.GetDuration(spine , 0),
                                      "type" , keys[i]);
            
            StartCoroutine(Co_PrePlaySpine(data));
        }
    }
    
    private void PrePlaySpinePool()
    {
        var keys = new List<EffectTypeDetail>(spinePoolDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var pool = spinePoolDic[keys[i]];
            
            if(pool == null)
                continue;
            
            // The popped instance stays out of the pool until Co_PrePlaySpine pushes it back,
            // which it does because the hashtable carries the pool.
            var spine = pool.Pop();
            var clips = spine.skeleton.Data.Animations;
            
            if(clips == null || clips.Count <= 0)
                continue;
            
            var data = SYTARACommon.Hash("target" , spine ,
                                      "ani_name" , clips[0].Name,
                                      "duration" , Cocos2dExtension.AnimationMethods.GetDuration(spine , 0),
                                      "type" , keys[i] , 
                                      "pool" , pool);
            
            StartCoroutine(Co_PrePlaySpine(data));
        }
    }
    
    /// <summary>
    /// Shared by single and pooled spine effects: it activates the instance, plays the clip and
    /// waits its duration, then marks the key, deactivates the instance and returns pooled ones.
    /// </summary>
    private IEnumerator Co_PrePlaySpine(Hashtable data)
    {
        if(data == null)
            yield break;
            
        // Unboxing cast, so the stored duration must be a boxed float.
        var duration = (float)data["duration"];
        var aniName = (string)data["ani_name"];
        var type = (EffectTypeDetail)data["type"];
        var spine = (SkeletonAnimation)data["target"];
        
        if(spine == null)
            yield break;
        
        spine.gameObject.SetActive(true);
        Cocos2dExtension.AnimationMethods.Play(spine , aniName , false);
        
        yield return new WaitForSeconds(duration);
        
        playedEffectList.Add(type);
        spine.gameObject.SetActive(false);
        
        // Only pooled entries carry a pool key; single instances remain in spineDic.
        if(data.ContainsKey("pool"))
        {
            var pool = (ObjectPool<SkeletonAnimation>)data["pool"];
            
            if(pool != null)
                pool.Push(spine);
        }
    }
    
    private void PrePlayAnimation()
    {
        var keys = new List<EffectTypeDetail>(animationDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var animation = animationDic[keys[i]];
            
            animation.gameObject.SetActive(true);
            
            var data = SYTARACommon.Hash("target" , animation ,
                                      "type" , keys[i]);
            
            // Each animation warms up in its own coroutine, so all animations play at the same
            // time.
            StartCoroutine(Co_PrePlayAni(data));
        }
    }

    private void PrePlayAnimationPool()
    {
        var keys = new List<EffectTypeDetail>(animationPoolDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var pool = animationPoolDic[keys[i]];
            
            if(pool == null)
                continue;
            
            var ani = pool.Pop();
            
            var data = SYTARACommon.Hash("target" , ani ,
                                      "type" , keys[i] , 
                                      "pool" , pool);
            
            StartCoroutine(Co_PrePlayAni(data));
        }
    }
    
    /// <summary>
    /// Waits a fixed one second rather than a clip length, then marks the key, deactivates the
    /// instance and returns pooled ones like Co_PrePlaySpine.
    /// </summary>
    private IEnumerator Co_PrePlayAni(Hashtable data)
    {
        if(data == null)
            yield break;
        
        var type = (EffectTypeDetail)data["type"];
        var ani = (AnimationController)data["target"];
        
        if(ani == null)
            yield break;
        
        ani.gameObject.SetActive(true);
        // Plays the clip named by prePlayName, which CreateComponent copied from the prefab's
        // GameEffectType.
        ani.Play(ani.prePlayName);
        
        yield return new WaitForSeconds(1);
        
        playedEffectList.Add(type);
        ani.gameObject.SetActive(false);
        
        if(data.ContainsKey("pool"))
        {
            var pool = (ObjectPool<AnimationController>)data["pool"];
            
            if(pool != null)
                pool.Push(ani);
        }
    }
    
    private void PrePlayParticle()
    {
        var keys = new List<EffectTypeDetail>(particleDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var particle = particleDic[keys[i]];
            particle.gameObject.SetActive(true);
            
            var data = SYTARACommon.Hash("target" , particle , 
                                      "type" , keys[i]);
            
            StartCoroutine(Co_PrePlayParticle(data));
        }
    }

    private void PrePlayParticlePool()
    {
        var keys = new List<EffectTypeDetail>(particlePoolDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var pool = particlePoolDic[keys[i]];
            
            if(pool == null)
                continue;
            
            var particle = pool.Pop();
            
            var data = SYTARACommon.Hash("target" , particle , 
                                      "type" , keys[i] , 
                                      "pool" , pool);
            
            StartCoroutine(Co_PrePlayParticle(data));
        }
    }
    
    /// <summary>
    /// Waits the controller's own duration before marking the key, deactivating the instance and
    /// returning pooled ones.
    /// </summary>
    private IEnumerator Co_PrePlayParticle(Hashtable data)
    {
        if(data == null)
            yield break;
        
        var type = (EffectTypeDetail)data["type"];
        var particle = (ParticleController)data["target"];
        
        if(particle == null)
            yield break;
        
        particle.gameObject.SetActive(true);
        particle.Play();
        
        yield return new WaitForSeconds(particle.duration);
        
        playedEffectList.Add(type);
        particle.gameObject.SetActive(false);
        
        if(data.ContainsKey("pool"))
        {
            var pool = (ObjectPool<ParticleController>)data["pool"];
            
            if(pool != null)
                pool.Push(particle);
        }
    }
    
    /// <summary>
    /// Text meshes, like sprites, are marked played and deactivated without any playback.
    /// </summary>
    private void PrePlayText()
    {
        var keys = new List<EffectTypeDetail>(textDic.Keys);
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            var text = textDic[keys[i]];
            
            playedEffectList.Add(keys[i]);
            text.gameObject.SetActive(false);
        }
        
        keys = new List<EffectTypeDetail>(textPoolDic.Keys);        
        for(int i = 0; i < keys.Count; ++i)
        {
            if(playedEffectList.Contains(keys[i]))
                continue;
            
            // Pop and push touch one pooled text mesh, which the pool keeps after it is
            // deactivated.
            var text = textPoolDic[keys[i]].Pop();
            textPoolDic[keys[i]].Push(text);
            
            playedEffectList.Add(keys[i]);
            text.gameObject.SetActive(false);
        }
    }
    
    #endregion Effect
    
    #region Utility
    
    /// <summary>
    /// localPosition is set before parenting, when it still equals world position, and SetParent
    /// with its default keeps that world position, so each instance waits at GameState.HIDE_POS
    /// under this manager, inactive.
    /// </summary>
    private GameObject CreateObject(UnityEngine.Object target)
    {
        var obj = (GameObject)Instantiate(target);
        obj.transform.localPosition = GameState.HIDE_POS;
        
        obj.transform.SetParent(transform);
        
        obj.SetActive(false);
        
        return obj;
    }
    
    /// <summary>
    /// Returns the T on the root object, else the first T among the children, inactive ones
    /// included, or null when none exists.
    /// </summary>
    private T CreateComponent<T>(UnityEngine.Object target)
    {
        var obj = CreateObject(target);
        
        var com = obj.GetComponent<T>();
        
        if(com == null)
            com = obj.GetComponentInChildren<T>(true);

        // For AnimationController only, prePlayName is copied from the root's GameEffectType so
        // warm-up knows which clip to play.
        if(com != null && com is AnimationController)
        {
            var effectType = obj.GetComponent<GameEffectType>();
            (com as AnimationController).prePlayName = effectType.prePlayName;
        }
        
        return com;
    }

    #endregion Utility
}
