/*
 * Draws and animates one board cell from its type, option list and per-option values. A cell is
 * set up with Init and given a GameEngine through SetGameEngine. After type, typeValue, option and
 * optionValue are filled, DrawItem builds any Spine and sprite children it lacks, draws each layer
 * and restacks them by depth. Spine playback runs through one named coroutine at a time. Warp
 * animations carry a block and a callback in a Hashtable to their trigger and completion handlers,
 * and Clear resets the cell and parks it off-screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// Codes stored in Board.option. Board.optionValue keeps a value under the same code, such as the
/// warp animation number or the chicken-way sprite number.
/// </summary>
public class BoardOption
{
    public const int IDLE = 0;
    public const int WARP = 1;
    public const int CHICKEN_WAY = 2;
    public const int NINJA_SHEEP_BLOCK_BOUNDARY = 1002;
}

/// <summary>
/// Codes for Board.type. DrawItem switches on these to decide which child to create and draw, and
/// GetSpine maps them to a Spine child.
/// </summary>
public class BoardType
{
    public const int IDLE = 0;
    public const int EGG = 1;
    public const int CHICKEN_CHANGE_DIRECTION = 2;
    public const int BELT_LEFT = 3;
    public const int BELT_RIGHT = 4;
    public const int BELT_UP = 5;
    public const int BELT_DOWN = 6;
    public const int HIDE_WALL = 7;
    public const int REST = 8;
}

public class Board : SYTARABehaviour
{
    /// <summary>
    /// Prefix for every child prefab path passed to CreateObject, so "Board_Belt" loads from this
    /// folder.
    /// </summary>
    private const string BOARD_PREFAB_PATH = "AssetBundle/Prefab/InGame/Board/";
    public Vector3 originPos;

    /// <summary>
    /// Renderers of the Spine children, read by SortingLayer and Fade.
    /// </summary>
    private List<Renderer> spineRendererList = new List<Renderer>();
    /// <summary>
    /// Sprite renderers created at runtime or taken from the warp prefab. The serialized base, top,
    /// bottom and option renderers are not in this list, so HideAllRenderer, SortingLayer and Fade
    /// leave them alone.
    /// </summary>
    private List<SpriteRenderer> rendererList = new List<SpriteRenderer>();

    public SpriteRenderer rendererBottom;
    public SpriteRenderer rendererBase;            
    [SerializeField]
    private SpriteRenderer rendererOption;
    [SerializeField]
    private SpriteRenderer rendererTop;
    private SpriteRenderer rendererBelt;
    private SpriteRenderer rendererRest;

    /// <summary>
    /// Depth groups filled by Awake and DrawItem. Reorder sets each member's local z to its group's
    /// HeightOfBoard value plus the column x; group 1 (warp) gets z equal to x alone.
    /// </summary>
    private List<GameObject> sortingGroup1 = new List<GameObject>();
    private List<GameObject> sortingGroup4 = new List<GameObject>();
    private List<GameObject> sortingGroup7 = new List<GameObject>();
    private List<GameObject> sortingGroup8 = new List<GameObject>();
    private List<GameObject> sortingGroup9 = new List<GameObject>();

    private SkeletonAnimation spineEgg;
    private SkeletonAnimation spineBelt;
    private SkeletonAnimation spineHideWall;

    private AnimationController aniWarp;
    private bool readyToAnimate;

    public delegate void OnComplete(Hashtable data);
    private GameEngine _gameEngine;

    /// <summary>
    /// Backing field for the index property, which also derives column x and row y.
    /// </summary>
    private int _index;
    private int x;
    private int y;
    public int type;
    public int typeValue;
    public List<int> option = new List<int>();
    public Dictionary<int, int> optionValue = new Dictionary<int, int>();
    /// <summary>
    /// Bit flags. Only STATE_SHOW_HIDE_WALL is used, and it chooses the hide wall's resting
    /// animation.
    /// </summary>
    public Flags state = new Flags(STATE_IDLE);
    public int warpGroupIndex;
    public int missionNinjaNumber;
    public List<int> beltGroupNumbers = new List<int>();
    /// <summary>
    /// Maps a belt group number (key) to an index within that group; GetBeltMinimumGroupNumber
    /// scans the keys and GetBeltMinimumGroupIndex scans the values.
    /// </summary>
    public Dictionary<int, int> beltGroupIndexes = new Dictionary<int, int>();
    
    public const uint STATE_IDLE = 0;
    public const uint STATE_SHOW_HIDE_WALL = 1;

    /// <summary>
    /// Registers the serialized renderers in their depth groups once, so rendererTop, rendererBase
    /// and rendererBottom must be assigned on the prefab.
    /// </summary>
    private void Awake()
    {
        sortingGroup7.Add(rendererTop.gameObject);
        sortingGroup8.Add(rendererBase.gameObject);
        sortingGroup9.Add(rendererBottom.gameObject);
    }

    /// <summary>
    /// Stores the cell's resting position and clears all earlier state, so a reused board starts
    /// blank before type and options are filled in.
    /// </summary>
    public void Init(Vector3 indexPos)
    {
        originPos = indexPos;
        Reset();
    }

    /// <summary>
    /// Stops only the coroutine that PlaySpine started by name. Co_ShowHideWallSpine is started
    /// from an IEnumerator and keeps running.
    /// </summary>
    private void StopAllCoroutine()
    {
        StopCoroutine("Co_PlaySpine");
    }

    private void StopUpdate()
    {
        readyToAnimate = false;
        StopAllCoroutine();
    }
   
    /// <summary>
    /// Sets every field to its empty marker (-1 or a cleared collection) and hides all children.
    /// Assigning index = -1 goes through the property, which skips recomputing x and y, so they
    /// keep their last values until a non-negative index is set.
    /// </summary>
    private void Reset()
    {
        state.Reset();
        index = -1;
        type = -1;
        typeValue = -1;
        option.Clear();
        optionValue.Clear();
        warpGroupIndex = -1;
        missionNinjaNumber = -1;
        beltGroupNumbers.Clear();
        beltGroupIndexes.Clear();
        HideAll();
    }

    /// <summary>
    /// Only deactivates children. Lazily created ones stay allocated and are reused by the next
    /// DrawItem.
    /// </summary>
    private void HideAll()
    {
        rendererBase.gameObject.SetActive(false);
        rendererTop.gameObject.SetActive(false);
        rendererBottom.gameObject.SetActive(false);
        rendererOption.gameObject.SetActive(false);
        if (rendererBelt != null) { rendererBelt.gameObject.SetActive(false); }
        if (rendererRest != null) { rendererRest.gameObject.SetActive(false); }
        HideAllAni();
        HideAllSpine();
    }

    /// <summary>
    /// The warp controller is stopped as well as hidden.
    /// </summary>
    public void HideAllAni()
    {
        if (aniWarp == null) { return; }
        aniWarp.Stop();
        aniWarp.gameObject.SetActive(false);
    }

    public void HideAllSpine()
    {
        if (spineEgg != null) { spineEgg.gameObject.SetActive(false); }
        if (spineBelt != null) { spineBelt.gameObject.SetActive(false); }
        if (spineHideWall != null) { spineHideWall.gameObject.SetActive(false); }
    }
    
    /// <summary>
    /// Builds each child the first time its type or option needs it, registers it in the renderer
    /// lists and a depth group, then draws it. Children survive Reset, so the null checks keep them
    /// from being built twice. The type sets at most one main layer, and the warp, chicken-way and
    /// ninja-boundary options add layers on top before Reorder restacks everything. Needs type and
    /// options set first, and SetGameEngine when the warp option is present, because DrawWarp asks
    /// the engine for a block.
    /// </summary>
    public void DrawItem()
    {
        switch (type)
        {
            case BoardType.EGG:
                if (spineEgg == null)
                {
                    spineEgg = this.CreateBundleComponent<SkeletonAnimation>("Board_SpineEgg");
                    sortingGroup4.Add(spineEgg.gameObject);
                    spineRendererList.Add(spineEgg.GetComponent<Renderer>());
                }
                DrawEgg();
                break;

            case BoardType.BELT_LEFT:
            case BoardType.BELT_RIGHT:
            case BoardType.BELT_UP:
            case BoardType.BELT_DOWN:
                if (rendererBelt == null)
                {
                    rendererBelt = this.CreateComponent<SpriteRenderer>("Board_Belt");
                    rendererList.Add(rendererBelt);
                    sortingGroup8.Add(rendererBelt.gameObject);
                }
                if (spineBelt == null)
                {
                    spineBelt = this.CreateBundleComponent<SkeletonAnimation>("Board_SpineBelt");
                    sortingGroup7.Add(spineBelt.gameObject);
                    spineRendererList.Add(spineBelt.GetComponent<Renderer>());
                }
                DrawBelt();
                break;

            case BoardType.CHICKEN_CHANGE_DIRECTION:
                DrawChangeDirection();
                break;

            case BoardType.HIDE_WALL:
                if (spineHideWall == null)
                {
                    spineHideWall = this.CreateBundleComponent<SkeletonAnimation>("Board_SpineHideWall");
                    sortingGroup4.Add(spineHideWall.gameObject);
                    spineRendererList.Add(spineHideWall.GetComponent<Renderer>());
                }
                DrawHideWall();
                break;                

            case BoardType.REST:
                if (rendererRest == null)
                {
                    rendererRest = this.CreateComponent<SpriteRenderer>("Board_Rest");
                    rendererList.Add(rendererRest);
                    sortingGroup4.Add(rendererRest.gameObject);
                }
                DrawRest();
                break;                
        }

        // Particle shaders are processed here because CreateComponent, unlike
        // CreateBundleComponent, does not process the instance.
        if (option.Contains(BoardOption.WARP))
        {
            if (aniWarp == null)
            {
                aniWarp = this.CreateComponent<AnimationController>("Board_AniWarp");
                sortingGroup1.Add(aniWarp.gameObject);
                ComponentBoardWarp aniBoard = aniWarp.GetComponent<ComponentBoardWarp>();
                if (aniBoard != null)
                {
                    for (int i = 0; i < aniBoard.rendererList.Count; i++)
                    {
                        rendererList.Add(aniBoard.rendererList[i]);
                    }

                    for (int i = 0; i < aniBoard.particleList.Count; i++)
                    {
                        ParticleSystem particle = aniBoard.particleList[i];
                        AssetManager.it.ProcessShader(particle.gameObject);
                    }
                }
            }
            DrawWarp();
        }

        if (option.Contains(BoardOption.CHICKEN_WAY))
        {
            DrawChickenWay();
        }

        if (option.Contains(BoardOption.NINJA_SHEEP_BLOCK_BOUNDARY))
        {
            DrawMissionNinjaBlockBoundary();
        }

        Reorder();
    }

    private void DrawEgg()
    {
        PlaySpine("Normal1");
    }       

    /// <summary>
    /// A belt uses two layers: a looping Spine named by direction plus typeValue, and a numbered
    /// sprite. For example, BELT_LEFT with typeValue 3 plays "Left3" and shows the sprite
    /// "board_belt_left_003".
    /// </summary>
    private void DrawBelt()
    {
        SkeletonAnimation target = GetSpine();
        if (target == null) { return; }
        
        // 스파인
        string dir = string.Empty;
        switch (type)
        {
            case BoardType.BELT_LEFT: dir = "Left"; break;
            case BoardType.BELT_RIGHT: dir = "Right"; break;
            case BoardType.BELT_UP: dir = "Up"; break;
            case BoardType.BELT_DOWN: dir = "Down"; break;
        }
        string spineName = GetDirectionToString(type, string.Empty, typeValue.ToString());
        PlaySpine(spineName);

        // 숫자
        string baseFormat = "board_belt_{0}_{1:D3}";
        spineName = string.Format(baseFormat, dir.ToLower(), typeValue);
        rendererBelt.sprite = GetSprite(spineName);
        rendererBelt.gameObject.SetActive(true);
    }

    /// <summary>
    /// typeValue picks the arrow sprite, zero-padded to three digits, so 5 gives "board_dir_005".
    /// This sprite comes from the MAPTOOL set rather than from the theme sprites used elsewhere.
    /// </summary>
    private void DrawChangeDirection()
    {   
        string spineName = string.Format("board_dir_{0:D3}", typeValue);
        rendererTop.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.MAPTOOL, spineName);
        rendererTop.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resting pose of the hide wall: Normal2 while STATE_SHOW_HIDE_WALL is set and Normal1
    /// otherwise. Both loop through PlaySpine's default.
    /// </summary>
    private void DrawHideWall()
    {
        SkeletonAnimation target = GetSpine();
        if (target == null) { return; }

        if (state.Has(STATE_SHOW_HIDE_WALL))
        {
            PlaySpine("Normal2");
        }
        else
        {
            PlaySpine("Normal1");
        }
    }

    /// <summary>
    /// The rest marker comes from the BLOCK sprite set, not from the theme.
    /// </summary>
    private void DrawRest()
    {
        rendererRest.gameObject.SetActive(true);
        rendererRest.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.BLOCK, "board_chicken_rest");
    }
    
    /// <summary>
    /// Plays the warp controller's up or down animation for the warp number in optionValue[WARP].
    /// The block and callback travel in a Hashtable to the handlers. When no callback is given, no
    /// table is built, so the triggers also leave the block untouched. aniWarp must exist from
    /// DrawItem and the WARP value must be present, since the dictionary lookup throws otherwise.
    /// The teleport sound plays only for an up animation with last set.
    /// </summary>
    public void ShowWarpAni(bool isUpAnimation, Block block, OnComplete callback = null, bool last = false)
    {
        Hashtable extra = null;
        if (callback != null)
        {
            extra = new Hashtable();
            if (block != null) { extra.Add("block", block); }
            if (callback != null) { extra.Add("callback", callback); }
        }

        string name;
        if (isUpAnimation)
        {
            name = string.Format("Change_{0}_Up", optionValue[BoardOption.WARP]);
            if (last) { 
                SoundManager.it.PlaySFX("sfx_teleport", false); 
            }
        }
        else
        {
            name = string.Format("Change_{0}_Down", optionValue[BoardOption.WARP]);
        }
        aniWarp.gameObject.SetActive(true);
        if (isUpAnimation)
        {
            aniWarp.Play(name, OnCompleteWarpUpAni, OnTriggerWarpUpAni, extra);
        }
        else
        {
            aniWarp.Play(name, OnCompleteWarpDownAni, OnTriggerWarpDownAni, extra);
        }
    }

    /// <summary>
    /// On the up animation's trigger the block is hidden, so it seems to leave the cell.
    /// </summary>
    private void OnTriggerWarpUpAni(AnimationController controller, int state, Hashtable data)
    {
        if (data == null) { return; }
        if (data.ContainsKey("block") == false) { return; }

        Block block = (Block)data["block"];
        if (block == null) { return; }

        block.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands the caller's callback a fresh table holding only the block, so the caller learns which
    /// block left.
    /// </summary>
    private void OnCompleteWarpUpAni(AnimationController controller, Hashtable data)
    {
        if (data != null)
        {
            if (data.ContainsKey("callback"))
            {
                OnComplete callback = (OnComplete)data["callback"];
                if (callback != null)
                {
                    Hashtable extra = new Hashtable();
                    if (data.ContainsKey("block"))
                    {
                        extra.Add("block", (Block)data["block"]);
                    }
                    callback(extra);
                }
            }
        }
    }

    /// <summary>
    /// On the down animation's trigger the block is shown again at the engine's position for its
    /// index. That position becomes its originPos, and the block redraws. Needs _gameEngine set.
    /// </summary>
    private void OnTriggerWarpDownAni(AnimationController controller, int state, Hashtable data)
    {
        if (data == null) { return; }
        if (data.ContainsKey("block") == false) { return; }

        Block block = (Block)data["block"];
        if (block == null) { return; }

        Vector3 position = _gameEngine.ToPosition(block.index);
        block.gameObject.SetActive(true);
        block.originPos = position;		
		block.transform.localPosition = position;
        block.DrawItem();
    }

    /// <summary>
    /// The down animation's completion calls the callback with null rather than with the block.
    /// </summary>
    private void OnCompleteWarpDownAni(AnimationController controller, Hashtable data) {
        if (data != null)
        {
            if (data.ContainsKey("callback"))
            {
                OnComplete callback = (OnComplete)data["callback"];
                if (callback != null)
                {                    
                    callback(null);
                }
            }
        }
    }
    
    /// <summary>
    /// Stops any running Co_PlaySpine before starting a new one, so only the latest request drives
    /// the spine and a cancelled play never fires its callback. Starting the coroutine by name is
    /// what lets StopAllCoroutine stop it. loop defaults to true.
    /// </summary>
    public void PlaySpine(string name, OnComplete callback = null, bool loop = true, Hashtable data = null)
    {
        StopUpdate();
        StartCoroutine("Co_PlaySpine", SYTARACommon.Hash("name", name
            , "callback", callback
            , "loop", loop
            , "hash", data));
    }

    /// <summary>
    /// Plays on whichever spine GetSpine picks for the current type. A non-looping play waits the
    /// animation length from GetDuration, then calls the callback with the passed "hash" table;
    /// looping plays never call back. Returns early on an empty table, on no spine for this type or
    /// on an empty name.
    /// </summary>
    private IEnumerator Co_PlaySpine(Hashtable data)
    {       
        if (data == null || data.Count <= 0) { yield break; }

        SkeletonAnimation target = GetSpine();
        if (target == null) { yield break; }

        bool loop = data.ContainsKey("loop") ? (bool)data["loop"] : false ;
        string spineName = data.ContainsKey("name") ? data["name"].ToString() : string.Empty ;
        OnComplete callback = data.ContainsKey("callback") ? (OnComplete)data["callback"] : null;
        if (spineName == string.Empty) { yield break; }

        target.gameObject.SetActive(true);
        AnimationMethods.Stop(target);
        AnimationMethods.Play(target, spineName, loop);
        if (loop == false)
        {
            float duration = GetDuration(spineName);
            yield return new WaitForSeconds(duration);
            if (callback != null)
            {
                Hashtable hash = null;
                if (data.ContainsKey("hash"))
                {
                    hash = (Hashtable)data["hash"];
                }
                callback(hash);
            }
        }
    }

    /// <summary>
    /// Animates the hide wall in (true) or out (false) and records that in state first, so the
    /// closing DrawHideWall picks Normal2 or Normal1. The sound plays 0.2 s in, and the resting
    /// pose returns 0.267 s later. Requires spineHideWall to exist.
    /// </summary>
    public void ShowHideWallSpine(bool value)
    {
        StartCoroutine(Co_ShowHideWallSpine(value));
    }

    private IEnumerator Co_ShowHideWallSpine(bool value)
    {
        if (value)
        {
            if (state.Has(STATE_SHOW_HIDE_WALL) == false)
            {
                state.Add(STATE_SHOW_HIDE_WALL);
            }
            AnimationMethods.Stop(spineHideWall);
            AnimationMethods.Play(spineHideWall, "Appear_Play",false);
        }
        else
        {
            if (state.Has(STATE_SHOW_HIDE_WALL) == true)
            {
                state.Remove(STATE_SHOW_HIDE_WALL);
            }
            AnimationMethods.Stop(spineHideWall);
            AnimationMethods.Play(spineHideWall, "Appear_Back",false);
        }
        yield return new WaitForSeconds(0.2f);
        SoundManager.it.PlaySFX("sfx_hide_wall_block", false);
        yield return new WaitForSeconds(0.267f);
        DrawHideWall();

        yield return null;
    }

    /// <summary>
    /// Places the warp effect above the cell. x moves to -4 when the engine reports a block at this
    /// index and stays 0 otherwise; y is 4, and z is kept for Reorder to set. Then it loops
    /// "Idle_n" for warp number n, for example "Idle_2".
    /// </summary>
    private void DrawWarp()
    {
        aniWarp.gameObject.SetActive(true);
        aniWarp.Stop();
        Block block = _gameEngine.GetBlock(index);        
        Vector3 position = new Vector3(0, 0, aniWarp.transform.localPosition.z);
        if (block != null) { position.x = -4f; }
        position.y = 4f;
        aniWarp.transform.localPosition = position;
        string name = string.Format("Idle_{0}", optionValue[BoardOption.WARP]);
        aniWarp.Play(name);
    }

    /// <summary>
    /// Chicken-path sprite on the bottom layer, numbered by optionValue[CHICKEN_WAY], so 12 gives
    /// "board_chicken_way_012".
    /// </summary>
    private void DrawChickenWay()
    {
        int num = optionValue[BoardOption.CHICKEN_WAY];
        string format = "board_chicken_way_{0:D3}";
        string name = string.Format(format, num);

        rendererBottom.sprite = GetSprite(name);
        rendererBottom.gameObject.SetActive(true);
    }

    /// <summary>
    /// The boundary marker reuses the base renderer.
    /// </summary>
    private void DrawMissionNinjaBlockBoundary()
    {
        rendererBase.sprite = GetSprite("board_mission_boundary");
        rendererBase.gameObject.SetActive(true);
    }

    /// <summary>
    /// Plays Jump once, and its callback then loops Normal1 again through DrawEgg. GetSpine chooses
    /// the spine by type, so this plays only when type is EGG.
    /// </summary>
    public void ShowExitThrowLineSpine()
    {
        PlaySpine("Jump", delegate
        {
            DrawEgg();
        }, false);
    }

    /// <summary>
    /// Resets the fields, drops the engine reference, detaches from the parent and moves to
    /// GameState.HIDE_POS. A later use needs SetGameEngine again.
    /// </summary>
    public void Clear()
    {
        Reset();
        _gameEngine = null;
        transform.parent = null;
		transform.position = GameState.HIDE_POS;
    }

    public void SetGameEngine(GameEngine parent)
    {
        _gameEngine = parent;
    }

    /// <summary>
    /// Theme-dependent sprite lookup used for belt numbers, chicken way and the boundary.
    /// </summary>
    private Sprite GetSprite(string name)
    {
        return ThemeResourceManager.it.GetSprite(name);
    }

    /// <summary>
    /// Returns the smallest value in beltGroupIndexes, or -1 when the dictionary is empty, with
    /// 10000 as the starting minimum. For example, {2:5, 7:1} returns 1.
    /// </summary>
    public int GetBeltMinimumGroupIndex(int type = -1)
    {
        if (beltGroupIndexes == null) { return -1; }
        int idx;
        int value = 10000;
        List<int> keyList = new List<int>(beltGroupIndexes.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            idx = beltGroupIndexes[keyList[i]];
            if (value > idx)
            {
                value = idx;
            }
        }
        if (value == 10000) { return -1; }
        return value;
    }

    /// <summary>
    /// Same scan over the keys instead, so {2:5, 7:1} returns 2.
    /// </summary>
    public int GetBeltMinimumGroupNumber(int type = -1)
    {
        if (beltGroupIndexes == null) { return -1; }
        int idx;
        int value = 10000;
        List<int> keyList = new List<int>(beltGroupIndexes.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            idx = keyList[i];
            if (value > idx)
            {
                value = idx;
            }
        }
        if (value == 10000) { return -1; }
        return value;
    }

    /// <summary>
    /// Derives column and row on a 12-wide grid, so index 27 gives x 3 and y 2. Negative values are
    /// stored but leave x and y unchanged.
    /// </summary>
    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            if (_index > -1)
            {
                x = Mathf.Abs(_index % 12);
                y = _index / 12;
            }
        }
    }

    /// <summary>
    /// The egg cell counts as the exit.
    /// </summary>
    public bool IsExit() { return type == BoardType.EGG; }
    public bool IsChangeDirection() { return type == BoardType.CHICKEN_CHANGE_DIRECTION; }
    public bool IsBelt() { return type == BoardType.BELT_LEFT || type == BoardType.BELT_RIGHT || type == BoardType.BELT_UP || type == BoardType.BELT_DOWN; }
    public bool IsHideWall() { return type == BoardType.HIDE_WALL; }
    public bool IsRest() { return type == BoardType.REST; }
    public bool IsWarpOption() { return option.Contains(BoardOption.WARP); }
    public bool IsChickenWayOption() { if (option.Count <= 0) { return false; } return option.Contains(BoardOption.CHICKEN_WAY); }
    public bool IsNinjaSheepBoundaryOption() { return option.Contains(BoardOption.NINJA_SHEEP_BLOCK_BOUNDARY); }

    /// <summary>
    /// Restacks children by depth: each group's members get z equal to the group height plus column
    /// x, so cells further right sit at larger z. Null entries are skipped.
    /// </summary>
    public void Reorder()
    {
        GameObject target;
        Vector3 pos;
        for (int i = 0; i < sortingGroup1.Count; i++)
        {
            target = sortingGroup1[i];
            if (target == null) { continue; }
            pos = target.transform.localPosition;
            pos.z = x;
            target.transform.localPosition = pos;
        }
        for (int i = 0; i < sortingGroup4.Count; i++)
        {
            target = sortingGroup4[i];
            if (target == null) { continue; }
            pos = target.transform.localPosition;
            pos.z = (int)(HeightOfBoard.Four) + x;
            target.transform.localPosition = pos;
        }
        for (int i = 0; i < sortingGroup7.Count; i++)
        {
            target = sortingGroup7[i];
            if (target == null) { continue; }
            pos = target.transform.localPosition;
            pos.z = (int)(HeightOfBoard.Seven) + x;
            target.transform.localPosition = pos;
        }
        for (int i = 0; i < sortingGroup8.Count; i++)
        {
            target = sortingGroup8[i];
            if (target == null) { continue; }
            pos = target.transform.localPosition;
            pos.z = (int)(HeightOfBoard.Eight) + x;
            target.transform.localPosition = pos;
        }
        for (int i = 0; i < sortingGroup9.Count; i++)
        {
            target = sortingGroup9[i];
            if (target == null) { continue; }
            pos = target.transform.localPosition;
            pos.z = (int)(HeightOfBoard.Nine) + x;
            target.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Moves every tracked sprite and Spine renderer to the named sorting layer. The serialized
    /// renderers are not tracked and keep their layer.
    /// </summary>
    public void SortingLayer(string name = "Block")
    {
        SpriteRenderer spriteRenderer;
        Renderer renderer;
        for (int i = 0; i < rendererList.Count; i++)
        {
            spriteRenderer = rendererList[i];
            if (spriteRenderer == null) { continue; }
            spriteRenderer.sortingLayerName = name;
        }

        for (int i = 0; i < spineRendererList.Count; i++)
        {
            renderer = spineRendererList[i];
            if (renderer == null) { continue; }
            renderer.sortingLayerName = name;
        }
    }

    /// <summary>
    /// Maps the current type to its Spine child. Returns null for types without one, or before
    /// DrawItem has built it.
    /// </summary>
    private SkeletonAnimation GetSpine()
    {
        SkeletonAnimation target = null;
        switch (type)
        {
            case BoardType.EGG:
                target = spineEgg;
                break;
            case BoardType.BELT_LEFT:
            case BoardType.BELT_RIGHT:
            case BoardType.BELT_UP:
            case BoardType.BELT_DOWN:
                target = spineBelt;
                break;
            case BoardType.HIDE_WALL:
                target = spineHideWall;
                break;
        }
        return target;
    }

    /// <summary>
    /// Finds the animation's position in the skeleton data by name and asks AnimationMethods for
    /// the duration at that position. Returns 0 when there is no spine, no animations or no match,
    /// so a non-looping PlaySpine then calls back after a zero-second wait.
    /// </summary>
    private float GetDuration(string name)
    {
        float duration = 0f;

        SkeletonAnimation target = GetSpine();
        if (target == null) { return duration; }

        List<Spine.Animation> animationList = target.skeleton.Data.Animations;
        if (animationList == null) { return duration; }
        if (animationList.Count <= 0) { return duration; }
        int index = -1;
        for (int i = 0; i < animationList.Count; i++)
        {
            if (name == animationList[i].Name)
            {
                index = i;
                break;
            }
        }
        if (index == -1) { return duration; }
        return AnimationMethods.GetDuration(target, index);
    }

    /// <summary>
    /// Builds direction names for belt types: (BELT_UP, "", "2") gives "Up2". A non-belt value
    /// yields only the prefixes.
    /// </summary>
    public string GetDirectionToString(int value, string frontPrefix = "", string rearPrefix = "")
    {
        string result = string.Empty;
        switch (value)
        {
            case BoardType.BELT_LEFT: result = "Left"; break;
            case BoardType.BELT_RIGHT: result = "Right"; break;
            case BoardType.BELT_UP: result = "Up"; break;
            case BoardType.BELT_DOWN: result = "Down"; break;
        }
        if (frontPrefix != string.Empty) { result = frontPrefix + result; }
        if (rearPrefix != string.Empty) { result = result + rearPrefix; }
        return result;
    }

    /// <summary>
    /// Returns true when there is no spine or no current animation. Otherwise it checks whether the
    /// current name contains the given name, so "Normal" matches both Normal1 and Normal2.
    /// </summary>
    public bool IsPlayingSpine(string name)
    {   
        SkeletonAnimation target = GetSpine();
        if (target == null || target.AnimationName == null)
        {
            return true;
        }
        return target.AnimationName.Contains(name);
    }

    #region Create Method

    /// <summary>
    /// Instantiates a prefab under BOARD_PREFAB_PATH as a child at local zero.
    /// </summary>
    private GameObject CreateObject(string path)
    {
        GameObject instance = AssetManager.it.GetGameObject(BOARD_PREFAB_PATH + path);
        instance.transform.SetParent(transform);
        instance.transform.localPosition = Vector3.zero;
        return instance;
    }

    /// <summary>
    /// Returns the component with its object inactive; the draw methods activate it when needed.
    /// </summary>
    private T CreateComponent<T>(string path) where T : Component
    {
        GameObject instance = CreateObject(path);
        T result = instance.GetComponent<T>();
        instance.SetActive(false);
        return result;
    }

    /// <summary>
    /// Same as CreateComponent, but also runs AssetManager.ProcessShader on the whole instance;
    /// used for the Spine children.
    /// </summary>
    private T CreateBundleComponent<T>(string path) where T : Component
    {
        GameObject instance = CreateObject(path);
        AssetManager.it.ProcessShader(instance);
        T result = instance.GetComponent<T>();        
        instance.SetActive(false);        
        return result;
    }

    #endregion Create Method

    /// <summary>
    /// Hides only the egg and belt spines and the base and top sprites. The hide wall, rest, belt
    /// sprite, bottom and warp are left as they are.
    /// </summary>
    public void HideAllBoardTypes()
    {    
        if (spineEgg != null) { spineEgg.gameObject.SetActive(false); }
        if (spineBelt != null) { spineBelt.gameObject.SetActive(false); }
        rendererBase.gameObject.SetActive(false);
        rendererTop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides only the runtime-tracked sprites: belt, rest and the warp prefab's renderers.
    /// </summary>
    public void HideAllRenderer()
    {
        SpriteRenderer renderer;        
        for (int i = 0; i < rendererList.Count; i++)
        {
            renderer = rendererList[i];
            if(renderer == null) { continue; }
            renderer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies alpha to each Spine skeleton and each tracked sprite. Sprite color is reset to white
    /// at that alpha, so any tint is lost, and serialized renderers are not faded.
    /// </summary>
    public void Fade(float alpha)
    {        
        Renderer renderer;
        SkeletonAnimation spine;
        for (int i = 0; i < spineRendererList.Count; i++)
        {
            renderer = spineRendererList[i];
            if (renderer == null) { continue; }
            spine = renderer.GetComponent<SkeletonAnimation>();
            if (spine == null || spine.skeleton == null) { continue; }
            spine.skeleton.a = alpha;
        }
        SpriteRenderer spriteRenderer;
        for (int i = 0; i < rendererList.Count; i++)
        {
            spriteRenderer = rendererList[i];
            if (spriteRenderer == null) { continue; }
            spriteRenderer.color = new Color(1f, 1f, 1f, alpha);            
        }
    }
}
