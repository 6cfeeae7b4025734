using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// The board rules. The board is a grid of 12 columns (as Block.index and Board.index count them)
/// and ROW_COUNT rows; index = row * 12 + column, row 0 at the top. Two blocks of the same kind match
/// when a line of at most three straight segments joins them through empty cells; the ring just
/// outside the grid counts as empty. A tap is mapped to a cell in Update and handed to
/// GameController.Update through GameState.currentBlockIndex, which then calls CheckBlock.
/// </summary>
public class GameEngine : MonoBehaviour
{
    public enum CheckPossibleBlockType
    {
        IDLE,                       // a pang hammer pair is left
        REMOVABLE_GOLD_HAMMER,      // a gold hammer pair is left
        INCLUDE_ALL_SPECIAL_BLOCK   // any breakable block is left
    }

    public const int COLUMN_COUNT = 12;
    public const int ROW_COUNT = 14;
    private const float BLOCK_WIDTH = 50f;
    private const float BLOCK_HEIGHT = 58f;
    // Column 0 and row 0; the 12 columns are centred on x 320.
    private const float START_X = 45f;
    private const float START_Y = 920f;
    private const int NORMAL_TYPE_COUNT = 8;
    private const int BLOCK_SCORE = 10;
    private const string BLOCK_PREFAB_PATH = "AssetBundle/Prefab/InGame/Block/Block";
    private const string BOARD_PREFAB_PATH = "AssetBundle/Prefab/InGame/Board/Board";

    protected GameController controller;

    [SerializeField]
    protected GameEffect effect;

    public int srcIndex = -1;
    // Number of points of the last line found by findWay (2 to 4), as Position.noc.
    public int noc;
    public bool refreshRun;
    public int refreshPossibilityFrame;
    public int supportBlockCount;
    public int supportBonusTurn;
    // Every matchable pair as "src,des".
    public List<string> possibleBlocks = new List<string>();
    // Blocks removed since the last CalcScore.
    public List<BlockInfo> addedScoreBlock = new List<BlockInfo>();

    private Block[] blocksData = new Block[COLUMN_COUNT * ROW_COUNT];
    private Board[] boardsData = new Board[COLUMN_COUNT * ROW_COUNT];
    private List<Block> blockPool = new List<Block>();
    private List<Board> boardPool = new List<Board>();
    private List<Block> autoHintBlocks = new List<Block>();
    // Cells whose block the stage data placed with its type value.
    private List<int> fixedIndexes = new List<int>();
    // Points of the last line, as cells of the grid widened by the outer ring.
    private List<int> pathCells = new List<int>();
    private int blockSetCount = 1;
    private int totalScore;

    public List<Block> ExistBlocksData
    {
        get
        {
            List<Block> list = new List<Block>();
            for (int i = 0; i < blocksData.Length; i++)
            {
                if (blocksData[i] != null) list.Add(blocksData[i]);
            }
            return list;
        }
    }

    public virtual void Init(GameController controller)
    {
        this.controller = controller;
        srcIndex = -1;
    }

    /// <summary>
    /// Play waits behind the mission popup; StartGame turns it on when the popup closes.
    /// </summary>
    private void Start()
    {
        controller.play = false;
        controller.ShowMission();
    }

    /// <summary>
    /// A tap on a touchable block, within half a cell of its position, becomes
    /// GameState.currentBlockIndex for one frame. Taps are ignored while a popup is open. In a
    /// tutorial each tap makes the next block of the step's list touchable.
    /// </summary>
    private void Update()
    {
        GameState.currentBlockIndex = -1;
        if (!Input.GetMouseButtonDown(0) || PopupManager.it.displayedPopUpCount > 0)
        {
            return;
        }

        Vector3 pos = (Camera.main != null) ? Camera.main.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
        int col = Mathf.RoundToInt((pos.x - START_X) / BLOCK_WIDTH);
        int row = Mathf.RoundToInt((START_Y - pos.y) / BLOCK_HEIGHT);
        if (col < 0 || col >= COLUMN_COUNT || row < 0 || row >= ROW_COUNT)
        {
            return;
        }

        Block block = blocksData[row * COLUMN_COUNT + col];
        if (block != null && block.isTouchable)
        {
            GameState.currentBlockIndex = block.index;
            if (controller.isPlayingTutoStage)
            {
                controller.AddNextBlockIndex();
                controller.CheckNextBlockTouchable();
            }
        }
    }

    #region Board
    public void ResetBlocks()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) RecycleBlock(blocksData[i]);
            if (boardsData[i] != null) RemoveBoard(i, false);
            blocksData[i] = null;
        }
        fixedIndexes.Clear();
        possibleBlocks.Clear();
        addedScoreBlock.Clear();
        autoHintBlocks.Clear();
        pathCells.Clear();
        srcIndex = -1;
        totalScore = 0;
    }

    /// <summary>
    /// Builds the stage GameState.selectStage: a board under every listed cell, the listed blocks,
    /// and normal blocks without a type value dealt in pairs (1, 1, 2, 2, ...) of block_set_count kinds.
    /// </summary>
    public void LoadGame()
    {
        GameStageData stageData = DataManager.it.GetCurrentModeStage(GameState.selectStage > 0 ? GameState.selectStage : 1);

        GameState.Reset(true);
        GameState.mission = (MissionType)stageData.mission;
        GameState.remainTurn = stageData.turnCount + supportBonusTurn;
        blockSetCount = Mathf.Clamp(stageData.blockSetCount - supportBlockCount, 1, NORMAL_TYPE_COUNT);

        List<int> keys = new List<int>(stageData.boardPattern.Keys);
        keys.AddRange(stageData.blockPattern.Keys);
        keys.AddRange(stageData.boardOptionPattern.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (GetBoard(keys[i]) == null) CreateBoard(keys[i], stageData);
        }

        List<int> randomIndexes = new List<int>();
        foreach (KeyValuePair<int, ComponentInfo> pair in stageData.blockPattern)
        {
            if (pair.Value.type == BlockType.NORMAL && pair.Value.typeValue <= 0)
            {
                randomIndexes.Insert(Random.Range(0, randomIndexes.Count + 1), pair.Key);
                continue;
            }
            Block block = NewBlock(pair.Key, pair.Value.type, pair.Value.typeValue);
            block.isFixed = true;
            fixedIndexes.Add(pair.Key);
        }
        for (int i = 0; i < randomIndexes.Count; i++)
        {
            NewBlock(randomIndexes[i], BlockType.NORMAL, (i / 2) % blockSetCount + 1);
        }

        int value;
        for (int i = 0; i < blocksData.Length; i++)
        {
            Block block = blocksData[i];
            if (block == null) continue;

            ComponentInfo option;
            if (stageData.blockOptionPattern.TryGetValue(i, out option))
            {
                block.option = option.type;
                block.optionValue = option.typeValue;
            }
            if (block.IsBreakWall2()) block.breakCount = block.typeValue;
            if (stageData.chickenBlocksPattern.TryGetValue(i, out value)) block.direction = (Direction)value;
            if (stageData.createBlocksPattern.TryGetValue(i, out value)) block.createGroupNumber = value;
            if (stageData.ninjaSheepBlocksPattern.TryGetValue(i, out value)) block.missionNinjaNumber = value;
            block.DrawItem();

            if (block.IsNormal()) GameState.totalBlockCount++;
            if (block.IsSheepType()) GameState.remainSheepCount++;
            if (block.IsCattle()) GameState.remainCattleCount++;
            if (block.IsRabbit()) GameState.remainRabbitCount++;
        }
        GameState.remainBlockCount = GameState.totalBlockCount;
        // A tutorial makes its blocks touchable one by one (CheckNextBlockTouchable).
        if (controller.isPlayingTutoStage) TouchableResetAllBlocks(false);
    }

    private void CreateBoard(int index, GameStageData stageData)
    {
        Board board;
        if (boardPool.Count > 0)
        {
            board = boardPool[boardPool.Count - 1];
            boardPool.RemoveAt(boardPool.Count - 1);
        }
        else
        {
            board = AssetManager.it.GetGameObject(BOARD_PREFAB_PATH).GetComponent<Board>();
        }
        board.transform.SetParent(transform);
        board.Init(ToPosition(index));
        board.transform.localPosition = board.originPos;
        board.SetGameEngine(this);
        board.index = index;

        ComponentInfo info;
        bool hasType = stageData.boardPattern.TryGetValue(index, out info);
        board.type = hasType ? info.type : BoardType.IDLE;
        board.typeValue = hasType ? info.typeValue : -1;

        ComponentOptionInfo option;
        if (stageData.boardOptionPattern.TryGetValue(index, out option))
        {
            board.option.AddRange(option.option);
            foreach (KeyValuePair<int, int> pair in option.optionValue) board.optionValue[pair.Key] = pair.Value;
        }
        int value;
        if (stageData.warpBoardsPattern.TryGetValue(index, out value)) board.warpGroupIndex = value;
        if (stageData.ninjaSheepBoardsPattern.TryGetValue(index, out value)) board.missionNinjaNumber = value;
        GroupInfo group;
        if (stageData.beltBoardsPattern.TryGetValue(index, out group))
        {
            board.beltGroupNumbers.AddRange(group.groupNumbers);
            foreach (KeyValuePair<int, int> pair in group.groupIndexes) board.beltGroupIndexes[pair.Key] = pair.Value;
        }

        boardsData[index] = board;
        board.DrawItem();
    }

    private Block NewBlock(int index, int type, int typeValue)
    {
        Block block;
        if (blockPool.Count > 0)
        {
            block = blockPool[blockPool.Count - 1];
            blockPool.RemoveAt(blockPool.Count - 1);
            block.gameObject.SetActive(true);
        }
        else
        {
            block = AssetManager.it.GetGameObject(BLOCK_PREFAB_PATH).GetComponent<Block>();
        }
        block.transform.SetParent(transform);
        block.Init(ToPosition(index));
        block.transform.localPosition = block.originPos;
        block.SetGameEngine(this);
        block.index = index;
        block.type = type;
        block.typeValue = typeValue;
        blocksData[index] = block;
        return block;
    }

    public Block CreateBlock(int index, int type, int typeValue)
    {
        Block block = NewBlock(index, type, typeValue);
        block.DrawItem();
        return block;
    }

    public Block GetBlock(int index)
    {
        return (index >= 0 && index < blocksData.Length) ? blocksData[index] : null;
    }

    public Board GetBoard(int index)
    {
        return (index >= 0 && index < boardsData.Length) ? boardsData[index] : null;
    }

    public Block[] GetBlocksData()
    {
        return blocksData;
    }

    public Board[] GetBoardsData()
    {
        return boardsData;
    }

    public Vector3 ToPosition(int index)
    {
        return ToPosition(index % COLUMN_COUNT, index / COLUMN_COUNT);
    }

    private Vector3 ToPosition(int col, int row)
    {
        return new Vector3(START_X + col * BLOCK_WIDTH, START_Y - row * BLOCK_HEIGHT, 0f);
    }

    public Vector3 GetIndexBlockPosition(int index)
    {
        return ToPosition(index);
    }

    public Vector3 GetSelectBlockPosition()
    {
        return ToPosition(srcIndex);
    }

    /// <summary>
    /// addScore puts the block into addedScoreBlock for the next CalcScore.
    /// </summary>
    public void RemoveBlock(int index, bool addScore)
    {
        Block block = GetBlock(index);
        if (block == null) return;
        if (addScore) AddScoreBlock(block, false);
        blocksData[index] = null;
        RecycleBlock(block);
    }

    public void RemoveBoard(int index, bool showEffect)
    {
        Board board = GetBoard(index);
        if (board == null) return;
        if (showEffect) effect.ShowExplodeEffect(ExplodeType.COMMON, board.transform.localPosition);
        boardsData[index] = null;
        board.Clear();
        boardPool.Add(board);
    }

    public void RemoveBlocks(List<Block> blocks, bool calcScore)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            BreakBlock(blocks[i], false);
        }
        if (calcScore) CalcScore();
    }

    /// <summary>
    /// Removes a normal block with its explode animation; the caller counts it (CheckRemoveAllBlock).
    /// </summary>
    public void RemoveMahjongBlock(Block block)
    {
        AddScoreBlock(block, false);
        blocksData[block.index] = null;
        block.ShowExplodeAni(RecycleBlock);
    }

    public void RemoveBlockToPangHammer(int src, int des, bool isGoldHammer)
    {
        Block srcBlock = GetBlock(src);
        Block desBlock = GetBlock(des);
        if (srcBlock != null) BreakBlock(srcBlock, isGoldHammer);
        if (desBlock != null) BreakBlock(desBlock, isGoldHammer);
        CalcScore();
        AfterBlockBreak(0.5f);
    }

    /// <summary>
    /// count normal blocks are gone: remainBlockCount drops, and a REMOVE_ALL mission counts them.
    /// </summary>
    public void CheckRemoveAllBlock(int count)
    {
        GameState.remainBlockCount -= count;
        if (GameState.mission == MissionType.REMOVE_ALL)
        {
            controller.topUI.missionInfo.UpdateMission(count);
        }
    }

    /// <summary>
    /// Removes the block at once from the board, counts it for score, missions and the emoji gauge,
    /// and shows its explosion (fruits and bonus blocks through their own animation).
    /// </summary>
    private void BreakBlock(Block block, bool isGoldHammer)
    {
        AddScoreBlock(block, isGoldHammer);
        blocksData[block.index] = null;

        if (block.IsNormal())
        {
            CheckRemoveAllBlock(1);
            GameState.getEmojiBlockCount++;
        }
        else if (block.IsMissionObject())
        {
            GameState.getEmojiTargetBlock++;
            MissionType mission = MissionType.IDLE;
            if (block.IsSheepType()) { GameState.remainSheepCount--; mission = MissionType.REMOVE_SHEEP; }
            if (block.IsCattle()) { GameState.remainCattleCount--; mission = MissionType.REMOVE_CATTLE; }
            if (block.IsRabbit()) { GameState.remainRabbitCount--; mission = MissionType.REMOVE_RABBIT; }
            if (block.IsChicken()) mission = MissionType.GOAL_REST;
            if (GameState.mission == mission) controller.topUI.missionInfo.UpdateMission(1);
        }
        if (block.IsAddTurn())
        {
            GameState.remainTurn += 1;
            controller.topUI.turnLeft = GameState.remainTurn;
        }

        if (block.IsNormal() || block.IsBonus())
        {
            block.ShowExplodeAni(RecycleBlock);
            return;
        }

        ExplodeType type = ExplodeType.COMMON;
        if (block.IsSheepType()) type = ExplodeType.SHEEP;
        else if (block.IsCattle()) type = ExplodeType.CATTLE;
        else if (block.IsBreakWall() || block.IsBreakWall2()) type = ExplodeType.BREAK_WALL;
        else if (block.IsWall()) type = ExplodeType.WALL;
        effect.ShowExplodeEffect(type, block.transform.localPosition, block.typeValue);
        RecycleBlock(block);
    }

    private void AddScoreBlock(Block block, bool isGoldHammer)
    {
        addedScoreBlock.Add(new BlockInfo(block.type, block.typeValue, block.option, block.originPos, block.breakCount, isGoldHammer));
    }

    private void RecycleBlock(Block block)
    {
        block.Clear();
        blockPool.Add(block);
    }

    /// <summary>
    /// A matched block with an option loses the option (ice) and stays; any other is removed.
    /// </summary>
    private void HitBlock(Block block)
    {
        if (block.IsEmptyOption())
        {
            BreakBlock(block, false);
            return;
        }
        effect.ShowExplodeEffect(ExplodeType.ICE, block.transform.localPosition, block.typeValue);
        block.ResetBlockAllOptions();
        block.DrawItem();
    }

    /// <summary>
    /// Break walls and rabbits next to a matched cell are broken; a break wall 2 takes breakCount hits.
    /// </summary>
    private void BreakNeighbors(int src, int des)
    {
        List<Block> hit = new List<Block>();
        int[] indexes = { src, des };
        for (int i = 0; i < indexes.Length; i++)
        {
            List<int> neighbors = GetNeighbors(indexes[i]);
            for (int j = 0; j < neighbors.Count; j++)
            {
                Block block = blocksData[neighbors[j]];
                if (block == null || hit.Contains(block)) continue;
                hit.Add(block);

                if (block.IsBreakWall() || block.IsRabbit())
                {
                    BreakBlock(block, false);
                }
                else if (block.IsBreakWall2())
                {
                    block.breakCount--;
                    if (block.breakCount <= 0) BreakBlock(block, false);
                    else block.DrawItem();
                }
            }
        }
    }

    private List<int> GetNeighbors(int index)
    {
        List<int> list = new List<int>();
        int col = index % COLUMN_COUNT;
        int row = index / COLUMN_COUNT;
        if (col > 0) list.Add(index - 1);
        if (col < COLUMN_COUNT - 1) list.Add(index + 1);
        if (row > 0) list.Add(index - COLUMN_COUNT);
        if (row < ROW_COUNT - 1) list.Add(index + COLUMN_COUNT);
        return list;
    }

    /// <summary>
    /// flag is GameController's MISSION_FLAG_*: 1 sheep, 2 chicken, 4 cattle, 8 rabbit.
    /// </summary>
    public bool FindNeighborMission(uint flag, int index)
    {
        List<int> neighbors = GetNeighbors(index);
        for (int i = 0; i < neighbors.Count; i++)
        {
            Block block = blocksData[neighbors[i]];
            if (block == null) continue;
            if ((flag == 1 && block.IsSheepType()) || (flag == 2 && block.IsChicken()) ||
                (flag == 4 && block.IsCattle()) || (flag == 8 && block.IsRabbit()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empty cells with a board (no hidden wall) where the stage data placed a fixed block, or not.
    /// </summary>
    public List<int> FindEmptyBonusBlockIndex(bool isFixed)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < boardsData.Length; i++)
        {
            if (boardsData[i] != null && blocksData[i] == null && !boardsData[i].IsHideWall() && fixedIndexes.Contains(i) == isFixed)
            {
                list.Add(i);
            }
        }
        return list;
    }

    public IEnumerator Co_CreateBonusBlock(List<int> indexList)
    {
        for (int i = 0; i < indexList.Count; i++)
        {
            CreateBlock(indexList[i], BlockType.BONUS, Random.Range(1, blockSetCount + 1));
            yield return new WaitForSeconds(0.05f);
        }
    }
    #endregion

    #region Touch
    /// <summary>
    /// Handles GameState.currentBlockIndex. The first tap selects a source (IDLE), a tap on the source
    /// drops it (IDLE), a tap on a block that does not match becomes the new source (MATCH_FAIL). A
    /// match removes the pair, or only the ice of an iced block, and breaks walls and rabbits next to it.
    /// While an active item is selected, the second tap hands the pair to CheckItem.
    /// </summary>
    public CheckResult CheckBlock()
    {
        int index = GameState.currentBlockIndex;
        Block block = GetBlock(index);

        if (!GameState.IsEmptyActiveItem())
        {
            return CheckItemBlock(index, block);
        }
        if (!IsMatchable(block))
        {
            return CheckResult.IDLE;
        }
        if (srcIndex == -1 || srcIndex == index)
        {
            srcIndex = (srcIndex == index) ? -1 : index;
            return CheckResult.IDLE;
        }

        Block src = GetBlock(srcIndex);
        if (findWay(srcIndex, index, true, MatchType.IDLE) == 0)
        {
            srcIndex = index;
            return CheckResult.MATCH_FAIL;
        }

        CheckResult result = CheckResult.MATCH_BLOCK;
        if (!src.IsEmptyOption() || !block.IsEmptyOption()) result = CheckResult.MATCH_BLOCK_OPTION;
        else if (src.IsSheepType()) result = CheckResult.MATCH_SHEEP;
        else if (src.IsCattle()) result = CheckResult.MATCH_CATTLE;

        int srcCell = srcIndex;
        srcIndex = -1;
        HitBlock(src);
        HitBlock(block);
        BreakNeighbors(srcCell, index);

        effect.ShowDrawLine(GetDrawLinePosition(noc), true, (result == CheckResult.MATCH_CATTLE) ? DotType.CATTLE : DotType.IDLE);
        SoundManager.it.PlaySFX(SoundManager.SFX_MATCH_NORMAL);
        return result;
    }

    private CheckResult CheckItemBlock(int index, Block block)
    {
        if (block == null || srcIndex == index)
        {
            srcIndex = -1;
            MarkItemBlocks(GameState.activeItemType);
            return CheckResult.IDLE;
        }
        if (srcIndex == -1 || !IsItemPair(GameState.activeItemType, GetBlock(srcIndex), block))
        {
            srcIndex = IsItemBlock(GameState.activeItemType, block) ? index : -1;
            return CheckResult.IDLE;
        }

        int src = srcIndex;
        srcIndex = -1;
        CheckItem(src, index);
        return CheckResult.IDLE;
    }

    /// <summary>
    /// Applies the selected active item to the pair; MapGameEngine does it.
    /// </summary>
    protected virtual bool CheckItem(int src, int des)
    {
        return false;
    }

    public void TouchCancel()
    {
        srcIndex = -1;
        GameState.currentBlockIndex = -1;
    }

    public void ResetTouch()
    {
        srcIndex = -1;
    }

    public void ResetState()
    {
        TouchCancel();
        GameState.toggleAutoHint = false;
    }

    public void TouchableResetAllBlocks(bool value = true)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].isTouchable = value;
        }
    }

    /// <summary>
    /// Ends the select and hint animations; the blocks go back to their idle drawing.
    /// </summary>
    public void ResetTouchBlocksAnimation()
    {
        for (int i = 0; i < autoHintBlocks.Count; i++)
        {
            if (autoHintBlocks[i] != null) autoHintBlocks[i].StopAllTween();
        }
        autoHintBlocks.Clear();

        for (int i = 0; i < blocksData.Length; i++)
        {
            Block block = blocksData[i];
            if (block == null) continue;
            block.HideBlockSelect();
            if (block.IsNormal()) block.HideFruitSelect();
            else if (block.IsTouchableSpineType()) block.DrawItem();
        }
    }

    public void ResetTouchMahjongBlocksAnimation()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null && blocksData[i].IsNormal()) blocksData[i].HideFruitSelect();
        }
    }

    public void HideSelectBlockAni()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] == null) continue;
            blocksData[i].HideBlockSelect();
            blocksData[i].isSelected = false;
        }
    }

    public void AddAutoHintBlock(Block block)
    {
        autoHintBlocks.Add(block);
    }

    public void ResetAllBlocksToOrigin()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].StopAllTween();
        }
    }

    public void ResetAllBlockPos()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].transform.localPosition = blocksData[i].originPos;
        }
    }

    /// <summary>
    /// resetLayer puts every block and board back on the "Block" sorting layer; depth is redone.
    /// </summary>
    public void ReorderAllComponents(bool resetLayer)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null)
            {
                blocksData[i].Reorder();
                if (resetLayer) blocksData[i].SortingLayer();
            }
            if (boardsData[i] != null)
            {
                boardsData[i].Reorder();
                if (resetLayer) boardsData[i].SortingLayer();
            }
        }
    }

    public void SetVisibleAllBlocks(bool visible)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].Fade(visible ? 1f : 0f);
        }
    }
    #endregion

    #region Way
    private bool IsMatchable(Block block)
    {
        return block != null && !block.isBind && (block.IsNormal() || block.IsAddTurn() || block.IsSheepType() || block.IsCattle());
    }

    /// <summary>
    /// Sheep match sheep (a ninja sheep too), cattle match cattle, other blocks need the same type and
    /// type value.
    /// </summary>
    private bool IsSameKind(Block a, Block b)
    {
        if (a.IsSheepType() || b.IsSheepType()) return a.IsSheepType() && b.IsSheepType();
        if (a.IsCattle() || b.IsCattle()) return Block.BothCattles(a, b);
        return Block.IsSameType(a, b);
    }

    /// <summary>
    /// Cells outside the grid are empty; inside, a cell is empty with no block or a passable one
    /// (a chicken without ice), unless a shown hidden wall stands on it.
    /// </summary>
    private bool IsEmptyCell(int col, int row)
    {
        if (col < 0 || col >= COLUMN_COUNT || row < 0 || row >= ROW_COUNT) return true;
        int index = row * COLUMN_COUNT + col;
        Board board = boardsData[index];
        if (board != null && board.IsHideWall() && board.state.Has(Board.STATE_SHOW_HIDE_WALL)) return false;
        return blocksData[index] == null || blocksData[index].IsPassable();
    }

    /// <summary>
    /// The points of the line with the fewest segments (at most 3) from src to des, as cells of the
    /// widened grid (column + 1, row + 1), or null. Segment by segment, every cell a straight run
    /// from the cells reached so far can get to is reached with one more segment.
    /// </summary>
    private List<int> SearchPath(int src, int des)
    {
        int width = COLUMN_COUNT + 2;
        int height = ROW_COUNT + 2;
        int start = (src / COLUMN_COUNT + 1) * width + (src % COLUMN_COUNT + 1);
        int goal = (des / COLUMN_COUNT + 1) * width + (des % COLUMN_COUNT + 1);
        int[] from = new int[width * height];
        bool[] reached = new bool[width * height];
        int[] dx = { 1, -1, 0, 0 };
        int[] dy = { 0, 0, 1, -1 };

        reached[start] = true;
        List<int> current = new List<int> { start };
        for (int segment = 0; segment < 3; segment++)
        {
            List<int> next = new List<int>();
            for (int i = 0; i < current.Count; i++)
            {
                for (int d = 0; d < 4; d++)
                {
                    int x = current[i] % width + dx[d];
                    int y = current[i] / width + dy[d];
                    while (x >= 0 && x < width && y >= 0 && y < height)
                    {
                        int cell = y * width + x;
                        if (cell == goal)
                        {
                            List<int> path = new List<int> { goal, current[i] };
                            while (path[path.Count - 1] != start) path.Add(from[path[path.Count - 1]]);
                            path.Reverse();
                            return path;
                        }
                        if (!IsEmptyCell(x - 1, y - 1)) break;
                        if (!reached[cell])
                        {
                            reached[cell] = true;
                            from[cell] = current[i];
                            next.Add(cell);
                        }
                        x += dx[d];
                        y += dy[d];
                    }
                }
            }
            current = next;
        }
        return null;
    }

    /// <summary>
    /// Returns the number of points of the line joining the two blocks (2 to 4), or 0 when they do
    /// not match. IDLE compares the blocks' kinds, INCLUDE_OPTION also wants both without option,
    /// EXCEPT_TYPE skips the comparison. savePath keeps the line for GetDrawLinePosition and noc.
    /// </summary>
    public int findWay(int src, int des, bool savePath, MatchType matchType)
    {
        Block srcBlock = GetBlock(src);
        Block desBlock = GetBlock(des);
        if (srcBlock == null || desBlock == null || src == des) return 0;
        if (matchType != MatchType.EXCEPT_TYPE && !IsSameKind(srcBlock, desBlock)) return 0;
        if (matchType == MatchType.INCLUDE_OPTION && !Block.IsSameType(srcBlock, desBlock, true)) return 0;

        List<int> path = SearchPath(src, des);
        if (path == null) return 0;
        if (savePath)
        {
            pathCells = path;
            noc = path.Count;
        }
        return path.Count;
    }

    public Position GetDrawLinePosition(int count)
    {
        Position position = new Position();
        position.noc = count;
        if (pathCells.Count == 0) return position;

        Vector3[] points = new Vector3[4];
        for (int i = 0; i < 4; i++)
        {
            int cell = pathCells[Mathf.Min(i, pathCells.Count - 1)];
            points[i] = ToPosition(cell % (COLUMN_COUNT + 2) - 1, cell / (COLUMN_COUNT + 2) - 1);
        }
        position.pos1 = points[0];
        position.pos2 = points[1];
        position.pos3 = points[2];
        position.pos4 = points[3];
        return position;
    }

    /// <summary>
    /// Cells of the grid the last line runs through, the two matched blocks left out.
    /// </summary>
    public List<int> CheckComponentIncludedLines(int count)
    {
        List<int> lines = new List<int>();
        int width = COLUMN_COUNT + 2;
        for (int i = 1; i < count && i < pathCells.Count; i++)
        {
            int x = pathCells[i - 1] % width, y = pathCells[i - 1] / width;
            int toX = pathCells[i] % width, toY = pathCells[i] / width;
            while (x != toX || y != toY)
            {
                x += System.Math.Sign(toX - x);
                y += System.Math.Sign(toY - y);
                bool isEnd = (i == pathCells.Count - 1 && x == toX && y == toY);
                if (!isEnd && x >= 1 && x <= COLUMN_COUNT && y >= 1 && y <= ROW_COUNT)
                {
                    lines.Add((y - 1) * COLUMN_COUNT + (x - 1));
                }
            }
        }
        return lines;
    }

    /// <summary>
    /// True when the line runs over a block (a chicken) or a chicken-way board.
    /// </summary>
    public bool CheckIncludeLineBlockOrBoard(List<int> lines)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            Board board = boardsData[lines[i]];
            if (blocksData[lines[i]] != null || (board != null && board.IsChickenWayOption())) return true;
        }
        return false;
    }
    #endregion

    #region Possibility
    public void CheckPossibleBlock()
    {
        ResetPossibility();
        RefreshPossibility();
    }

    public void ResetPossibility()
    {
        possibleBlocks.Clear();
        refreshRun = true;
        refreshPossibilityFrame = 0;
        controller.findPossibleBlock = true;
    }

    /// <summary>
    /// While refreshRun is set, lists every matchable pair in possibleBlocks and clears refreshRun.
    /// </summary>
    public void RefreshPossibility()
    {
        if (!refreshRun) return;
        refreshPossibilityFrame++;
        possibleBlocks.Clear();
        FindPossibleBlocks(possibleBlocks);
        refreshRun = false;
    }

    /// <summary>
    /// Adds each matchable pair to list; with no list it stops at the first pair.
    /// </summary>
    private bool FindPossibleBlocks(List<string> list)
    {
        bool found = false;
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (!IsMatchable(blocksData[i])) continue;
            for (int j = i + 1; j < blocksData.Length; j++)
            {
                if (!IsMatchable(blocksData[j]) || !IsSameKind(blocksData[i], blocksData[j]) || SearchPath(i, j) == null) continue;
                if (list == null) return true;
                list.Add(i + "," + j);
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// True when a shuffle of the blocks it may move (fixed ones too with includeFixed) can give a
    /// matchable pair: two of them are of one kind, and one of up to 100 deals, as Co_ItemShuffle
    /// deals them, joins a pair. The board is left as it was.
    /// </summary>
    public bool IsPossibleMatchBlocks(bool includeFixed)
    {
        if (!ExistPair(delegate (Block a, Block b) { return a.IsShuffle(includeFixed) && b.IsShuffle(includeFixed) && Block.IsSameType(a, b); }))
        {
            return false;
        }

        List<Block> blocks = ExistBlocksData.FindAll(delegate (Block b) { return b.IsShuffle(includeFixed); });
        List<Block> dealt = new List<Block>(blocks);
        bool possible = false;
        for (int tries = 0; tries < 100 && !possible; tries++)
        {
            for (int i = dealt.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                Block temp = dealt[i];
                dealt[i] = dealt[j];
                dealt[j] = temp;
            }
            for (int i = 0; i < blocks.Count; i++) blocksData[blocks[i].index] = dealt[i];
            possible = FindPossibleBlocks(null);
        }
        for (int i = 0; i < blocks.Count; i++) blocksData[blocks[i].index] = blocks[i];
        return possible;
    }

    public bool isExistSameTypeBlocks()
    {
        return ExistPair(delegate (Block a, Block b) { return IsMatchable(a) && IsMatchable(b) && IsSameKind(a, b); });
    }

    public bool IsPossibleBreakBlocks(CheckPossibleBlockType type)
    {
        switch (type)
        {
            case CheckPossibleBlockType.IDLE:
                return ExistPair(delegate (Block a, Block b) { return IsItemPair(ActiveItemType.PANGHAMMER, a, b); });
            case CheckPossibleBlockType.REMOVABLE_GOLD_HAMMER:
                return ExistPair(delegate (Block a, Block b) { return IsItemPair(ActiveItemType.GOLDHAMMER, a, b); });
            default:
                for (int i = 0; i < blocksData.Length; i++)
                {
                    if (blocksData[i] != null && blocksData[i].IsBreakable()) return true;
                }
                return false;
        }
    }

    private bool ExistPair(System.Func<Block, Block, bool> match)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] == null) continue;
            for (int j = i + 1; j < blocksData.Length; j++)
            {
                if (blocksData[j] != null && match(blocksData[i], blocksData[j])) return true;
            }
        }
        return false;
    }

    public void WaitToGameStart()
    {
        StartCoroutine(Co_WaitToGameStart());
    }

    private IEnumerator Co_WaitToGameStart()
    {
        while (!controller.isPlay) yield return null;
        ResetPossibility();
    }

    public void AfterBlockBreak(float delay)
    {
        controller.play = false;
        StartCoroutine("Co_CheckAfterBlockBreak", delay);
    }

    /// <summary>
    /// After the delay: chickens walk, hidden walls turn, the emoji skills are checked, a reached
    /// mission clears the stage (REMOVE_ALL is checked by the controller), and the controller goes on.
    /// </summary>
    public IEnumerator Co_CheckAfterBlockBreak(float delay)
    {
        yield return new WaitForSeconds(delay);

        MoveChickens();
        for (int i = 0; i < boardsData.Length; i++)
        {
            if (boardsData[i] != null && boardsData[i].IsHideWall() && blocksData[i] == null)
            {
                boardsData[i].ShowHideWallSpine(!boardsData[i].state.Has(Board.STATE_SHOW_HIDE_WALL));
            }
        }

        if (controller.character != null)
        {
            EmojiManager.it.CheckSkill(controller, EmojiManager.Position.All, EmojiManager.State.GamePlay);
        }

        MissionInfo mission = controller.topUI.missionInfo;
        if (GameState.mission != MissionType.REMOVE_ALL && mission.targetCount > 0 && mission.collectedCount >= mission.targetCount)
        {
            GameState.result = ResultType.CLEAR;
        }

        controller.OnCompleteAfterBlockBreak();
    }

    /// <summary>
    /// Each chicken without ice steps one cell in its direction onto an empty board cell; a
    /// direction board turns it, and a rest board takes it off as a reached goal.
    /// </summary>
    private void MoveChickens()
    {
        List<Block> chickens = ExistBlocksData.FindAll(delegate (Block b) { return b.IsChicken() && !b.IsIceOption(); });
        for (int i = 0; i < chickens.Count; i++)
        {
            Block chicken = chickens[i];
            int col = chicken.index % COLUMN_COUNT;
            int row = chicken.index / COLUMN_COUNT;
            switch (chicken.direction)
            {
                case Direction.LEFT: col--; break;
                case Direction.RIGHT: col++; break;
                case Direction.UP: row--; break;
                case Direction.DOWN: row++; break;
            }
            int next = row * COLUMN_COUNT + col;
            if (col < 0 || col >= COLUMN_COUNT || row < 0 || row >= ROW_COUNT || boardsData[next] == null || blocksData[next] != null)
            {
                continue;
            }

            blocksData[chicken.index] = null;
            blocksData[next] = chicken;
            chicken.index = next;
            chicken.originPos = ToPosition(next);
            chicken.transform.DOLocalMove(chicken.originPos, 0.3f);
            chicken.Reorder();

            Board board = boardsData[next];
            if (board.IsChangeDirection()) chicken.direction = (Direction)board.typeValue;
            if (board.IsRest()) BreakBlock(chicken, false);
        }
    }
    #endregion

    #region Shuffle
    public void Shuffle(bool includeFixed, bool immediately)
    {
        controller.play = false;
        StartCoroutine(Co_Shuffle(includeFixed, immediately));
    }

    private IEnumerator Co_Shuffle(bool includeFixed, bool immediately)
    {
        if (!immediately) yield return StartCoroutine(Co_TakeUpAllBlocks());
        yield return StartCoroutine(Co_ItemShuffle(includeFixed));
        if (!immediately) yield return StartCoroutine(Co_TakeDownAllBlocks());
        controller.play = true;
    }

    /// <summary>
    /// Deals the shuffle-able blocks (IsShuffle) out again over their cells until a pair matches
    /// (at most 100 tries), then lets the possibilities be found again.
    /// </summary>
    public IEnumerator Co_ItemShuffle(bool includeFixed)
    {
        List<Block> blocks = ExistBlocksData.FindAll(delegate (Block b) { return b.IsShuffle(includeFixed); });
        List<int> indexes = blocks.ConvertAll(delegate (Block b) { return b.index; });

        for (int tries = 0; tries < 100; tries++)
        {
            for (int i = blocks.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                Block temp = blocks[i];
                blocks[i] = blocks[j];
                blocks[j] = temp;
            }
            for (int i = 0; i < blocks.Count; i++)
            {
                blocksData[indexes[i]] = blocks[i];
            }
            if (FindPossibleBlocks(null)) break;
        }
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].index = indexes[i];
            blocks[i].originPos = ToPosition(indexes[i]);
            blocks[i].Reorder();
        }

        ResetPossibility();
        yield return null;
    }

    public IEnumerator Co_TakeUpAllBlocks()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) TakeUpBlock(blocksData[i]);
        }
        yield return new WaitForSeconds(0.2f);
    }

    public IEnumerator Co_TakeDownAllBlocks()
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) TakeDownBlock(blocksData[i]);
        }
        yield return new WaitForSeconds(0.2f);
    }

    public void TakeUpBlock(Block block)
    {
        block.transform.DOLocalMoveY(block.originPos.y + 30f, 0.2f);
    }

    /// <summary>
    /// Moves the block to its (possibly new) cell.
    /// </summary>
    public void TakeDownBlock(Block block)
    {
        block.transform.DOLocalMove(block.originPos, 0.2f);
    }

    public void SwapBlock(int src, int des)
    {
        Block srcBlock = blocksData[src];
        Block desBlock = blocksData[des];
        blocksData[src] = desBlock;
        blocksData[des] = srcBlock;
        srcBlock.index = des;
        srcBlock.originPos = ToPosition(des);
        srcBlock.Reorder();
        desBlock.index = src;
        desBlock.originPos = ToPosition(src);
        desBlock.Reorder();
    }
    #endregion

    #region Item
    /// <summary>
    /// First block an item can take: change takes a normal block, the pang and bonus hammers a normal
    /// block without ice, the gold hammer any block it breaks (IsBreakableGoldHammer).
    /// </summary>
    private bool IsItemBlock(ActiveItemType type, Block block)
    {
        switch (type)
        {
            case ActiveItemType.CHANGE:
            case ActiveItemType.EMOJI_CHANGE:
                return block.IsNormal();
            case ActiveItemType.GOLDHAMMER:
            case ActiveItemType.EMOJI_GOLDHAMMER:
                return block.IsBreakableGoldHammer();
            default:
                return block.IsNormal() && block.IsEmptyOption();
        }
    }

    /// <summary>
    /// Change swaps two normal blocks of different kinds; a hammer breaks two of one type (and one
    /// type value for fruits), wherever they are.
    /// </summary>
    private bool IsItemPair(ActiveItemType type, Block a, Block b)
    {
        if (a == null || b == null || a == b || !IsItemBlock(type, a) || !IsItemBlock(type, b)) return false;
        if (type == ActiveItemType.CHANGE || type == ActiveItemType.EMOJI_CHANGE) return a.typeValue != b.typeValue;
        return a.type == b.type && (!a.IsNormal() || a.typeValue == b.typeValue);
    }

    /// <summary>
    /// Only the blocks the item can take stay touchable.
    /// </summary>
    private void MarkItemBlocks(ActiveItemType type)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].isTouchable = IsItemBlock(type, blocksData[i]);
        }
    }

    /// <summary>
    /// Only the source and the blocks it can pair with stay touchable.
    /// </summary>
    private void ShowValidBlocks(ActiveItemType type, int index)
    {
        Block src = GetBlock(index);
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].isTouchable = (blocksData[i] == src) || IsItemPair(type, src, blocksData[i]);
        }
    }

    public void ShowHammerValidBlocks(int index)
    {
        ShowValidBlocks(GameState.activeItemType, index);
    }

    public void ShowChangeValidBlocks(int index)
    {
        ShowValidBlocks(GameState.activeItemType, index);
    }

    public bool ExistChangeableBlock()
    {
        return ExistPair(delegate (Block a, Block b) { return IsItemPair(ActiveItemType.CHANGE, a, b); });
    }

    public bool ExistHammerBreakableBlock(GameItemButton.InGameItemType type)
    {
        return IsPossibleBreakBlocks((type == GameItemButton.InGameItemType.GoldHammer) ? CheckPossibleBlockType.REMOVABLE_GOLD_HAMMER : CheckPossibleBlockType.IDLE);
    }

    public void UseChangeItem()
    {
        srcIndex = -1;
        MarkItemBlocks(ActiveItemType.CHANGE);
    }

    public void UseHammerItem(ActiveItemType type)
    {
        srcIndex = -1;
        MarkItemBlocks(type);
    }

    public void UseShuffleItem()
    {
        controller.play = false;
        ResetState();
        ResetTouchBlocksAnimation();
        controller.ItemShuffle();
    }

    public virtual void UseWaveItem()
    {
        controller.ItemWave();
    }

    /// <summary>
    /// Up to pairCount pairs of normal blocks of one kind, picked at random, so the kinds stay paired.
    /// </summary>
    public List<Block> GetWaveBreakableBlockList(int pairCount)
    {
        List<Block> normals = ExistBlocksData.FindAll(delegate (Block b) { return b.IsNormal(); });
        List<Block> list = new List<Block>();
        while (list.Count < pairCount * 2 && normals.Count > 0)
        {
            Block block = normals[Random.Range(0, normals.Count)];
            normals.Remove(block);
            Block pair = normals.Find(delegate (Block b) { return b.typeValue == block.typeValue; });
            if (pair == null) continue;
            normals.Remove(pair);
            list.Add(block);
            list.Add(pair);
        }
        return list;
    }

    public bool ExistWaveBreakableBlock(int pairCount)
    {
        return GetWaveBreakableBlockList(pairCount).Count > 0;
    }

    public void DrawPassive(PassiveItemType type, System.Action callback)
    {
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null) blocksData[i].DrawPassive(type);
        }
        if (callback != null) callback();
    }

    public int GetRandomTypeValue()
    {
        List<Block> normals = ExistBlocksData.FindAll(delegate (Block b) { return b.IsNormal(); });
        return (normals.Count > 0) ? normals[Random.Range(0, normals.Count)].typeValue : 1;
    }

    /// <summary>
    /// Another fruit kind on the board, or typeValue itself when there is none.
    /// </summary>
    public int GetOtherTypeValue(int typeValue)
    {
        List<Block> others = ExistBlocksData.FindAll(delegate (Block b) { return b.IsNormal() && b.typeValue != typeValue; });
        return (others.Count > 0) ? others[Random.Range(0, others.Count)].typeValue : typeValue;
    }

    public List<int> GetSameTypeValueNormalBlockList(int typeValue)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < blocksData.Length; i++)
        {
            if (blocksData[i] != null && blocksData[i].IsNormal() && blocksData[i].typeValue == typeValue) list.Add(i);
        }
        return list;
    }
    #endregion

    #region Score
    public void CalcScore()
    {
        CalcScore(true, false);
    }

    /// <summary>
    /// Each block in addedScoreBlock scores 10, twice with the score hunter (three times upgraded);
    /// GameState.score is the total less GameState.minusScore. During play (not isLastPang) the gold
    /// rush pays 1 coin per fruit (2 upgraded).
    /// </summary>
    public void CalcScore(bool showEffect, bool isLastPang)
    {
        int multiple = GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER) ? (GameState.isScoreHunterUpgrade ? 3 : 2) : 1;
        int coin = GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH) ? (GameState.isGoldRushUpgrade ? 2 : 1) : 0;

        for (int i = 0; i < addedScoreBlock.Count; i++)
        {
            BlockInfo info = addedScoreBlock[i];
            int score = BLOCK_SCORE * multiple;
            totalScore += score;

            bool isFruit = (info.type == BlockType.NORMAL || info.type == BlockType.BONUS) && info.typeValue >= 1 && info.typeValue <= NORMAL_TYPE_COUNT;
            if (showEffect && isFruit) effect.ShowScoreEffect(score, info.typeValue, info.pos);
            if (!isLastPang && coin > 0 && info.type == BlockType.NORMAL)
            {
                controller.AddCoin(coin);
                effect.ShowCoinEffect(coin, info.pos);
            }
        }
        addedScoreBlock.Clear();

        GameState.score = Mathf.Max(0, totalScore - GameState.minusScore);
    }
    #endregion
}
