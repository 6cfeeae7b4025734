/*
 * Runs one puzzle stage as a singleton component. Init prepares, in order, the background, the
 * play-end log, the GameEngine and GameEffect, the per-stage retry file, tutorial detection, the
 * board, the UI and the emoji character. Play then starts through the mission popup,
 * CheckUserItem, the passive item or skill animations and StartGame. Update polls GameState.result
 * and the engine every frame: it charges a turn for each match, shuffles or offers a hammer when
 * no pair is left, and sends the stage to the plus-turn offer, to failure or to the clear
 * sequence. Item buttons and emoji skills share GameState.activeItemType: selecting sets it, and
 * the item coroutines clear it once their animation ends. The play property is engine.enabled
 * itself, so flows switch play off before a popup or animation and back on in its callback.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using AldeLia;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GameController : IGameController
{
    /// <summary>
    /// Compared with the episode number worked out in InitBG; when they are equal, the objects in
    /// episode3DecoList are switched on.
    /// </summary>
    private const int WINTER_EPISODE = 3;
    /// <summary>
    /// Auto hints run only while the server's current stage is below this value, and EndTutorial
    /// unlocks the hint and hide-block buttons once it is 16 or higher.
    /// </summary>
    private const int MAX_AUTO_HINT_STAGE = 16;
    public const int BUY_TURN_MAX_COUNT = 3;

    /// <summary>
    /// Seconds a player-requested hint stays drawn; Update adds Time.deltaTime to hintTimer until
    /// it reaches this value and then calls HideHint.
    /// </summary>
    private const float HINT_HIDE_TIME = 1f;
    /// <summary>
    /// Turn count that triggers the warning in OnCompleteAfterBlockBreak: exactly this many left
    /// plays the remain-turn effect and voice, and this many or fewer shows the alert.
    /// </summary>
    private const int WARNING_REMAIN_TURN = 3;
    /// <summary>
    /// World Y targets for the DOTween moves in HideUI and ShowUI; only the hide path moves the top
    /// UI.
    /// </summary>
    private const float HIDE_TOP_POS_Y = 1400f;
    private const float SHOW_BOTTOM_POS_Y = 65f;
    private const float HIDE_BOTTOM_POS_Y = -65f;
    private const float TWEEN_DURATION = 0.4f;

    /// <summary>
    /// Single-bit values passed as uint to FindMissionBlockCount and FindMissionNeighborCount.
    /// Their switches compare exact values, so one flag is passed per call; the chick and rabbit
    /// flags are used only for the neighbour search.
    /// </summary>
    private const uint MISSION_FLAG_SHEEP = 1;
    private const uint MISSION_FLAG_CHICK = 2;
    private const uint MISSION_FLAG_CATTLE = 4;
    private const uint MISSION_FLAG_RABBIT = 8;

    /// <summary>
    /// Enum names double as default shop item IDs: SetActiveItemPackageToDefault adds the
    /// ToString() of each value in declaration order, and GetDefaultActiveItemId maps a subtype to
    /// one of them.
    /// </summary>
    public enum ITEM_ID
    {
        pang1,
        change1,
        wave1,
        goldenpang1
    }

    public enum SALE_ID
    {
        pang1_sale,
        change1_sale,
        wave1_sale,
        glodenpang1_sale
    }

    /// <summary>
    /// Selects which of the two extra buttons ChangeEnableEtcButton turns on; NONE matches no case,
    /// so that call returns without changing anything.
    /// </summary>
    public enum InGameEtcButtonType
    {
        NONE,
        VISIBLE,    // 전체 블록 보기
        HINT        // 퍼즐 감춰주기 (퍼즐 힌트)
    }

    /// <summary>
    /// Signature of the optional callback to UseItem, which gets the server's success flag.
    /// </summary>
    public delegate void OnComplete(bool isSuccess);

    #region const string version = "1.0";
    /// <summary>
    /// Written into the file map on every save; InitFileMap resets the stored data when the saved
    /// value differs from this one.
    /// </summary>
    private const string version = "1.0";
    #endregion

    #region [SerializeField] private SpriteRenderer gameBG;
    [SerializeField] private SpriteRenderer gameBG;
    #endregion

    #region int obtainCoin;
    /// <summary>
    /// Coins earned during the stage: AddCoin raises it, Reset zeroes it, and both result popups
    /// and the gold field of the play-end log read it.
    /// </summary>
    private int _obtainCoin;
    public int obtainCoin { get { return _obtainCoin; } private set { _obtainCoin = value; } }
    #endregion

    #region Emoji
    private const string ASSET_PATH_EMOJI = "Common_Asset/Prefab/InGame/Emoji/";

    /// <summary>
    /// Stays null when no emoji is selected or the prefab has no EmojiCharacter, so the emoji code
    /// paths check it before use.
    /// </summary>
    [HideInInspector] public EmojiCharacter character;
    [HideInInspector] public GameObject emojiCharacterObject;
    /// <summary>
    /// Set by CheckTutorialStage when the stage's tutorial type is TYPE_EMOJI; InitEmoji then swaps
    /// in the tutorial emoji and the shuffle and wave coroutines treat the stage as a tutorial.
    /// </summary>
    public bool emojiTutorialStage;
    /// <summary>
    /// Cleared by InitEmoji when the tutorial emoji replaced the player's choice; FailGame and
    /// SuccessGame pass it to SendPlayEndLog, which then leaves out the character entry.
    /// </summary>
    public bool emojiLogSend;
    #endregion

    #region int numLeftBlock;
    /// <summary>
    /// Grows by five per block removed in Co_BreakRemainBlock and is reported both as the
    /// result-popup count and as part of the logged gold.
    /// </summary>
    private int _numLeftBlock;
    public int numLeftBlock { get { return _numLeftBlock; } private set { _numLeftBlock = value; } }
    #endregion

    #region [HideInInspector] public bool findPossibleBlock;
    /// <summary>
    /// Enables the no-move check in Update. That check clears it while a hammer offer is open,
    /// Co_ItemHammer sets it again outside tutorials, Reset sets it true and EndTutorial sets it
    /// false.
    /// </summary>
    [HideInInspector] public bool findPossibleBlock;
    #endregion

    #region bool play;
    /// <summary>
    /// No flag is stored: writing play enables or disables the engine component and isPlay reads
    /// engine.enabled back, so anything else that disables the engine also reads as paused here.
    /// </summary>
    public bool play { set { engine.enabled = value; } }

    public bool isPlay
    {
        get { return engine.enabled; }
    }
    #endregion

    #region GameEngine engine;
    [SerializeField]
    protected GameEngine engine;
    #endregion

    #region GameEffect effect;
    [SerializeField]
    protected GameEffect effect;
    #endregion

    /// <summary>
    /// Assigned at the start of Init, so the most recently initialised controller is the one
    /// returned.
    /// </summary>
    public static GameController Instance { get; private set; }

    /// <summary>
    /// One counter serves both auto-hint phases: idle time up to autoWaitingTime before a hint
    /// appears, then display time up to 1.5 s before HideAutoHint. ShowAutoHint and HideAutoHint
    /// both zero it.
    /// </summary>
    private float autoTimer = 0;
    private float autoWaitingTime = 5f;

    public int totalBonusBlockCount = 0;

    /// <summary>
    /// State of a player-requested hint: ShowHint sets it with hintTimer at zero and Update hides
    /// it after HINT_HIDE_TIME.
    /// </summary>
    private bool isShowHint;
    private float hintTimer;

    /// <summary>
    /// Last pair tapped in the tutorial branch of Update, written when the second block is tapped.
    /// </summary>
    private int srcPrevIndex = -1;
    private int desPrevIndex = -1;

    [SerializeField]
    private List<GameObject> episode3DecoList = new List<GameObject>();

    /// <summary>
    /// Runs the whole setup when the component wakes, before any Update frame.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Called first by Init: zeroes the coin count and re-enables the no-move check in Update.
    /// </summary>
    public void Reset()
    {
        obtainCoin = 0;
        findPossibleBlock = true;
    }

    /// <summary>
    /// Event stages use the event background; other stages use "ingame_bg" plus the background
    /// number the user data gives for the stage.
    /// </summary>
    private void InitBG()
    {
        GameUserData ud = GameUserData.it;
        int bgNum = ud.GetCurrentBgNum(GameState.selectStage);

        Sprite sp;

        if (GameState.isEventStage)
        {
            sp = AssetManager.it.GetSprite(AssetManager.TYPE.INGAME_BG, "ingame_bg_event", true);
        }
        else
        {
            sp = AssetManager.it.GetSprite(AssetManager.TYPE.INGAME_BG, "ingame_bg" + bgNum, true);
        }

        // When the sprite can't be found the method returns here, before the decorations are
        // touched, so they keep whatever active state they had.
        if (sp == null)
        {
            return;
        }

        gameBG.sprite = sp;

        // Everything is switched off first, so after the switch only the current episode's
        // decorations are active.
        HideAllDeco();

        // Sixty stages per episode: stage 121 gives (120 / 60) + 1 = 3, the winter episode, while
        // stage 120 gives (119 / 60) + 1 = 2.
        int episode = ((GameState.selectStage - 1) / 60) + 1;

        switch (episode)
        {
            case WINTER_EPISODE:
                for (int i = 0; i < episode3DecoList.Count; i++)
                {
                    GameObject go = episode3DecoList[i];
                    go.gameObject.SetActive(true);
                }
                break;
            default:
                break;

        }

    }

    private void HideAllDeco()
    {
        for (int i = 0; i < episode3DecoList.Count; i++)
        {
            GameObject go = episode3DecoList[i];
            go.gameObject.SetActive(false);
        }
    }

    #region init
    /// <summary>
    /// Setup order matters: item counts and packages come before the buttons refresh, InitLog
    /// creates the log dictionaries before anything records item use, engine.Init runs before
    /// InitFileMap writes supportBonusTurn and supportBlockCount into it, and CheckTutorialStage
    /// sets emojiTutorialStage before InitEmoji reads it.
    /// </summary>
    public virtual void Init()
    {
        Instance = this;
        DOTween.Init();

        PopupManager.it.SetLoadingVisible(false);

        // Zeroes coins and re-enables the no-move check before counts are copied and packages
        // resolved.
        Reset();
        SyncItemCount();
        GetAllItemPackage();

        InitBG();
        InitLog();

        // The engine and effect receive this controller before the file map and tutorial code call
        // into them.
        engine.Init(this);
        effect.Init(this);

        InitFileMap();

        CheckTutorialStage();

        SettingGame();
        InitResourceUI();
        InitUI();
        InitEmoji();

        RefreshItemCount();
        SoundManager.it.StopBGM(false);
    }

    /// <summary>
    /// Clears the board, loads the stage layout, then lists the currently matchable pairs, in that
    /// order.
    /// </summary>
    public void SettingGame()
    {
        engine.ResetBlocks();
        engine.LoadGame();
        engine.CheckPossibleBlock();
    }

    /// <summary>
    /// Copies the user's total count of each of the four items into GameState, where the item code
    /// and buttons read it.
    /// </summary>
    public void SyncItemCount()
    {
        GameState.pangHammerItemCount = UserItem.it.GetHammer(UserItem.CAT.TOTAL);
        GameState.goldPangHammerItemCount = UserItem.it.GetGoldHammer(UserItem.CAT.TOTAL);
        GameState.waveItemCount = UserItem.it.GetWave(UserItem.CAT.TOTAL);
        GameState.changeItemCount = UserItem.it.GetChange(UserItem.CAT.TOTAL);
    }

    /// <summary>
    /// Redraws the four item buttons; called after item use, after each break and when a tutorial
    /// ends.
    /// </summary>
    public virtual void RefreshItemCount()
    {
        btnChange.Refresh();
        btnShuffle.Refresh();
        btnPangHammer.Refresh();
        btnGoldHammer.Refresh();
    }

    #region mission
    public virtual void ShowMission()
    {
        // The popup gets this controller, and closing it always continues to AfterShowMission.
        Hashtable data = SYTARACommon.Hash("controller", this);
        PopupManager.it.Show(typeof(PopupMission), (Hashtable hash) =>
        {
            AfterShowMission();
        }, data);
    }

    /// <summary>
    /// Turns the pause button back on and refreshes the mission display before CheckUserItem, which
    /// leads to StartGame directly or after an emoji or passive animation.
    /// </summary>
    public void AfterShowMission()
    {
        btnPause.interactable = true;
        topUI.missionInfo.UpdateMission(0);
        CheckUserItem();
    }
    #endregion

    /// <summary>
    /// In a tutorial stage play starts at once and the first tutorial step is shown; otherwise the
    /// engine stays off until the ready-go effect finishes.
    /// </summary>
    public virtual void StartGame()
    {
        effect.HideAllEffect();
        effect.ShowCloud();

        // Tutorial stages skip the ready-go sequence, so their item buttons keep their tutorial
        // state instead of being enabled below.
        if (isPlayingTutoStage)
        {
            play = true;
            StartTutorial();
        }
        else
        {
            play = false;
            effect.ShowReadyGo(delegate ()
            {
                // Runs when the ready-go effect ends: clears any touch taken before play, restores
                // block touchability and positions, then forces a fresh possible-pair search.
                play = true;
                engine.TouchCancel();
                engine.TouchableResetAllBlocks();
                engine.ResetAllBlocksToOrigin();
                // While refreshRun is true, the no-move branch in Update is skipped, so a stale
                // empty possibleBlocks can't set off a shuffle before the search finishes.
                engine.refreshRun = true;
                engine.refreshPossibilityFrame = 0;
                engine.RefreshPossibility();

                SoundManager.it.StopBGM(true);
                SoundManager.it.InGameBGM();

                // Turns on the hint and hide buttons and all four item buttons before refreshing
                // their counts and sliding the bottom UI in.
                GameState.enabledEaseButton = true;
                btnChange.SetEnabled(true);
                btnShuffle.SetEnabled(true);
                btnPangHammer.SetEnabled(true);
                btnGoldHammer.SetEnabled(true);

                btnChange.Refresh();
                btnShuffle.Refresh();
                btnPangHammer.Refresh();
                btnGoldHammer.Refresh();

                ShowUI();
            });
        }
    }

    /// <summary>
    /// Each frame while playing, in this order: stage result, no-move board, hint timer, turns used
    /// up, auto hint, then the block tapped this frame (held in GameState.currentBlockIndex).
    /// </summary>
    private void Update()
    {
        // While paused, the only input handled is a tap on the give-up screen; everything else
        // waits until play is back on.
        if (!isPlay)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Skips the three-second wait started in FailGame: setting EXIT first makes the
                // coroutine exit even if it resumes, and the result popup opens now.
                if (GameState.result == ResultType.GIVE_UP)
                {
                    GameState.enabledEaseButton = false;
                    GameState.result = ResultType.EXIT;
                    StopCoroutine("Co_ShowFailPopupResult");
                    CheckFailPopupResult();
                }
            }

            return;
        }

        // Switching play off makes this branch run once, because the next frame returns at the
        // paused check; the clear voice and effect follow one second later.
        if (GameState.result == ResultType.CLEAR)
        {
            play = false;
            btnPause.interactable = false;

            GameState.enabledEaseButton = false;

            StartCoroutine(Co_ShowStageClear(1f));
            return;
        }
        else if (GameState.result == ResultType.FAIL)
        {
            // FailGame switches play off, so this branch also fires once.
            GameState.enabledEaseButton = false;
            FailGame();
            return;
        }

        // No-move handling, skipped in tutorials and while refreshRun is true. If a match is
        // possible and same-type blocks exist, the board is shuffled with false; if only the true
        // variant of the match check passes, it is shuffled with true; otherwise a hammer is
        // offered or the game fails.
        if (findPossibleBlock && !isPlayingTutoStage)
        {
            engine.RefreshPossibility();

            if (!engine.refreshRun && engine.possibleBlocks.Count <= 0)
            {
                if (engine.IsPossibleMatchBlocks(false) && engine.isExistSameTypeBlocks())
                {
                    effect.HideAllEffect();
                    engine.ResetState();
                    engine.Shuffle(false, false);
                    return;
                }
                else if (engine.IsPossibleMatchBlocks(true))
                {
                    // Each shuffle clears effects and engine state first and returns, so the rest
                    // of this frame's work waits for the new board.
                    effect.HideAllEffect();
                    engine.ResetState();
                    engine.Shuffle(true, false);
                    return;
                }
                else
                {
                    // A hammer is offered only while turns remain. Play and the no-move check are
                    // switched off so the offer isn't raised again on the next frame.
                    if (GameState.remainTurn > 0)
                    {
                        this.play = false;
                        findPossibleBlock = false;
                        engine.TouchCancel();
                        engine.ResetTouchBlocksAnimation();

                        if (engine.IsPossibleBreakBlocks(GameEngine.CheckPossibleBlockType.IDLE))
                        {
                            // Pang hammer comes first: a free bonus hammer if none was used on the
                            // current server day, otherwise the item popup flagged openInUpdate,
                            // so closing it without using the item fails the game.
                            if (CheckAvailableUseItem(GameItemButton.InGameItemType.PangHammer))
                            {
                                if (CanUseBonusHammer())
                                {
                                    StartCoroutine(Co_DelayShowBonusHammerPopup(0.5f));
                                }
                                else
                                {
                                    ServerStatic.ItemPackage pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.PangHammer);
                                    StartCoroutine(Co_DelayShowItemPopup(pkg, 0.5f, SYTARACommon.Hash("openInUpdate", true)));
                                }
                                return;
                            }
                            else if (CheckAvailableUseItem(GameItemButton.InGameItemType.GoldHammer))
                            {
                                // Falls back to the gold hammer when the pang hammer can't break
                                // anything on the idle check.
                                ServerStatic.ItemPackage pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.GoldHammer);
                                StartCoroutine(Co_DelayShowItemPopup(pkg, 0.5f, SYTARACommon.Hash("openInUpdate", true)));
                                return;
                            }
                        }
                        // 골드 아이템을 사용할 수 있는지 한번 체크함
                        else if (engine.IsPossibleBreakBlocks(GameEngine.CheckPossibleBlockType.REMOVABLE_GOLD_HAMMER) &&
                            CheckAvailableUseItem(GameItemButton.InGameItemType.GoldHammer))
                        {
                            // Some blocks break only with the gold hammer, so this second check
                            // looks for those when the idle check found nothing.
                            ServerStatic.ItemPackage pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.GoldHammer);
                            StartCoroutine(Co_DelayShowItemPopup(pkg, 0.5f, SYTARACommon.Hash("openInUpdate", true)));
                            return;
                        }
                    }

                    // Reached when no turns remain or no item helps: play stops at once and
                    // FailGame runs half a second later through Invoke.
                    this.play = false;
                    GameState.enabledEaseButton = false;
                    Invoke("FailGame", 0.5f);
                    return;
                }
            }
        }

        // The hint stays up while hintTimer is below HINT_HIDE_TIME; the frame that reaches it
        // calls HideHint, which zeroes the timer.
        if (isShowHint)
        {
            if (hintTimer >= HINT_HIDE_TIME)
            {
                HideHint();
            }
            else
            {
                hintTimer += Time.deltaTime;
            }
        }

        // Out of turns: with fewer than three retries on this stage and a breakable block left,
        // the plus-turn popup opens after 0.5 s; otherwise the game fails. At three retries it
        // fails at once.
        if (GameState.remainTurn <= 0)
        {
            if (GameState.retryCountToSameStage < 3)
            {
                if (GameState.remainBlockCount > 0 && engine.IsPossibleBreakBlocks(GameEngine.CheckPossibleBlockType.INCLUDE_ALL_SPECIAL_BLOCK))
                {
                    // Play goes off before the delayed popup, so this branch fires only once while
                    // the Invoke is pending.
                    this.play = false;
                    SoundManager.it.PauseAllSFX();
                    Invoke("OnPopupPlusTurn", 0.5f);
                }
                else
                {
                    FailGame();
                }
            }
            else
            {
                FailGame();
            }

            return;
        }

        // current_stage is a string parsed as float: "15" allows auto hints, "16" does not.
        if (ServerModel.Instance.stage_info.current_stage != null
            && float.Parse(ServerModel.Instance.stage_info.current_stage) < MAX_AUTO_HINT_STAGE
            && !isPlayingTutoStage)
        {
            CheckAutoHintShow();
        }

        // -1 means no tap this frame; every path that reaches the end of Update resets it to -1.
        if (GameState.currentBlockIndex == -1)
        {
            return;
        }

        if (isPlayingTutoStage)
        {
            // The early returns in this branch skip the reset at the end of Update, so the tapped
            // index stays set; a repeat of the same index as srcIndex is ignored here.
            if (engine.srcIndex == GameState.currentBlockIndex)
            {
                return;
            }

            // Second tap: records the pair, clears the touch and its point, shows the selection on
            // both normal blocks and moves the tutorial to its next step.
            if (engine.srcIndex != -1)
            {
                srcPrevIndex = engine.srcIndex;
                desPrevIndex = GameState.currentBlockIndex;

                effect.HideTouchPoint();
                engine.ResetTouch();

                Block srcBlock = engine.GetBlock(engine.srcIndex);
                if (srcBlock != null && srcBlock.IsNormal())
                {
                    srcBlock.ShowFruitSelect();
                }

                Block desBlock = engine.GetBlock(desPrevIndex);
                if (desBlock != null && desBlock.IsNormal())
                {
                    desBlock.ShowFruitSelect();
                }

                tutorial.ShowNextTutorial();
            }
            else
            {
                // First tap: stores the source and shows the same selection visual the normal path
                // uses, chosen by block kind.
                engine.srcIndex = GameState.currentBlockIndex;
                Block block = engine.GetBlock(engine.srcIndex);
                if (block.IsTouchableSpineType())
                {
                    block.PlaySpine("Block_Select");
                }
                else if (block.IsEmptyOption())
                {
                    if (block.IsNormal())
                    {
                        block.ShowFruitSelect();
                    }
                    else if (block.IsBreakableGoldHammer())
                    {
                        block.ShowBlockSelect();
                    }
                }
                else if (block.IsNormal())
                {
                    block.ShowIceFruitSelect();
                }
            }

            return;
        }
        else
        {
            // Outside tutorials the engine judges the tap against the current selection and
            // returns one of its CheckResult values.
            CheckResult result = engine.CheckBlock();

            // Any result that consumes a turn lands here: one of the match kinds. Every other
            // result only updates the selection visuals.
            if (result == CheckResult.MATCH_BLOCK ||
                result == CheckResult.MATCH_SHEEP ||
                result == CheckResult.MATCH_CATTLE ||
                result == CheckResult.MATCH_BLOCK_OPTION
                )
            {
                List<int> lines = engine.CheckComponentIncludedLines(engine.noc);

                bool isIncludeLineBlock = engine.CheckIncludeLineBlockOrBoard(lines);

                // One turn per match. The emoji turn counter only counts while no emoji skill is
                // active, and the top UI shows the new turn count before scoring and the 0.5 s
                // break sequence.
                GameState.remainTurn -= 1;

                if (EmojiManager.it.selectEmoji.activeSkillIdx == EmojiManager.SkillIndex.None)
                {
                    GameState.getEmojiTurn += 1;
                }

                topUI.turnLeft = GameState.remainTurn;

                engine.CalcScore();

                float delay = 0.5f;

                engine.AfterBlockBreak(delay);
            }
            else
            {
                // A non-match or partial selection hides the auto hint and, while a hammer or the
                // change item is armed, marks the blocks it can target from the selected source.
                HideAutoHint();

                if (engine.srcIndex != -1)
                {
                    if (GameState.IsSelectedPangHammer() || GameState.IsSelectedGoldHammer() || GameState.IsSelectedBonusHammer())
                    {
                        engine.ShowHammerValidBlocks(engine.srcIndex);
                    }
                }

                if (engine.srcIndex != -1 && GameState.IsSelectedChange())
                {
                    engine.ShowChangeValidBlocks(engine.srcIndex);
                }

                effect.HideDrawLine();
                engine.ResetTouchBlocksAnimation();

                // With no block at srcIndex, the tap is cleared and nothing is highlighted.
                Block block = engine.GetBlock(engine.srcIndex);
                Vector3 selectBlockPos = engine.GetSelectBlockPosition();
                if (block == null)
                {
                    GameState.currentBlockIndex = -1;
                    return;
                }
                else if (block.IsTouchableSpineType())
                {
                    block.PlaySpine("Block_Select");
                }
                else if (block.IsEmptyOption())
                {
                    if (block.IsNormal())
                    {
                        block.ShowFruitSelect();
                    }
                    else if (block.IsBreakableGoldHammer())
                    {
                        block.ShowBlockSelect();
                    }
                }
                else if (block.IsNormal())
                {
                    block.ShowIceFruitSelect();
                }
            }
        }

        // Consumes the tap so the next frame doesn't process it again.
        GameState.currentBlockIndex = -1;
    }

    public void OnCompleteAfterBlockBreak()
    {
        // Redraws item counts first, since a break may change what the buttons can do.
        RefreshItemCount();

        // 클리어 되었다면 샐김
        if (GameState.result == ResultType.CLEAR)
        {
            // When the break cleared the stage, play comes back on so the CLEAR branch of Update
            // runs on the next frame.
            play = true;
            StopCoroutine("Co_CheckAfterBlockBreak");
            return;
        }
        else if (GameState.mission == MissionType.REMOVE_ALL && GameState.remainBlockCount <= 0)
        {
            // A remove-all mission with no blocks left is marked CLEAR here, and Update's CLEAR
            // branch starts the clear sequence.
            play = true;
            GameState.result = ResultType.CLEAR;
            return;
        }

        // 남은 턴이 3턴 이하 인지 확인
        if (GameState.remainTurn <= WARNING_REMAIN_TURN)
        {
            // With three turns left this plays the remain-turn effect and voice and shows the
            // alert; with two or one left it shows only the alert.
            if (GameState.remainTurn == WARNING_REMAIN_TURN)
            {
                effect.ShowRemainTurn();
                SoundManager.it.PlayVoice(SoundManager.VOICE_WARNING_TURN);
            }
            effect.ShowAlert();
        }

        play = true;

        // Outside tutorials the extra buttons come back and the possible-pair list is reset, so
        // the no-move check in Update works from the new board.
        if (!isPlayingTutoStage)
        {
            GameState.enabledEaseButton = true;
            engine.ResetPossibility();
        }
    }

    private IEnumerator Co_ShowStageClear(float delay)
    {
        // Gives the last break time to settle before the clear voice and effect.
        yield return new WaitForSeconds(delay);

        SoundManager.it.PlayVoice(SoundManager.VOICE_CLEAR);

        effect.ShowStageClear();

        yield return null;
    }
    #endregion

    #region popup
    private void OnPopupPlusTurn()
    {
        // Pauses music while the plus-turn popup is open; Update already switched play off.
        SoundManager.it.PlayVoice(SoundManager.VOICE_ADDTURN);
        SoundManager.it.PauseBGM();

        Hashtable data = SYTARACommon.Hash(
                            "controller", this
                        );

        PopupManager.it.Show(typeof(PopupPlusTurn), delegate (Hashtable hash)
        {
            // The callback reads the same table that was passed to the popup, not its own
            // argument; L_IREP is set only when that table holds isPurchase.
            if (data != null && data.ContainsKey("isPurchase"))
            {
                if ((bool)data["isPurchase"])
                {
                    _log.L_IREP = true;
                }
                else
                {
                    _log.L_IREP = false;
                }
            }
        }, data);
    }

    private IEnumerator Co_DelayShowBonusHammerPopup(float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.it.PlaySFX(SoundManager.SFX_BONUS_HAMMER_POPUP);

        Hashtable data = SYTARACommon.Hash(
                            "controller", this
                        );

        PopupManager.it.Show(typeof(PopupBonusHammer), delegate (Hashtable hash)
        {
            // Closing the bonus hammer popup without a useItem entry in the result fails the game,
            // the same rule the openInUpdate item popup follows.
            if (hash == null || !hash.ContainsKey("useItem"))
            {
                this.FailGame();
            }
        }, data);
    }

    private IEnumerator Co_DelayShowItemPopup(ServerStatic.ItemPackage item, float delay, Hashtable data)
    {
        // The delay lets the cancelled touch and animations reset before the popup covers the
        // board.
        yield return new WaitForSeconds(delay);
        ShowItemPopup(item, data);
    }
    #endregion

    private void CheckAutoHintShow()
    {
        // No auto hint while any item is armed.
        if (GameState.activeItemType != ActiveItemType.IDLE)
        {
            return;
        }

        // Idle phase: the timer runs only after the pair search finished, with at least one pair
        // and one block left; five seconds give a hint.
        if (!engine.refreshRun && !GameState.toggleAutoHint && engine.possibleBlocks.Count > 0 && GameState.remainBlockCount > 0)
        {
            autoTimer += Time.deltaTime;
            if (autoTimer >= autoWaitingTime)
            {
                ShowAutoHint();
            }
        }

        // Display phase: once a hint is shown, 1.5 s later HideAutoHint clears it.
        if (!engine.refreshRun && GameState.toggleAutoHint)
        {
            autoTimer += Time.deltaTime;
            if (autoTimer >= 1.5)
            {
                HideAutoHint();
            }
        }
    }

    public void ShowAutoHint()
    {
        // Zeroing the timer starts the display phase counted by CheckAutoHintShow.
        autoTimer = 0;
        GameState.toggleAutoHint = true;

        List<string> possibleList = new List<string>();

        // Pairs are strings "a,b" of block indices. Mission stages first look for pairs that touch
        // the mission target or, failing that, sit next to it; otherwise any possible pair is
        // used.
        if (engine.possibleBlocks.Count > 0)
        {
            if (GameState.mission == MissionType.REMOVE_SHEEP)
            {
                possibleList = FindMissionBlockCount(MISSION_FLAG_SHEEP);

                if (possibleList.Count <= 0)
                {
                    possibleList = FindMissionNeighborCount(MISSION_FLAG_SHEEP);
                }
            }
            else if (GameState.mission == MissionType.GOAL_REST)
            {
                possibleList = FindWayBlockCount();

                if (possibleList.Count <= 0)
                {
                    possibleList = FindMissionNeighborCount(MISSION_FLAG_CHICK);
                }
            }
            else if (GameState.mission == MissionType.REMOVE_CATTLE)
            {
                possibleList = FindMissionBlockCount(MISSION_FLAG_CATTLE);

                if (possibleList.Count <= 0)
                {
                    possibleList = FindMissionNeighborCount(MISSION_FLAG_CATTLE);
                }
            }
            else if (GameState.mission == MissionType.REMOVE_RABBIT)
            {
                possibleList = FindMissionNeighborCount(MISSION_FLAG_RABBIT);
            }

            // For integers, UnityEngine.Random.Range excludes the upper bound: with three
            // candidates it returns 0, 1 or 2.
            string result = possibleList.Count <= 0 ?
                engine.possibleBlocks[UnityEngine.Random.Range(0, engine.possibleBlocks.Count)] : possibleList[UnityEngine.Random.Range(0, possibleList.Count)];

            // Only the first two comma-separated values are parsed, as source and destination
            // indices.
            string[] blocks = result.Split(',');

            List<int> blockList = new List<int>();
            List<Vector3> posList = new List<Vector3>();

            for (int i = 0; i < 2; i++)
            {
                int value;
                value = int.Parse(blocks[i]);

                blockList.Add(value);
                posList.Add(engine.GetIndexBlockPosition(blockList[i]));
            }

            // Checked again after parsing, so an item selected in the meantime stops the hint
            // before anything is drawn.
            if (!GameState.IsEmptyActiveItem())
            {
                return;
            }

            // findWay returns a direction code that GetDrawLinePosition turns into the connecting
            // line for the pair.
            int dir = engine.findWay(blockList[0], blockList[1], true, MatchType.IDLE);

            Block s = engine.GetBlock(blockList[0]);
            Block e = engine.GetBlock(blockList[1]);

            // Cattle pairs use the cattle dot line and sheep pairs play their select animation;
            // other blocks are tinted and registered as auto-hint blocks.
            if (Block.BothCattles(s, e))
            {
                s.PlaySpine("Block_Select");
                e.PlaySpine("Block_Select");

                Position linePos = engine.GetDrawLinePosition(dir);
                effect.ShowDrawLine(linePos, false, DotType.CATTLE);
            }
            else if (s.IsSheepType() || e.IsSheepType())
            {
                s.PlaySpine("Block_Select");
                e.PlaySpine("Block_Select");

                Position linePos = engine.GetDrawLinePosition(dir);
                effect.ShowDrawLine(linePos, false, DotType.IDLE);
            }
            else
            {
                Position linePos = engine.GetDrawLinePosition(dir);
                effect.ShowDrawLine(linePos, false, DotType.IDLE);

                s.TintTween();
                e.TintTween();

                engine.AddAutoHintBlock(s);
                engine.AddAutoHintBlock(e);
            }

            SoundManager.it.PlaySFX(SoundManager.SFX_HINT);
        }
    }

    public void HideAutoHint()
    {
        // While the player holds a selection nothing is reset, not even the timer, so their
        // highlight isn't wiped by the hint timeout.
        if (engine.srcIndex != -1)
            return;

        autoTimer = 0;
        GameState.toggleAutoHint = false;

        // Clears the hint line and the tint or select animations on the board.
        effect.HideDrawLine();
        engine.ResetTouchBlocksAnimation();
    }

    void OnCompleteAlert(Hashtable table)
    {
        // Callback for the lock alert; it turns play back on, since the lock branches switch it
        // off before the alert.
        play = true;
    }

    public void UseItem(ShopItemInfo.ItemSubType itemType, GameController.OnComplete callback = null)
    {
        // The request body maps the numeric subtype, as a string, to a count of "1".
        SimpleJSON.JSONClass cls = new SimpleJSON.JSONClass();
        cls.Add(((int)itemType).ToString(), "1");

        // On success the use goes to the item log and is counted in _itemUsed for the play-end
        // log; the callback gets the flag either way.
        Server.Instance.lineItem_use(delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                SYTARADebug.Log(string.Format("UseItem Success!! Item ID:{0}", itemType.ToString()));
                SendItemLog(itemType);
            }

            if (callback != null)
            {
                callback(isSuccess);
            }
        }, GameState.selectStage, cls);

        // Counted when the request is sent, without waiting for the server's reply.
        PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.ItemUse, (int)itemType, 1);
    }

    #region GameState
    //일시 정지
    public void PauseGame()
    {
        // Stops the engine and sound, then plays the pause popup sound.
        this.play = false;
        SoundManager.it.PauseBGM();
        SoundManager.it.PauseAllSFX();
        SoundManager.it.PlaySFX(SoundManager.SFX_POPUP_PAUSE);
    }

    //재개
    public void ResumeGame()
    {
        // Brings back the engine and music but not the sound effects PauseGame paused.
        this.play = true;
        SoundManager.it.ResumeBGM();
    }

    //실패
    public virtual void FailGame()
    {
        // Stops play and the pause button, shows the game-over effect and refreshes the resource
        // bar.
        SoundManager.it.PlayVoice(SoundManager.VOICE_FAIL);
        this.play = false;
        btnPause.interactable = false;

        effect.ShowGameOver();

        ResourceTopUI.Instance.Refresh();

        // Raises the retry count stored in the file map, which later feeds the support weight in
        // InitFileMap.
        AddRetryCount(GameState.selectStage);

        SendPlayEndLog(Growthy.PlayendLog.EPWin.LOSE, emojiLogSend);

        // Passive items are cleared after the log is built, so the log still lists them.
        GameState.ResetPassiveItem();

        // The coroutine is started by name so StopCoroutine with the same name can cancel it;
        // stopping first keeps repeated fails from queuing two popups.
        StopCoroutine("Co_ShowFailPopupResult");
        StartCoroutine("Co_ShowFailPopupResult", 3f);
    }

    IEnumerator Co_ShowFailPopupResult(float delay)
    {
        yield return new WaitForSeconds(delay);

        // A tap on the give-up screen may already have set EXIT and shown the popup; then nothing
        // more happens.
        if (GameState.result == ResultType.EXIT)
            yield break;

        GameState.result = ResultType.EXIT;
        effect.HideGameOver();
        CheckFailPopupResult();

        yield return null;
    }

    //성공
    public virtual void SuccessGame()
    {
        // Stops play and the pause button, then resets the retry data for the frontier stage.
        SoundManager.it.WinBGM();

        this.play = false;
        btnPause.interactable = false;

        ResourceTopUI.Instance.Refresh();

        CheckResetRetryCount(GameState.selectStage);

        SaveFileMap();

        // Logs the win before passive items are cleared, then runs the result coroutine.
        SendPlayEndLog(Growthy.PlayendLog.EPWin.WIN, emojiLogSend);

        GameState.ResetPassiveItem();

        StartCoroutine(Co_ShowClearPopupResult());
    }
    #endregion

    #region AddBonusBlock
    public void AddBonusBlock()
    {
        // Clears effects before bonus blocks are placed on remaining turns.
        effect.HideAllEffect();

        StartCoroutine(Co_AddBonusBlock());
    }

    IEnumerator Co_AddBonusBlock() // 보너스 아이템 생성 및 클리어
    {
        yield return new WaitForSeconds(0.3f);

        // Two bonus blocks per remaining turn: four turns allow up to eight. Cells are drawn at
        // random without repeats, first from the false list, then from the true list for any count
        // left.
        int count = GameState.remainTurn * 2;
        List<int> indexList = engine.FindEmptyBonusBlockIndex(false);
        List<int> resultList = new List<int>();

        while (count > 0 && indexList.Count > 0)         // resultList에 타입이 정해지지 않은 보너스 블럭 덧붙임
        {
            int ran = UnityEngine.Random.Range(0, indexList.Count);
            int index = indexList[ran];
            indexList.RemoveAt(ran);
            resultList.Add(index);

            count--;

            if (indexList.Count == 0)
            {
                break;
            }
        }

        // The second search fills only what the first pool couldn't cover.
        indexList.Clear();
        indexList = engine.FindEmptyBonusBlockIndex(true);

        while (count > 0 && indexList.Count > 0)
        {
            int ran = UnityEngine.Random.Range(0, indexList.Count);
            int index = indexList[ran];
            indexList.RemoveAt(ran);
            resultList.Add(index);

            count--;

            if (indexList.Count == 0)
            {
                break;
            }
        }

        SYTARADebug.Log(string.Format("[라스트팡] 게임 성공 남은 패:{0}", resultList.Count));

        // Creates the bonus blocks, then the final break clears the board and counts score and
        // coins.
        yield return StartCoroutine(engine.Co_CreateBonusBlock(resultList));
        yield return new WaitForSeconds(0.3f);

        yield return StartCoroutine(Co_BreakRemainBlock()); // 블럭 제거및 스코어 카운팅

        // A stage number of zero or below is replaced by 1, both locally and in
        // GameState.selectStage, before the star rank lookup.
        int stage = GameState.selectStage <= 0 ? GameState.selectStage = 1 : GameState.selectStage;
        GameStageData _curStageData = DataManager.it.GetCurrentModeStage(stage);
        int myRank = StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData);

        yield return new WaitForSeconds(0.2f);
        // The result text shows the star rank; SuccessGame follows 0.8 s after the last wait.
        effect.ShowGameResultText(myRank);

        yield return new WaitForSeconds(0.9f);

        Invoke("SuccessGame", 0.8f);

        yield return null;
    }

    public void EndGameClearEffect()
    {
        // Clear path without bonus blocks: breaks the board, shows the rank and calls SuccessGame
        // after 1.2 s.
        effect.HideAllEffect();
        StartCoroutine(Co_EndGameClearEffect());
    }

    private IEnumerator Co_EndGameClearEffect()
    {
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(Co_BreakRemainBlock());

        int stage = GameState.selectStage <= 0 ? GameState.selectStage = 1 : GameState.selectStage;
        GameStageData _curStageData = DataManager.it.GetCurrentModeStage(stage);
        int myRank = StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData);

        yield return new WaitForSeconds(0.2f);
        effect.ShowGameResultText(myRank);

        yield return new WaitForSeconds(0.9f);

        Invoke("SuccessGame", 1.2f);
    }

    public IEnumerator Co_BreakRemainBlock()
    {
        // Final break of every block left on the board, one every 0.05 s, each added to the score
        // list and rescored.
        Block[] blocksData = engine.GetBlocksData();
        Board[] boardsData = engine.GetBoardsData();
        List<Block> remainBlocksData = new List<Block>();
        int offset = 0;
        ExplodeType explodeType = ExplodeType.IDLE;

        // Each hide-wall board without a block gets a hidden tile block first.
        for (int i = 0; i < boardsData.Length; i++)
        {
            Board board = boardsData[i];

            if (board == null)
                continue;

            if (!board.IsHideWall())
                continue;

            if (blocksData[i] != null)
                continue;

            Block block = engine.CreateBlock(board.index, (int)TileType.TILE, 1);
            block.gameObject.SetActive(false);
        }

        // Gathers the non-null blocks: with twenty blocks the loop below takes about one second.
        for (int i = 0; i < blocksData.Length; i++)
        {
            Block block = blocksData[i];

            if (block == null)
            {
                continue;
            }

            remainBlocksData.Add(block);
        }

        while (offset < remainBlocksData.Count)
        {
            Block block = remainBlocksData[offset];

            // Recorded before removal so CalcScore(false, true) can count it.
            engine.addedScoreBlock.Add(new BlockInfo(block.type, block.typeValue, block.option, block.originPos, block.breakCount, false));

            // Normal and random mission blocks play their explode animation and are removed in
            // OnComplateExplodeAni.
            if (block.IsNormal() || block.type == (int)TileType.MISSION_RANDOM_BLOCK)
            {
                block.ShowExplodeAni(OnComplateExplodeAni);
            }
            else if (block.IsIceOption())
            {
                explodeType = ExplodeType.ICE;
            }
            else
            {
                // Maps the tile type to an explode effect; COMMON also removes the board under the
                // block.
                switch (block.type)
                {
                    case (int)TileType.MISSION_BREAK_WALL_1:
                    case (int)TileType.HINT_BREAK_WALL_2:
                        explodeType = ExplodeType.BREAK_WALL;
                        break;
                    case (int)TileType.SHEEP:
                        explodeType = ExplodeType.SHEEP;
                        break;
                    case (int)TileType.WALL:
                        explodeType = ExplodeType.WALL;
                        break;
                    case (int)TileType.CATTLE:
                        explodeType = ExplodeType.CATTLE;
                        break;
                    case (int)TileType.MISSION_RANDOM_BLOCK:
                        explodeType = ExplodeType.BONUS;
                        break;
                    case (int)TileType.TILE:
                        explodeType = ExplodeType.COMMON;
                        break;
                }

                switch (explodeType)
                {
                    case ExplodeType.IDLE:
                        engine.RemoveBlock(block.index, false);
                        break;
                    case ExplodeType.COMMON:
                        effect.ShowExplodeEffect(explodeType, block.transform.localPosition, block.typeValue);
                        engine.RemoveBoard(block.index, false);
                        engine.RemoveBlock(block.index, false);
                        break;
                    default:
                        effect.ShowExplodeEffect(explodeType, block.transform.localPosition, block.typeValue);
                        engine.RemoveBlock(block.index, false);
                        break;
                }
            }
            // Plays the last-break sound and rescores for every block, whatever kind it is.
            SoundManager.it.PlaySFX(SoundManager.SFX_LASTPANG);

            engine.CalcScore(false, true);

            yield return new WaitForSeconds(0.05f);

            offset++;
        }

        // Five per block removed: twelve blocks add sixty.
        float remainCount = (float)remainBlocksData.Count;

        numLeftBlock += (int)(remainCount * 5f);

        yield return null;
    }

    public void OnComplateExplodeAni(Block block)
    {
        // Removes the block once its explode animation ends.
        engine.RemoveBlock(block.index, false);
    }

    #endregion
    //결과창 띄우기
    private IEnumerator Co_ShowClearPopupResult()
    {
        // Waits for the bottom and top UI to slide out before the result popup.
        HideUI();
        yield return new WaitForSeconds(TWEEN_DURATION);

        effect.HideStageClear();

        // Zeroed before the result-time skill check, so the popup gets only what that check leaves
        // in it.
        GameState.getEmojiCoin = 0;

        List<EmojiRewardData> rewardList = new List<EmojiRewardData>();
        // Emoji rewards are checked only when a character was created.
        if (character != null)
        {
            rewardList = EmojiManager.it.CheckSkill(this, EmojiManager.Position.All, EmojiManager.State.GameResult, false);
        }
        // Clear data for PopupGameResult; the back key is off while it shows.
        Hashtable data = SYTARACommon.Hash("isClear", true,
           "numLeftBlock", numLeftBlock,
           "getCoin", obtainCoin,
           "getEmojiCoin", GameState.getEmojiCoin,
           "rewardList", rewardList,
           "enableBackKey", false,
           "emojiTutorial", emojiTutorialStage);
        PopupManager.it.Show(typeof(PopupGameResult), null, data);
    }

    public void CheckFailPopupResult()
    {
        // Slides the UI out and hides game over before the fail popup.
        HideUI();
        effect.HideGameOver();
        ShowFailPopupResult();
    }

    //실패했을 때 처리하기.
    public void ShowFailPopupResult()
    {
        // Mission progress falls back to zero when the top UI has no mission info.
        int missionType = 0;
        int collectCount = 0;
        int targetCount = 0;

        MissionInfo mission = topUI.missionInfo;

        if (mission != null)
        {
            collectCount = mission.collectedCount;
            targetCount = mission.targetCount;
        }

        // Sheep 0, chick 1, cattle 2, rabbit 3; any other mission keeps 0.
        switch (GameState.mission)
        {
            case MissionType.REMOVE_SHEEP: missionType = 0; break;
            case MissionType.GOAL_REST: missionType = 1; break;
            case MissionType.REMOVE_CATTLE: missionType = 2; break;
            case MissionType.REMOVE_RABBIT: missionType = 3; break;
        }

        Hashtable data = SYTARACommon.Hash(
            "isClear", false,
            "numLeftBlock", numLeftBlock,
            "getCoin", obtainCoin,
            "missionType", missionType,
            "collectedCount", collectCount,
            "targetCount", targetCount,
            "enableBackKey", false,
            "emojiTutorial", emojiTutorialStage
        );
        PopupManager.it.Show(typeof(PopupGameResult), null, data);
    }

    #region Item
    public void AddCoin(int coin)
    {
        // Adds to the stage's coin count read by the result popups and play-end log.
        obtainCoin += coin;
    }

    private void ShowItemPopup(ServerStatic.ItemPackage item, Hashtable data = null)
    {
        // With a caller's table, item and controller are added into it; Hashtable.Add throws if
        // either key is already there.
        if (data == null)
        {
            data = SYTARACommon.Hash("item", item
                                , "controller", this);
        }
        else
        {
            data.Add("item", item);
            data.Add("controller", this);

        }

        PopupManager.it.Show(typeof(PopupGameSelectItem), (Hashtable hash) =>
        {
            // Opened from the no-move check (openInUpdate) and closed without use: the game fails.
            // No purchase or a failed purchase resumes play; a successful purchase leaves play off
            // here.
            if (hash.ContainsKey("openInUpdate") && !hash.ContainsKey("useItem"))
            {
                FailGame();
                return;
            }
            else if (hash.ContainsKey("isPurchaseItem") == false)
            {
                ResumeGame();
            }
            else
            {
                bool isPurchaseSucceed = (bool)hash["isPurchaseItem"];

                if (!isPurchaseSucceed)
                {
                    ResumeGame();
                }
            }
        }, data);
    }

    private bool CanUseBonusHammer()
    {
        // Stored under a PlayerPrefs key; an empty value or one containing a slash counts as
        // usable without parsing.
        string beforeTime = PlayerPrefs.GetString("UseBonusHammerTime");
        if (beforeTime == string.Empty || beforeTime.IndexOf("/") != -1)
        {
            return true;
        }

        // Otherwise the value is read as a Unix timestamp and compared with the server time, not
        // the device clock.
        DateTime useTime = GameService.Misc.GetTimeFromUnixTimeStamp(double.Parse(beforeTime));
        DateTime serverTime = ServerModel.Instance.serverTime;

        // One bonus hammer per calendar day: usable again once the day differs.
        if (!IsTheSameDay(useTime, serverTime))
        {
            return true;
        }

        return false;
    }

    private bool IsTheSameDay(DateTime date1, DateTime date2)
    {
        // Same year and same DayOfYear; the same DayOfYear in different years counts as a
        // different day.
        return date1.Year == date2.Year && date1.DayOfYear == date2.DayOfYear;
    }
    #endregion

    #region FileMap
    /// <summary>
    /// Set in InitFileMap to the documents path plus the file name; read and write use the same
    /// path and secret.
    /// </summary>
    private string INGAME_FILEMAP_PATH = string.Empty;
    private static string INGAME_FILEMAP_SECRET = "ingame_filemap";
    private static string INGAME_FILEMAP_FILENAME = "ingame_filemap.dat";
    private FileMap filemap;

    private void InitFileMap()
    {
        // Built before reading, so AddRetryCount and ResetFileMap write to the same file.
        INGAME_FILEMAP_PATH = PathManager.GetDocumentsPath() + "/" + INGAME_FILEMAP_FILENAME;

        if (filemap == null)
        {
            filemap = new FileMap();
        }

        // An unreadable file is replaced by reset data and no support is applied.
        if (!filemap.ReadFromFile(INGAME_FILEMAP_PATH, INGAME_FILEMAP_SECRET))
        {
            this.ResetFileMap();
            return;
        }

        string savedVersion = filemap.GetString("version");

        // A version that differs from the constant also resets the file.
        if (savedVersion != version)
        {
            this.ResetFileMap();
            return;
        }

        // Support is worked out only when the selected stage is the user's last stage; replaying
        // an earlier stage leaves the file as it is.
        int currentStage = GameUserData.it.lastStage;

        if (currentStage != GameState.selectStage)
        {
            return; // 스테이지가 다르면 리셋하지 않음.
        }
        else
        {
            // A stored last_stage for a different stage means a new frontier, so the counter
            // restarts.
            int lastStage = filemap.GetInt("last_stage");

            if (GameState.selectStage != lastStage)
            {
                ResetFileMap();
                return;
            }

            string playDate = filemap.GetString("play_date");
            int retryCount = filemap.GetInt("retry_count");
            int supportStageWeight = GetSupportWeight(GameState.selectStage);
            int supportDayWeight = GetSupportDayWeight(playDate);
            // Weight is chapter weight plus retries plus days since the last write: 4 + 5 + 2 = 11
            // reaches the threshold of ten, while 4 + 3 + 1 = 8 gives no support.
            int totalWeight = supportStageWeight + retryCount + supportDayWeight;

            if (totalWeight < 10)
            {
                return;
            }
            else
            {
                // Bonus turns and block count from the matching rate go to the engine; no matching
                // rate means no support.
                ServerStatic.SupportRate rate = GetSupportRate(totalWeight);

                if (rate == null) return;

                engine.supportBonusTurn = rate.bonus_trun;
                engine.supportBlockCount = rate.block_count;
            }
        }
    }

    // point의 값에 가까운  하한선 값을 반환함 
    private ServerStatic.SupportRate GetSupportRate(int point)
    {
        // Keeps the last rate, in dictionary enumeration order, whose point is at or below the
        // given value: rates at 0, 10 and 20 seen in that order and point 15 give the 10 rate.
        ServerStatic.SupportRate rate;
        ServerStatic.SupportRate supportRate = null;
        Dictionary<int, ServerStatic.SupportRate> staticData = Statics.Instance.support_rate;
        List<int> forEachKeyList = new List<int>(staticData.Keys);

        for (int i = 0; i < forEachKeyList.Count; ++i)
        {
            rate = staticData[forEachKeyList[i]];

            // Null is returned when every rate's point is above the given value.
            if (rate.point <= point)
            {
                supportRate = rate;
            }
        }

        return supportRate;
    }

    // prevDay의 날짜와 현재 날짜의 차이를 가중치 값으로 변환
    private int GetSupportDayWeight(string prevDay)
    {
        // Parses the play_date written with DateTime.Now.ToString(), using the current culture for
        // both writing and reading.
        DateTime prevDateTime = Convert.ToDateTime(prevDay);

        DateTime nowDateTime = DateTime.Now;

        TimeSpan timeSpan = nowDateTime - prevDateTime;

        // Whole days only: 47 hours is one day.
        return timeSpan.Days;
    }

    private int GetSupportWeight(int stageNum)
    {
        ServerStatic.SupportWeight values;

        Dictionary<int, ServerStatic.SupportWeight> staticData = Statics.Instance.support_weight;
        List<int> l = new List<int>(staticData.Keys);

        // Fifteen stages per chapter: stage 31 is chapter (30 / 15) + 1 = 3.
        int desiredChapter = ((stageNum - 1) / 15) + 1;

        for (int i = 0; i < l.Count; i++)
        {
            values = staticData[l[i]];
            if (values.chapter_num == desiredChapter)
                return values.weight;
        }
        // -1 when no row has the chapter, which lowers the total weight by one.
        return -1;
    }

    void CheckResetRetryCount(int stage)
    {
        // A clear on the frontier stage resets the retry data; clears of earlier stages leave it.
        int currentStage = GameUserData.it.lastStage;

        int selectStage = GameState.selectStage;

        if (currentStage == selectStage)
        {
            ResetFileMap();
        }
    }

    public void AddRetryCount(int numStage)
    {
        // Increments only when the selected stage is the frontier and equals the stored
        // last_stage; otherwise nothing is written.
        int currentStage = GameUserData.it.lastStage;

        int lastStage = filemap.GetInt("last_stage");

        if (currentStage != GameState.selectStage)
        {
            return; // 스테이지가 다르면 리셋하지 않음.
        }

        // Two retries become three, and play_date moves to now, which restarts the day weight.
        if (numStage == currentStage && numStage == lastStage)
        {
            int retryCount = filemap.GetInt("retry_count");
            retryCount += 1;
            filemap.SetInt("last_stage", numStage);
            filemap.SetInt("retry_count", retryCount);
            filemap.SetString("version", version);

            filemap.SetString("play_date", System.DateTime.Now.ToString());

            filemap.WriteToFile(INGAME_FILEMAP_PATH, INGAME_FILEMAP_SECRET);
        }
    }

    void SaveFileMap()
    {
    }

    void ResetFileMap()
    {
        // Records the frontier stage with zero retries and the current version and time, then
        // writes the file.
        int currentStage = GameUserData.it.lastStage;

        filemap.SetInt("last_stage", currentStage);
        filemap.SetInt("retry_count", 0);
        filemap.SetString("version", version);

        filemap.SetString("play_date", System.DateTime.Now.ToString());

        filemap.WriteToFile(INGAME_FILEMAP_PATH, INGAME_FILEMAP_SECRET);
    }
    #endregion //FileMap

    #region Emoji
    private void InitEmoji()
    {
        // Upgrade flags and emoji counters start fresh for each stage.
        GameState.isScoreHunterUpgrade = false;
        GameState.isGoldRushUpgrade = false;
        GameState.isPlusTurn3Upgrade = false;
        GameState.isEasyModeUpgrade = false;

        GameState.getEmojiTurn = 0;
        GameState.getEmojiTargetBlock = 0;
        GameState.getEmojiBlockCount = 0;

        // Keeps the player's chosen emoji in originEmoji before a tutorial emoji may replace
        // selectEmoji.
        EmojiManager.it.originEmoji = new EmojiData();
        EmojiManager.it.originEmoji = EmojiManager.it.selectEmoji;
        emojiLogSend = true;

        // Emoji tutorial stages and non-event stages up to CAN_USE_STAGE_MIN use the tutorial
        // emoji, marked not yet usable and left out of the log.
        if (emojiTutorialStage || (!GameState.isEventStage && GameState.selectStage <= EmojiManager.CAN_USE_STAGE_MIN))
        {
            EmojiManager.it.selectEmoji = EmojiManager.it.GetEmoji(EmojiManager.TUTORIAL_EMOJI_ID);

            EmojiManager.it.selectEmoji.tutorial = true;
            EmojiManager.it.selectEmoji.tutorialCanUse = false;
            emojiLogSend = false;
        }
        else
        {
            EmojiManager.it.selectEmoji.tutorial = false;
        }

        // No character object is created for an id of zero or below.
        if (EmojiManager.it.selectEmoji.id <= 0)
            return;

        EmojiData data = EmojiManager.it.selectEmoji;

        // Loads the character prefab; when it's missing, character stays null and the emoji
        // features stay off.
        emojiCharacterObject = AssetManager.it.GetGameObject(ASSET_PATH_EMOJI + "emojiObject");
        if (emojiCharacterObject == null)
        {
            return;
        }

        emojiCharacterObject.name = "emojiCharacter";

        emojiCharacterObject.transform.SetParent(this.transform);
        emojiCharacterObject.transform.position = new Vector2(320f, 980f);
        emojiCharacterObject.transform.localScale = Vector3.one;

        // Includes inactive children, so every unit_pos slot gets a sprite.
        Transform[] components = emojiCharacterObject.GetComponentsInChildren<Transform>(true);
        List<Transform> emojiItems = new List<Transform>();
        foreach (Transform t in components)
        {
            if (t.name.Contains("unit_pos"))
            {
                emojiItems.Add(t);
            }
        }

        // Sorting only fixes the loop order; each slot's sprite still comes from its own name.
        emojiItems.Sort((Transform i1, Transform i2) => { return i1.name.CompareTo(i2.name); });

        for (int i = 0; i < emojiItems.Count; i++)
        {
            // unit_pos_1 to 3 map to frames 0 to 2, and any other name uses 0, giving img_name +
            // "_" + frame.
            int animationNum = 0;
            if (emojiItems[i].name == "unit_pos_1")
            {
                animationNum = 0;
            }
            else if (emojiItems[i].name == "unit_pos_2")
            {
                animationNum = 1;
            }
            else if (emojiItems[i].name == "unit_pos_3")
            {
                animationNum = 2;
            }

            string spriteName = data.img_name + "_" + animationNum;
            emojiItems[i].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, spriteName);
        }

        // The character's skills are checked for the game-start moment once it is initialised.
        character = emojiCharacterObject.GetComponent<EmojiCharacter>();
        if (character != null)
        {
            data.cur_animation = "Unit_Skill_Idle_1";
            character.init(this);
            EmojiManager.it.CheckSkill(this, EmojiManager.Position.All, EmojiManager.State.GameStart, true);
        }
    }
    #endregion

    #region Tutorial
    public bool isPlayingItemTutoStage
    {
        // True only inside a tutorial whose type is TYPE_USE_ITEM.
        get { return isPlayingTutoStage && tutorial.type == TutorialType.TYPE_USE_ITEM; }
    }

    private ServerStatic.ItemPackage GetActiveItemPackage(ShopItemInfo.ItemSubType type)
    {
        // Rebuilds the active package list, then returns the first package whose subtype matches,
        // or null.
        GetAllItemPackage();
        ServerStatic.ItemPackage itemPackage;
        for (int i = 0; i < activeItemList.Count; ++i)
        {
            if ((int)type == activeItemList[i].GetItemSubType())
            {
                itemPackage = activeItemList[i];
                return itemPackage;
            }
        }

        return null;
    }

    public void GetAllItemPackage()
    {
        ServerStatic.ItemPackage itemPackage;

        // 신규 이벤트 정보가 있으면 해당 정보 덮어씌운 후 갱신
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.ingame_item_sale_event))
        {
            // A valid sale event lists item IDs in sub, separated by commas; each is added to
            // itemIds and its package is flagged as on sale.
            ServerStatic.LineGameEvent saleEvent = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.ingame_item_sale_event);

            if (saleEvent != null)
            {
                string[] eventItemIDs = saleEvent.sub.Split(',');

                if (eventItemIDs.Length > 0)
                {
                    List<ShopItemInfo.ItemSubType> activedItemType = new List<ShopItemInfo.ItemSubType>();

                    for (int i = 0; i < eventItemIDs.Length; ++i)
                    {
                        itemIds.Add(eventItemIDs[i]);
                        itemPackage = ShopItemInfo.GetItemPackageWithLineItemId(itemIds[i]);

                        if (itemPackage != null)
                        {
                            itemPackage.sale = true;

                            activedItemType.Add((ShopItemInfo.ItemSubType)itemPackage.GetItemSubType());
                        }
                    }

                    // 이벤트 정보가 갱신되었을 때 일부 정보만 있는 경우에 대한 처리
                    // (ex) 교체 아이템만 이벤트일 때 Sale Item ID에는 교체 아이템의 정보만 : 초기화 후 sale flag 설정 처리를 위함
                    for (int i = 0; i < itemSubTypes.Length; ++i)
                    {
                        // Subtypes the event doesn't cover get their default ID, so a sale on the
                        // change item alone still yields four IDs.
                        if (activedItemType.Contains(itemSubTypes[i])) continue;

                        string defaultActiveItemId = GetDefaultActiveItemId(itemSubTypes[i]);

                        itemIds.Add(defaultActiveItemId);
                    }
                }
            }
        }

        // Fewer IDs than the four subtypes means itemIds is replaced by the four defaults.
        if (itemIds.Count < itemSubTypes.Length)
            SetActiveItemPackageToDefault();

        // Rebuilt from itemIds in order; a lookup that finds nothing adds a null entry.
        activeItemList.Clear();
        for (int i = 0; i < itemIds.Count; ++i)
        {
            itemPackage = ShopItemInfo.GetItemPackageWithLineItemId(itemIds[i]);
            activeItemList.Add(itemPackage);
        }
    }

    private void SetActiveItemPackageToDefault()
    {
        // Refills with pang1, change1, wave1 and goldenpang1, in declaration order.
        itemIds.Clear();

        GameController.ITEM_ID[] ids = (GameController.ITEM_ID[])Enum.GetValues(typeof(GameController.ITEM_ID));
        for (int i = 0; i < ids.Length; ++i)
        {
            GameController.ITEM_ID id = ids[i];
            itemIds.Add(id.ToString());
        }
    }

    private string GetDefaultActiveItemId(ShopItemInfo.ItemSubType subType)
    {
        // Subtypes outside the four items return an empty string.
        string ret = string.Empty;

        switch (subType)
        {
            case ShopItemInfo.ItemSubType.Change:
                ret = ITEM_ID.change1.ToString();
                break;
            case ShopItemInfo.ItemSubType.Wave:
                ret = ITEM_ID.wave1.ToString();
                break;
            case ShopItemInfo.ItemSubType.PangHammer:
                ret = ITEM_ID.pang1.ToString();
                break;
            case ShopItemInfo.ItemSubType.GoldHammer:
                ret = ITEM_ID.goldenpang1.ToString();
                break;
        }

        return ret;
    }

    #endregion

    #region Hint

    private void HideHint()
    {
        // Ends the hint: zeroes the timer and clears the jump and line visuals.
        hintTimer = 0.0f;
        isShowHint = false;
        engine.ResetTouchBlocksAnimation();
        effect.HideDrawLine();
    }

    public void ShowHint()
    {
        // Ignored while paused, with an item armed or during a tutorial.
        if (!isPlay || !GameState.IsEmptyActiveItem() || isPlayingTutoStage || !GameState.IsEmptyActiveItem())
        {
            return;
        }

        // Picks a hint pair the same way as ShowAutoHint; with no pair or no blocks left it only
        // clears isShowHint.
        if (!engine.refreshRun && engine.possibleBlocks.Count > 0 && GameState.remainBlockCount > 0)
        {
            hintTimer = 0.0f;
            isShowHint = true;
            engine.ResetTouchBlocksAnimation();

            effect.HideDrawLine();

            List<string> possibleList = new List<string>();

            if (engine.possibleBlocks.Count > 0)
            {
                if (GameState.mission == MissionType.REMOVE_SHEEP)
                {
                    possibleList = FindMissionBlockCount(MISSION_FLAG_SHEEP);

                    if (possibleList.Count <= 0)
                    {
                        possibleList = FindMissionNeighborCount(MISSION_FLAG_SHEEP);
                    }
                }
                else if (GameState.mission == MissionType.GOAL_REST)
                {
                    possibleList = FindWayBlockCount();

                    if (possibleList.Count <= 0)
                    {
                        possibleList = FindMissionNeighborCount(MISSION_FLAG_CHICK);
                    }
                }
                else if (GameState.mission == MissionType.REMOVE_CATTLE)
                {
                    possibleList = FindMissionBlockCount(MISSION_FLAG_CATTLE);

                    if (possibleList.Count <= 0)
                    {
                        possibleList = FindMissionNeighborCount(MISSION_FLAG_CATTLE);
                    }
                }
                else if (GameState.mission == MissionType.REMOVE_RABBIT)
                {
                    possibleList = FindMissionNeighborCount(MISSION_FLAG_RABBIT);
                }

                string result = possibleList.Count <= 0 ?
                 engine.possibleBlocks[UnityEngine.Random.Range(0, engine.possibleBlocks.Count)] : possibleList[UnityEngine.Random.Range(0, possibleList.Count)];

                string[] blocks = result.Split(',');

                List<int> blockList = new List<int>();
                List<Vector3> posList = new List<Vector3>();

                for (int i = 0; i < 2; i++)
                {
                    int value;
                    value = int.Parse(blocks[i]);

                    blockList.Add(value);
                    posList.Add(engine.GetIndexBlockPosition(blockList[i]));
                }

                if (!GameState.IsEmptyActiveItem())
                {
                    return;
                }
                int dir = engine.findWay(blockList[0], blockList[1], true, MatchType.IDLE);

                Block s = engine.GetBlock(blockList[0]);
                Block e = engine.GetBlock(blockList[1]);

                if (Block.BothCattles(s, e))
                {
                    s.PlaySpine("Block_Select");
                    e.PlaySpine("Block_Select");

                    Position linePos = engine.GetDrawLinePosition(dir);
                    effect.ShowDrawLine(linePos, false, DotType.CATTLE);
                }
                else if (s.IsSheepType() || e.IsSheepType())
                {
                    s.PlaySpine("Block_Select");
                    e.PlaySpine("Block_Select");

                    Position linePos = engine.GetDrawLinePosition(dir);
                    effect.ShowDrawLine(linePos, false, DotType.IDLE);
                }
                else
                {
                    Position linePos = engine.GetDrawLinePosition(dir);
                    effect.ShowDrawLine(linePos, false, DotType.IDLE);

                    // Plain blocks jump twice in place, 20 units high, over 0.3 s, instead of
                    // being tinted.
                    s.transform.DOJump(s.transform.position, 20.0f, 2, 0.3f).SetEase(Ease.Linear);
                    e.transform.DOJump(e.transform.position, 20.0f, 2, 0.3f).SetEase(Ease.Linear);
                }

                // Each hint costs five, capped at fifty: after ten hints the value stays at fifty.
                GameState.minusScore += 5;
                if (GameState.minusScore > 50)
                {
                    GameState.minusScore = 50;
                }
                SoundManager.it.PlaySFX(SoundManager.SFX_HINT);
            }
        }
        else
        {
            isShowHint = false;
        }
    }

    List<string> FindMissionBlockCount(uint type)
    {
        // Looks only at the first index of each pair; the sheep flag accepts sheep and ninja
        // sheep, the cattle flag cattle, and other flags return an empty list.
        List<string> list = new List<string>();

        if (engine.possibleBlocks.Count > 0)
        {
            for (int i = 0; i < engine.possibleBlocks.Count; i++)
            {
                int value;

                string key = engine.possibleBlocks[i];
                string[] blocks = key.Split(',');

                // Pairs whose first block is gone are skipped.
                value = int.Parse(blocks[0]);

                Block block = engine.GetBlock(value);

                if (block == null)
                {
                    continue;
                }

                switch (type)
                {
                    case MISSION_FLAG_SHEEP:
                        if (block.IsSheep())
                        {
                            list.Add(key);
                        }
                        if (block.IsNinjaSheep())
                        {
                            list.Add(key);
                        }
                        break;
                    case MISSION_FLAG_CATTLE:
                        if (block.IsCattle())
                        {
                            list.Add(key);
                        }
                        break;
                }
            }
        }

        return list;
    }

    List<string> FindWayBlockCount()
    {
        // Keeps pairs where either block sits on a board with the chicken way option.
        List<string> list = new List<string>();

        if (engine.possibleBlocks.Count > 0)
        {
            for (int i = 0; i < engine.possibleBlocks.Count; i++)
            {
                int value;

                string key = engine.possibleBlocks[i];
                string[] blocks = key.Split(',');

                bool isAdd = false;

                value = int.Parse(blocks[0]);
                Board srcBoard = engine.GetBoard(value);

                if (srcBoard != null &&
                    srcBoard.IsChickenWayOption())
                {
                    isAdd = true;
                }

                value = int.Parse(blocks[1]);
                Board desBoard = engine.GetBoard(value);

                if (desBoard != null &&
                    desBoard.IsChickenWayOption())
                {
                    isAdd = true;
                }

                if (isAdd)
                {
                    list.Add(key);
                }
            }
        }

        return list;
    }

    List<string> FindMissionNeighborCount(uint type)
    {
        // Stops at the first pair whose either index has the mission type next to it, so the list
        // has at most one pair.
        List<string> list = new List<string>();

        if (engine.possibleBlocks.Count > 0)
        {
            for (int i = 0; i < engine.possibleBlocks.Count; i++)
            {
                int value;

                string key = engine.possibleBlocks[i];
                string[] blocks = key.Split(',');

                bool isAdd = false;

                value = int.Parse(blocks[0]);
                isAdd = engine.FindNeighborMission(type, value);

                if (isAdd)
                {
                    list.Add(key);
                    break;
                }

                value = int.Parse(blocks[1]);
                isAdd = engine.FindNeighborMission(type, value);

                if (isAdd)
                {
                    list.Add(key);
                    break;
                }
            }
        }

        return list;
    }

    #endregion //Hint

    #region InGameItem

    //Change
    public virtual void OnSelectChange()
    {
        // Button entry point; the emoji path enters the same method with EMOJI_CHANGE.
        OnSelectChangeItem(ActiveItemType.CHANGE);
    }

    public void OnEmojiChange()
    {
        OnSelectChangeItem(ActiveItemType.EMOJI_CHANGE);
    }

    public void OnSelectChangeItem(ActiveItemType type)
    {
        // The change button needs its package and lock message; the emoji change only sets a flag,
        // since it has no package or button.
        string errorMsg = string.Empty;
        bool isPackageItem = false;
        ServerStatic.ItemPackage pkg = null;
        GameItemButton btn = null;
        ActiveItemType itemType = ActiveItemType.IDLE;

        switch (type)
        {
            case ActiveItemType.CHANGE:
                btn = btnChange;
                pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.Change);
                itemType = ActiveItemType.CHANGE;
                errorMsg = ELocale.MSG_UNLOCK_CHANGE_ITEM.ToString().Locale();
                break;
            case ActiveItemType.EMOJI_CHANGE:
                isPackageItem = true;
                itemType = ActiveItemType.EMOJI_CHANGE;
                break;
        }

        // Choosing the item that is already armed does nothing.
        if (GameState.IsSelectedActiveItem(itemType))
        {
            return;
        }
        HideAutoHint();

        // The emoji change starts at once, without popup or lock check, and only then records
        // EMOJI_CHANGE as armed.
        if (isPackageItem)
        {
            switch (type)
            {
                case ActiveItemType.EMOJI_CHANGE:
                    {
                        OnUseChangeItem();
                        GameState.SetActiveItem(ActiveItemType.EMOJI_CHANGE);
                    }
                    break;
            }
        }
        else
        {
            // The button path is blocked while another item is armed.
            if (!GameState.IsEmptyActiveItem())
            {
                return;
            }

            // In an item tutorial only the button marked ENABLE_TUTORIAL opens the tutorial popup,
            // whose close arms the change item, resumes play and blinds the board.
            if (isPlayingTutoStage)
            {
                if (tutorial.type == TutorialType.TYPE_USE_ITEM)
                {
                    if (btn == null || btn.state != GameItemButton.InGameItemState.ENABLE_TUTORIAL)
                    {
                        return;
                    }

                    Hashtable data = SYTARACommon.Hash(
                                        "item", pkg
                                        , "controller", this
                                    );

                    PopupManager.it.Show(typeof(PopupTutorialGameSelectItem), delegate (Hashtable hash)
                    {
                        tutorial.ShowNextTutorial();

                        GameState.SetActiveItem(ActiveItemType.CHANGE);
                        ReadyToItem();
                        play = true;
                        effect.ShowBlind("Block");
                    }, data);
                    return;
                }
            }
            else if (btn != null && btn.state == GameItemButton.InGameItemState.LOCK)
            {
                // A locked button pauses play for the alert; OnCompleteAlert resumes it.
                play = false;
                PopupManager.it.Alert(errorMsg, OnCompleteAlert, PopupType.SystemPopup);
                return;
            }

            // Otherwise play pauses and the purchase or select popup opens; ShowItemPopup resumes
            // unless a purchase succeeded.
            play = false;
            engine.TouchCancel();
            engine.ResetTouchBlocksAnimation();
            ShowItemPopup(pkg);
        }
    }

    public void OnUseChangeItem()
    {
        // Resumes play and refreshes the button before the engine sets up the swap.
        play = true;
        btnChange.Refresh();
        ReadyToItem();
        engine.UseChangeItem();
    }

    public void ReadyToItem()
    {
        // Clears hint lines, shows the side effect, cancels touch and reorders components before
        // an item takes over the board.
        effect.HideDrawLine();
        effect.ShowSideEffect();
        engine.TouchCancel();
        engine.ResetTouchBlocksAnimation();
        engine.ReorderAllComponents(true);
    }

    // Wave
    public virtual void OnSelectWave()
    {
        // Button entry point for the wave item.
        OnSelectWaveItem(ActiveItemType.WAVE);
    }

    public void OnEmojiWave()
    {
        OnSelectWaveItem(ActiveItemType.EMOJI_WAVE);
    }

    public void OnSelectWaveItem(ActiveItemType type)
    {
        // Ignored while paused.
        if (!isPlay)
        {
            return;
        }

        string errorMsg = string.Empty;
        GameItemButton btn = null;
        ServerStatic.ItemPackage pkg = null;

        switch (type)
        {
            case ActiveItemType.WAVE:
                btn = btnShuffle;
                pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.Wave);
                errorMsg = ELocale.MSG_UNLOCK_MISSILE_ITEM.ToString().Locale();
                break;
            // The emoji wave arms itself and fires at once, without a popup.
            case ActiveItemType.EMOJI_WAVE:
                {
                    GameState.SetActiveItem(ActiveItemType.EMOJI_WAVE);
                    OnUseWaveItem();
                }
                return;
        }

        // Same guards as the change item: not already chosen and no other item armed.
        if (GameState.IsSelectedActiveItem(type))
        {
            return;
        }

        if (!GameState.IsEmptyActiveItem())
        {
            return;
        }

        HideAutoHint();

        // In an item tutorial the popup's close arms the wave, hides the current step and fires
        // the wave on a blinded board.
        if (isPlayingTutoStage)
        {
            if (tutorial.type == TutorialType.TYPE_USE_ITEM)
            {
                if (btn == null || btn.state != GameItemButton.InGameItemState.ENABLE_TUTORIAL)
                {
                    return;
                }

                Hashtable data = SYTARACommon.Hash(
                                    "item", pkg
                                    , "controller", this
                                );

                PopupManager.it.Show(typeof(PopupTutorialGameSelectItem), delegate (Hashtable hash)
                {
                    GameState.SetActiveItem(ActiveItemType.WAVE);
                    tutorial.HideCurrentTutorial();
                    OnUseWaveItem();
                    effect.ShowBlind("Block");
                }, data);
                return;
            }
        }
        else if (btn != null && btn.state == GameItemButton.InGameItemState.LOCK)
        {
            play = false;
            PopupManager.it.Alert(errorMsg, OnCompleteAlert, PopupType.SystemPopup);
            return;
        }

        // Outside tutorials play pauses and the select popup opens with a cancel callback.
        play = false;
        engine.TouchCancel();
        engine.ResetTouchBlocksAnimation();

        // A cancel with no purchase result or a failed purchase resumes; a successful purchase
        // leaves play off.
        Hashtable popupData = SYTARACommon.Hash(
                                "item", pkg
                                , "controller", this
                                , "cancelCallback", (BasePopup.Callback)(
                                delegate (Hashtable hash)
                                {
                                    if (hash == null || hash.ContainsKey("isPurchaseItem") == false)
                                    {
                                        ResumeGame();
                                    }
                                    else
                                    {
                                        bool isPurchaseSucceed = (bool)hash["isPurchaseItem"];

                                        if (!isPurchaseSucceed)
                                        {
                                            ResumeGame();
                                        }
                                    }
                                })
                            );

        PopupManager.it.Show(typeof(PopupGameSelectItem), null, popupData);
    }

    //Shuffle
    public virtual void OnSelectShuffle()
    {

    }

    public void OnEmojiShuffle()
    {
        // Emoji entry point for the shuffle.
        OnSelectShuffleItem(ActiveItemType.EMOJI_SHUFFLE);
    }

    public void OnSelectShuffleItem(ActiveItemType type)
    {
        // Ignored while paused; only EMOJI_SHUFFLE does anything after the hint is hidden.
        if (!isPlay)
        {
            return;
        }

        HideAutoHint();

        switch (type)
        {
            case ActiveItemType.EMOJI_SHUFFLE:
                {
                    GameState.SetActiveItem(ActiveItemType.EMOJI_SHUFFLE);
                    OnUseShuffleItem();
                }
                return;
        }
    }

    // 해당 아이템을 사용할 수 있는지 체크
    // 셔플 아이템은 게임 진행 여부임으로 사용조건이 없다
    public bool CheckAvailableUseItem(GameItemButton.InGameItemType type)
    {
        // Says whether an item could act on the current board; the wave checks with a value of 4,
        // and other types return false.
        switch (type)
        {
            case GameItemButton.InGameItemType.Change:
                return engine.ExistChangeableBlock();
            case GameItemButton.InGameItemType.Wave:
                return engine.ExistWaveBreakableBlock(4);
            case GameItemButton.InGameItemType.PangHammer:
                return engine.ExistHammerBreakableBlock(GameItemButton.InGameItemType.PangHammer);
            case GameItemButton.InGameItemType.GoldHammer:
                return engine.ExistHammerBreakableBlock(GameItemButton.InGameItemType.GoldHammer);
            default:
                return false;
        }
    }

    public void OnUseShuffleItem()
    {
        // The engine does the shuffle work; no button refresh happens here.
        engine.UseShuffleItem();
    }

    public void OnUseWaveItem()
    {
        // Refreshes the wave button and prepares the board before the engine fires the wave.
        btnShuffle.Refresh();
        ReadyToItem();
        engine.UseWaveItem();
    }

    //PangHammer
    public virtual void OnSelectPangHammer()
    {
        // Button entry point; the gold hammer and both emoji hammers share OnSelectHammerItem.
        OnSelectHammerItem(ActiveItemType.PANGHAMMER);
    }

    public void OnEmojiPangHammer()
    {
        OnSelectHammerItem(ActiveItemType.EMOJI_PANGHAMMER);
    }

    //GoldHammer
    public virtual void OnSelectGoldHammer()
    {
        OnSelectHammerItem(ActiveItemType.GOLDHAMMER);
    }

    public void OnEmojiGoldHammer()
    {
        OnSelectHammerItem(ActiveItemType.EMOJI_GOLDHAMMER);
    }

    // Bonus
    public void OnSelectBonusPangHammer()
    {
        // The bonus hammer skips the popup: the hammer is applied first and BONUSHAMMER is armed
        // after.
        OnUseHammerItem(ActiveItemType.BONUSHAMMER);
        GameState.SetActiveItem(ActiveItemType.BONUSHAMMER);
    }

    public void OnSelectHammerItem(ActiveItemType type)
    {
        // Ignored while paused.
        if (!isPlay)
        {
            return;
        }

        string errorMsg = string.Empty;
        GameItemButton btn = null;
        ServerStatic.ItemPackage pkg = null;
        bool isPackageItem = false;

        // Button hammers need a package and lock message; emoji hammers only set isPackageItem.
        switch (type)
        {
            case ActiveItemType.PANGHAMMER:
                btn = btnPangHammer;
                pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.PangHammer);
                errorMsg = ELocale.MSG_UNLOCK_HAMMER_ITEM.ToString().Locale();
                break;
            case ActiveItemType.GOLDHAMMER:
                btn = btnGoldHammer;
                pkg = GetActiveItemPackage(ShopItemInfo.ItemSubType.GoldHammer);
                errorMsg = ELocale.MSG_UNLOCK_GOLDENHAMMER_ITEM.ToString().Locale();
                break;
            case ActiveItemType.EMOJI_PANGHAMMER:
                isPackageItem = true;
                break;
            case ActiveItemType.EMOJI_GOLDHAMMER:
                isPackageItem = true;
                break;
        }

        // Choosing the hammer that is already armed does nothing.
        if (GameState.IsSelectedActiveItem(type))
        {
            return;
        }

        if (isPackageItem)
        {
            switch (type)
            {
                case ActiveItemType.EMOJI_PANGHAMMER:
                    HideAutoHint();
                    // Emoji hammers drive the engine as the plain hammer but record the emoji
                    // type, which Co_ItemHammer uses to reset the emoji gauge.
                    OnUseHammerItem(ActiveItemType.PANGHAMMER);
                    GameState.SetActiveItem(ActiveItemType.EMOJI_PANGHAMMER);
                    break;
                case ActiveItemType.EMOJI_GOLDHAMMER:
                    HideAutoHint();
                    OnUseHammerItem(ActiveItemType.GOLDHAMMER);
                    GameState.SetActiveItem(ActiveItemType.EMOJI_GOLDHAMMER);
                    break;
            }
        }
        else
        {
            // Button hammers wait until no other item is armed.
            if (!GameState.IsEmptyActiveItem())
            {
                return;
            }

            HideAutoHint();

            // In an item tutorial only the ENABLE_TUTORIAL button works; the popup's close arms
            // the hammer and blinds the board, with no resume here.
            if (isPlayingTutoStage)
            {
                if (tutorial.type == TutorialType.TYPE_USE_ITEM)
                {
                    if (btn == null || btn.state != GameItemButton.InGameItemState.ENABLE_TUTORIAL)
                    {
                        return;
                    }

                    Hashtable data = SYTARACommon.Hash(
                                        "item", pkg
                                        , "controller", this
                                    );

                    PopupManager.it.Show(typeof(PopupTutorialGameSelectItem), delegate (Hashtable hash)
                    {
                        tutorial.ShowNextTutorial();

                        GameState.SetActiveItem(type);
                        ReadyToItem();
                        effect.ShowBlind("Block");
                    }, data);
                    return;
                }
            }
            else if (btn != null && btn.state == GameItemButton.InGameItemState.LOCK)
            {
                play = false;
                PopupManager.it.Alert(errorMsg, OnCompleteAlert, PopupType.SystemPopup);
                return;
            }

            // Outside tutorials play pauses and the select popup opens; its cancel callback
            // resumes unless a purchase succeeded.
            play = false;
            engine.TouchCancel();
            engine.ResetTouchBlocksAnimation();
            Hashtable popupData = SYTARACommon.Hash(
                                "item", pkg
                                , "controller", this
                                , "cancelCallback", (BasePopup.Callback)(
                                delegate (Hashtable hash)
                                {
                                    if (hash == null || hash.ContainsKey("isPurchaseItem") == false)
                                    {
                                        ResumeGame();
                                    }
                                    else
                                    {
                                        bool isPurchaseSucceed = (bool)hash["isPurchaseItem"];

                                        if (!isPurchaseSucceed)
                                        {
                                            ResumeGame();
                                        }
                                    }
                                })
                            );
            PopupManager.it.Show(typeof(PopupGameSelectItem), null, popupData);
        }
    }

    public void OnUseHammerItem(ActiveItemType type)
    {
        // Refreshes both hammer buttons and cancels touch before the hammer takes the board.
        btnPangHammer.Refresh();
        btnGoldHammer.Refresh();
        effect.HideDrawLine();
        engine.TouchCancel();

        UseHammerItem(type);
    }

    public void UseHammerItem(ActiveItemType type)
    {
        // Play resumes so the player can pick targets; the engine gets the hammer type.
        play = true;
        effect.ShowSideEffect();
        engine.ReorderAllComponents(true);
        engine.ResetTouchBlocksAnimation();

        engine.UseHammerItem(type);
    }

    private ActiveItemType GetItemValue(ServerStatic.ItemPackage itemPackage)
    {
        // Maps a package's subtype to the matching button item type; other subtypes give IDLE.
        ActiveItemType itemValue = ActiveItemType.IDLE;

        switch (itemPackage.GetItemSubType())
        {
            case (int)ShopItemInfo.ItemSubType.Change:
                itemValue = ActiveItemType.CHANGE;
                break;
            case (int)ShopItemInfo.ItemSubType.Wave:
                itemValue = ActiveItemType.WAVE;
                break;
            case (int)ShopItemInfo.ItemSubType.PangHammer:
                itemValue = ActiveItemType.PANGHAMMER;
                break;
            case (int)ShopItemInfo.ItemSubType.GoldHammer:
                itemValue = ActiveItemType.GOLDHAMMER;
                break;
        }

        return itemValue;
    }
    #endregion

    #region Emoji Active / Passive Item

    private void CheckUserItem()
    {
        // Tutorial stages start at once; otherwise the passive items decide which animation runs
        // before StartGame.
        if (isPlayingTutoStage)
        {
            StartGame();
        }
        else
        {
            // No passive items: start now. An emoji passive gets the skill cast, an upgrade the
            // upgraded cast, anything else the plain passive animation.
            if (GameState.IsEmptyPassiveItem())
            {
                StartGame();
            }
            else if (GameState.IsSelectEmojiPassive())
            {
                ShowSkillAni();
            }
            else if (GameState.isScoreHunterUpgrade ||
                GameState.isGoldRushUpgrade ||
                GameState.isPlusTurn3Upgrade ||
                GameState.isEasyModeUpgrade)
            {
                ShowSkillAni(true);
            }
            else
            {
                ShowPassiveItemAni();
            }
        }
    }

    private void ShowSkillAni(bool upgrade = false)
    {
        // Stays None when no emoji or passive flag matches; the cast still runs.
        EmojiManager.SkillIndex skillIdx = EmojiManager.SkillIndex.None;

        // The first emoji passive found, in the order score hunter, gold rush, add turn, easy
        // mode, is turned into its matching passive item flag.
        if (!upgrade)
        {
            if (GameState.HasPassiveItem(GameState.EMOJI_SCOREHUNTER))
            {
                skillIdx = EmojiManager.SkillIndex.ScoreHunter;

                GameState.AddPassiveItem(GameState.PASSIVE_SCOREHUNTER);
            }
            else if (GameState.HasPassiveItem(GameState.EMOJI_GOLDRUSH))
            {
                skillIdx = EmojiManager.SkillIndex.GoldRush;

                GameState.AddPassiveItem(GameState.PASSIVE_GOLDRUSH);
            }
            else if (GameState.HasPassiveItem(GameState.EMOJI_ADDTURN))
            {
                skillIdx = EmojiManager.SkillIndex.PlusTurn3;

                GameState.AddPassiveItem(GameState.PASSIVE_ADDTURN);
            }
            else if (GameState.HasPassiveItem(GameState.EMOJI_EASYMODE))
            {
                skillIdx = EmojiManager.SkillIndex.EasyMode;

                GameState.AddPassiveItem(GameState.PASSIVE_EASYMODE);
            }
        }
        else
        {
            // Upgrade path: the first passive flag held picks the upgraded skill.
            if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER))
            {
                skillIdx = EmojiManager.SkillIndex.ScoreHunterUpgrade;
            }
            else if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH))
            {
                skillIdx = EmojiManager.SkillIndex.GoldRushUpgrade;
            }
            else if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN))
            {
                skillIdx = EmojiManager.SkillIndex.PlusTurn3Upgrade;
            }
            else if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE))
            {
                skillIdx = EmojiManager.SkillIndex.EasyModeUpgrade;
            }
        }

        // Blinds the effect layer and casts with the skill stored under "type".
        effect.ShowBlind("GameEffect");
        Hashtable data = SYTARACommon.Hash("type", skillIdx);
        ShowEmojiCastAni("Unit_Skill_Cast_1", data);
    }

    public void ShowEmojiCastAni(string name, Hashtable data)
    {
        // Stops play and disables the four item buttons during the cast.
        play = false;
        effect.ShowBlind("GameEffect");
        btnChange.SetEnabled(false);
        btnShuffle.SetEnabled(false);
        btnPangHammer.SetEnabled(false);
        btnGoldHammer.SetEnabled(false);

        // With a character the cast plays and its end calls the private overload with the data
        // table.
        if (character != null)
        {
            SoundManager.it.PlaySFX("sfx_character_skill_use");
            character.SetCastAnimation(name, ShowEmojiCastAni, data);
        }
    }

    private void ShowEmojiCastAni(AnimationController controller, Hashtable data)
    {
        // Reads the skill and its optional arguments; a missing key keeps None, false or -1.
        if (character != null)
        {
            character.SetCastComplete();
        }

        int src = -1;
        int des = -1;
        bool includeFixedType = false;

        EmojiManager.SkillIndex type = EmojiManager.SkillIndex.None;

        if (data != null)
        {
            if (data.ContainsKey("type"))
            {
                type = (EmojiManager.SkillIndex)data["type"];
            }

            if (data.ContainsKey("includeFixedType"))
            {
                includeFixedType = (bool)data["includeFixedType"];
            }

            if (data.ContainsKey("src"))
            {
                src = (int)data["src"];
            }
            if (data.ContainsKey("des"))
            {
                des = (int)data["des"];
            }

            // Passive skills go on to the passive item animation; change and hammer need both
            // indices.
            switch (type)
            {
                case EmojiManager.SkillIndex.ScoreHunter:
                case EmojiManager.SkillIndex.GoldRush:
                case EmojiManager.SkillIndex.PlusTurn3:
                case EmojiManager.SkillIndex.EasyMode:
                case EmojiManager.SkillIndex.ScoreHunterUpgrade:
                case EmojiManager.SkillIndex.GoldRushUpgrade:
                case EmojiManager.SkillIndex.PlusTurn3Upgrade:
                case EmojiManager.SkillIndex.EasyModeUpgrade:
                    ShowPassiveItemAni();
                    break;
                case EmojiManager.SkillIndex.Shuffle:
                    ItemShuffle(includeFixedType);
                    break;
                case EmojiManager.SkillIndex.Change:
                    if (src != -1 && des != -1)
                    {
                        ItemChange(src, des);
                    }
                    break;
                case EmojiManager.SkillIndex.Hammer:
                    if (src != -1 && des != -1)
                    {
                        ItemHammer(src, des);
                    }
                    break;
                case EmojiManager.SkillIndex.Wave:
                    ItemWave();
                    break;
            }
        }
    }

    private void ShowPassiveItemAni()
    {
        // The first passive held, in the order score hunter, gold rush, add turn, easy mode, picks
        // the effect.
        ShopItemInfo.ItemSubType skillIdx = ShopItemInfo.ItemSubType.None;
        if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER))
        {
            skillIdx = ShopItemInfo.ItemSubType.ScoreHunter;
        }
        else if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH))
        {
            skillIdx = ShopItemInfo.ItemSubType.GoldRush;
        }
        else if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN))
        {
            skillIdx = ShopItemInfo.ItemSubType.AddTurn;
        }
        else if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE))
        {
            skillIdx = ShopItemInfo.ItemSubType.EasyMode;
        }

        // No passive held: the game starts at once; otherwise play stops until the effect calls
        // OnCompletePassiveItemAni.
        if (skillIdx == ShopItemInfo.ItemSubType.None)
        {
            StartGame();
        }
        else
        {
            play = false;

            SoundManager.it.PlaySFX("sfx_use_passive_item");

            effect.ShowPassiveItemEffect(OnCompletePassiveItemAni);
        }
    }

    public void OnCompletePassiveItemAni()
    {
        // Add turn gives three turns, or five when upgraded: twenty remaining become twenty-three
        // or twenty-five.
        if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN))
        {
            GameState.remainTurn += (GameState.isPlusTurn3Upgrade == false) ? 3 : 5;
        }
        StartGame();
    }

    public void ItemChange(int src, int des)
    {
        StartCoroutine(Co_ItemChange(src, des));
    }

    IEnumerator Co_ItemChange(int src, int des)
    {
        // Clears select animations and block positions before the swap.
        engine.HideSelectBlockAni();
        engine.ResetAllBlockPos();

        Block srcBlock = engine.GetBlock(src);
        Block desBlock = engine.GetBlock(des);

        // Stops with no visible change if either block is missing.
        if (srcBlock == null || desBlock == null)
        {
            yield break;
        }

        effect.ShowChange(srcBlock.originPos);
        effect.ShowChange(desBlock.originPos);

        SoundManager.it.PlaySFX(SoundManager.SFX_ITEM_SWITCH);
        // Change effect 1.0 s, lift 0.4 s, swap, 0.2 s, drop 0.7 s, then 0.6 s before play
        // resumes, about 2.9 s in all.
        yield return new WaitForSeconds(1.0f);

        engine.TakeUpBlock(srcBlock);
        engine.TakeUpBlock(desBlock);

        yield return new WaitForSeconds(0.4f);

        engine.SwapBlock(src, des);

        yield return new WaitForSeconds(0.2f);

        engine.TakeDownBlock(srcBlock);
        engine.TakeDownBlock(desBlock);

        yield return new WaitForSeconds(0.7f);

        effect.HideChange();

        // An emoji change that came from the change skill resets the character to idle and empties
        // its gauge.
        if (GameState.activeItemType == ActiveItemType.EMOJI_CHANGE)
        {
            if (EmojiManager.it.selectEmoji.id > 0 &&
                character != null &&
                EmojiManager.it.selectEmoji.activeSkillIdx == EmojiManager.SkillIndex.Change)
            {
                EmojiManager.it.selectEmoji.cur_animation = "Unit_Skill_Idle_1";
                character.SetSelectAnimation("Unit_Skill_Idle_1");
                character.SetGaugeCurrent(0);
                EmojiManager.it.selectEmoji.activeSkillIdx = EmojiManager.SkillIndex.None;
            }
        }

        // In a tutorial both swapped blocks become untouchable and the next step shows; otherwise
        // every block becomes touchable again.
        if (isPlayingTutoStage)
        {
            srcBlock.isTouchable = false;
            desBlock.isTouchable = false;

            tutorial.ShowNextTutorial();
        }
        else
        {
            engine.TouchableResetAllBlocks();
        }

        effect.HideBlind();
        effect.HideSideEffect();
        engine.HideSelectBlockAni();
        engine.ReorderAllComponents(true);
        engine.ResetTouch();

        // The item is cleared only after this wait, so a second item can't be armed while the
        // board settles.
        yield return new WaitForSeconds(0.6f);

        GameState.ResetActiveItem();
        play = true;
        engine.ResetPossibility();
        RefreshItemCount();

        yield return null;
    }

    public void OffEmojiActiveSkill()
    {
        // Cancels an armed emoji skill without using it: clears blind and side effect, restores
        // touch, clears the item and resumes.
        effect.HideBlind();
        effect.HideSideEffect();

        engine.TouchableResetAllBlocks();

        engine.HideSelectBlockAni();
        engine.ReorderAllComponents(true);

        engine.ResetTouch();

        GameState.ResetActiveItem();
        play = true;
        engine.ResetPossibility();
    }

    public void ItemShuffle(bool includeFixedType = false)
    {
        StartCoroutine(Co_ItemShuffle(includeFixedType));
    }

    IEnumerator Co_ItemShuffle(bool includeFixedType = false)
    {
        // Each phase waits on the effect's returned duration or the engine's lift and drop
        // coroutines.
        float duration = 0;

        effect.ShowSideEffect();
        effect.ShowBlind("Block");

        duration = effect.ShowShuffle("shuffle_1");

        SoundManager.it.PlaySFX(SoundManager.SFX_ITEM_SHUFFLE);

        yield return new WaitForSeconds(duration);

        effect.ShowShuffle("shuffle_2", true);

        yield return StartCoroutine(engine.Co_TakeUpAllBlocks());

        effect.ShowShuffle("shuffle_3");

        // Item or emoji tutorials make all blocks touchable before the shuffle and call it with
        // false after the blocks come down.
        if (isPlayingItemTutoStage ||
            emojiTutorialStage && EmojiManager.it.selectEmoji.tutorialCanUse)
            engine.TouchableResetAllBlocks();

        yield return StartCoroutine(engine.Co_ItemShuffle(includeFixedType));

        effect.ShowShuffle("shuffle_4",true);

        if (isPlayingItemTutoStage ||
            emojiTutorialStage && EmojiManager.it.selectEmoji.tutorialCanUse)
            engine.TouchableResetAllBlocks(false);

        yield return StartCoroutine(engine.Co_TakeDownAllBlocks());

        duration = effect.ShowShuffle("shuffle_5");

        yield return new WaitForSeconds(duration);

        // The item is cleared and play resumes before tutorial handling.
        GameState.ResetActiveItem();

        effect.HideShuffle();
        effect.HideSideEffect();
        effect.HideBlind();
        play = true;

        // A tutorial shuffle uses up tutorialCanUse and moves the tutorial on.
        if (isPlayingTutoStage ||
            (emojiTutorialStage && EmojiManager.it.selectEmoji.tutorialCanUse))
        {
            EmojiManager.it.selectEmoji.tutorialCanUse = false;
            tutorial.ShowNextTutorial();
        }

        RefreshItemCount();

        yield return null;
    }

    public void ItemWave()
    {
        // Started by name, so StopCoroutine with the same string could stop it.
        StartCoroutine("Co_ItemWave");
    }

    IEnumerator Co_ItemWave()
    {
        // Effect phases use the durations the effect returns, with one fixed second after the
        // blocks go.
        float duration = 0;

        effect.ShowSideEffect();
        effect.ShowBlind("Block");

        duration = effect.ShowWave("missile1");

        SoundManager.it.PlaySFX(SoundManager.SFX_ITEM_SHUFFLE);

        yield return new WaitForSeconds(duration);

        effect.ShowWave("missile2", true);
        // Blocks the wave can break, found with the value 4, are removed together.
        List<Block> breakableBlockIndex = engine.GetWaveBreakableBlockList(4);
        engine.RemoveBlocks(breakableBlockIndex, true);

        yield return new WaitForSeconds(1.0f);

        duration = effect.ShowWave("missile3");

        yield return new WaitForSeconds(duration);

        // The item is cleared before the break follow-up runs.
        GameState.ResetActiveItem();

        effect.HideMissile();
        effect.HideSideEffect();
        effect.HideBlind();

        // ItemWave는 pang과 timing이 같으므로 delay를 매우 짧게
        engine.AfterBlockBreak(0.5f);

        if (isPlayingTutoStage ||
            emojiTutorialStage && EmojiManager.it.selectEmoji.tutorialCanUse)
        {
            EmojiManager.it.selectEmoji.tutorialCanUse = false;
            tutorial.ShowNextTutorial();
        }

        RefreshItemCount();

        // When the wave cleared the stage, play stays off and OnCompleteAfterBlockBreak sets it.
        if (GameState.result != ResultType.CLEAR)
        {
            play = true;
        }

        yield return null;
    }

    public void ItemHammer(int src, int des)
    {
        StartCoroutine(Co_ItemHammer(src, des));
    }

    IEnumerator Co_ItemHammer(int src, int des)
    {
        // Stops with no effect if either target is missing.
        Block srcBlock = engine.GetBlock(src);
        Block desBlock = engine.GetBlock(des);

        if (srcBlock == null || desBlock == null)
        {
            yield break;
        }

        // Remembers whether this began inside a tutorial, to spot the tutorial ending during the
        // coroutine.
        bool isWaitToPossibleBlock = isPlayingTutoStage;

        engine.HideSelectBlockAni();
        srcBlock.HideBlockSelect();
        desBlock.HideBlockSelect();

        string aniName = string.Empty;
        // Captured before ResetActiveItem, so the gold flag passed to the engine below is still
        // known.
        ActiveItemType itemValue = GameState.activeItemType;
        switch (GameState.activeItemType)
        {
            case ActiveItemType.PANGHAMMER:
            case ActiveItemType.EMOJI_PANGHAMMER:
                aniName = "PangHammer";
                break;
            case ActiveItemType.GOLDHAMMER:
            case ActiveItemType.EMOJI_GOLDHAMMER:
                aniName = "GoldHammer";
                break;
            case ActiveItemType.BONUSHAMMER:
                aniName = "FreeHammer";
                break;
        }

        // An armed type that isn't a hammer stops the coroutine with the item still armed.
        if (aniName == string.Empty)
        {
            yield break;
        }

        effect.HideTouchPoint();
        effect.ShowHammer(aniName, srcBlock.originPos);
        effect.ShowHammer(aniName, desBlock.originPos);

        // Pang waits 0.5 s, gold 0.6 s and bonus 0.3 s for the swing to land.
        switch (GameState.activeItemType)
        {
            case ActiveItemType.PANGHAMMER:
            case ActiveItemType.EMOJI_PANGHAMMER:
                SoundManager.it.PlaySFX(SoundManager.SFX_HAMMER_NORMAL);
                yield return new WaitForSeconds(0.5f);
                break;
            case ActiveItemType.GOLDHAMMER:
            case ActiveItemType.EMOJI_GOLDHAMMER:
                SoundManager.it.PlaySFX(SoundManager.SFX_HAMMER_GOLD);
                yield return new WaitForSeconds(0.6f);
                break;
            case ActiveItemType.BONUSHAMMER:
                SoundManager.it.PlaySFX(SoundManager.SFX_HAMMER_FREE);
                yield return new WaitForSeconds(0.3f);
                break;
        }

        // Tutorials copy item counts again after the hammer use.
        if (isPlayingTutoStage)
        {
            SyncItemCount();
        }

        play = true;

        // An emoji hammer from the hammer or gold hammer skill resets the character and its gauge.
        if (GameState.IsSelectedEmojiHammer())
        {
            if (EmojiManager.it.selectEmoji.id > 0 &&
                character != null)
            {
                if (EmojiManager.it.selectEmoji.activeSkillIdx == EmojiManager.SkillIndex.Hammer ||
                    EmojiManager.it.selectEmoji.activeSkillIdx == EmojiManager.SkillIndex.GoldHammer)
                {
                    EmojiManager.it.selectEmoji.cur_animation = "Unit_Skill_Idle_1";
                    character.SetSelectAnimation("Unit_Skill_Idle_1");
                    character.SetGaugeCurrent(0);
                    EmojiManager.it.selectEmoji.activeSkillIdx = EmojiManager.SkillIndex.None;
                }
            }
        }

        // Clears the item and restores the board before the engine removes the two blocks.
        GameState.ResetActiveItem();
        effect.HideSideEffect();
        effect.HideBlind();
        engine.ResetTouch();
        engine.ReorderAllComponents(true);
        engine.TouchableResetAllBlocks();
        engine.RemoveBlockToPangHammer(src, des, itemValue == ActiveItemType.GOLDHAMMER || itemValue == ActiveItemType.EMOJI_GOLDHAMMER);

        // Tutorials make blocks untouchable and show the next step; normal play re-enables the
        // no-move check.
        if (isPlayingTutoStage)
        {
            engine.TouchableResetAllBlocks(false);
            tutorial.ShowNextTutorial();
        }
        else
        {
            findPossibleBlock = true;
        }

        RefreshItemCount();

        // If isPlayingTutoStage turned false during this coroutine, the engine waits to start
        // normal play.
        if (isWaitToPossibleBlock && !isPlayingTutoStage)
        {
            engine.WaitToGameStart();
        }

        yield return null;
    }

    #endregion

    #region InGameLog
    #region Log
    /// <summary>
    /// One play-end log per stage and a count of item uses by subtype number, both created by
    /// InitLog.
    /// </summary>
    Growthy.PlayendLog _log;
    private Dictionary<int, int> _itemUsed;

    private void InitLog()
    {
        _log = new Growthy.PlayendLog();
        _itemUsed = new Dictionary<int, int>();
    }

    private void SaveUseItemLog(int inId)
    {
        // Two pang hammer uses leave that subtype number with a count of two.
        if (_itemUsed.ContainsKey(inId))
        {
            _itemUsed[inId] = _itemUsed[inId] + 1;
        }
        else
        {
            _itemUsed[inId] = 1;
        }
    }

    public void SendItemLog(ShopItemInfo.ItemSubType itemType)
    {
        // Sent to the item log and counted for the play-end summary.
        ItemLogHelper.UseItemLog((int)itemType, 1);
        SaveUseItemLog((int)itemType);
    }

    private Growthy.PlayendLog.Item[] GetItemUsed()
    {
        // One entry per used subtype with its count as text, plus one entry of count one per
        // passive held.
        List<Growthy.PlayendLog.Item> items = new List<Growthy.PlayendLog.Item>();

        foreach (KeyValuePair<int, int> item in _itemUsed)
        {
            Growthy.PlayendLog.Item logItem = new Growthy.PlayendLog.Item();
            logItem.L_IID = item.Key.ToString();
            logItem.L_CNT = item.Value.ToString();
            items.Add(logItem);
        }

        if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER))
        {
            Growthy.PlayendLog.Item logItem = new Growthy.PlayendLog.Item();
            logItem.L_IID = ((int)ShopItemInfo.ItemSubType.ScoreHunter).ToString();
            logItem.L_CNT = 1.ToString();
            items.Add(logItem);
        }

        if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH))
        {
            Growthy.PlayendLog.Item logItem = new Growthy.PlayendLog.Item();
            logItem.L_IID = ((int)ShopItemInfo.ItemSubType.GoldRush).ToString();
            logItem.L_CNT = 1.ToString();
            items.Add(logItem);
        }

        if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN))
        {
            Growthy.PlayendLog.Item logItem = new Growthy.PlayendLog.Item();
            logItem.L_IID = ((int)ShopItemInfo.ItemSubType.AddTurn).ToString();
            logItem.L_CNT = 1.ToString();
            items.Add(logItem);
        }

        if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE))
        {
            Growthy.PlayendLog.Item logItem = new Growthy.PlayendLog.Item();
            logItem.L_IID = ((int)ShopItemInfo.ItemSubType.EasyMode).ToString();
            logItem.L_CNT = 1.ToString();
            items.Add(logItem);
        }
        return items.ToArray();
    }

    public void SendPlayEndLog(Growthy.PlayendLog.EPWin result, bool emojiLogSend = true)
    {
        // Play-end log: mode, stage, result, items, character, star rank, score, gold and first
        // clear.
        _log.L_TAG = Growthy.PlayendLog.ETag.PLAYEND;

        _log.L_PID = GameUserData.it.userID.ToString();

        // Event stages log as EVENT, tutorials as TUTORIAL; other modes leave L_GMOD as it was.
        if (GameState.mode == GameModeType.SCENARIO)
        {
            _log.L_GMOD = Growthy.PlayendLog.EGmod.SCENARIO;
        }
        else if (GameState.mode == GameModeType.TUTORIAL)
        {
            _log.L_GMOD = Growthy.PlayendLog.EGmod.TUTORIAL;
        }
        else if (GameState.mode == GameModeType.EVENT)
        {
            _log.L_GMOD = Growthy.PlayendLog.EGmod.EVENT;
        }
        _log.L_STG = GameState.selectStage.ToString();
        _log.L_PWIN = result;

        // Items are attached only when something was used or a passive is held.
        if (_itemUsed.Count > 0
            || GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER)
            || GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH)
            || GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN)
            || GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE))
        {
            _log.L_ITEM = GetItemUsed();
        }

        SYTARADebug.Log("[SendPlayEndLog] emojiLogSend = " + emojiLogSend);

        // The character goes in only when an emoji is selected and logging is on; the parameter
        // shadows the field, and both callers pass the field.
        if (EmojiManager.it.selectEmoji.id > 0)
        {
            if (emojiLogSend)
            {
                Growthy.PlayendLog.Char logChar = new Growthy.PlayendLog.Char();

                logChar.L_CID = EmojiManager.it.selectEmoji.id.ToString();
                logChar.L_LEV = EmojiManager.it.selectEmoji.level.ToString();

                Growthy.PlayendLog.Char[] characters = { logChar };
                _log.L_CHAR = characters;
            }
        }

        // Wins give a star rank, 1 to 3, as the detail; other ranks and losses give None.
        if (result == Growthy.PlayendLog.EPWin.WIN)
        {
            int stage = GameState.selectStage <= 0 ? GameState.selectStage = 1 : GameState.selectStage;
            GameStageData _curStageData = DataManager.it.GetCurrentModeStage(stage);
            int myRank = StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData);

            if (myRank == 1)
            {
                _log.L_PWIN_DTL = Growthy.PlayendLog.EPWinDtl.STAR1;
            }
            else if (myRank == 2)
            {
                _log.L_PWIN_DTL = Growthy.PlayendLog.EPWinDtl.STAR2;
            }
            else if (myRank == 3)
            {
                _log.L_PWIN_DTL = Growthy.PlayendLog.EPWinDtl.STAR3;
            }
            else
            {
                _log.L_PWIN_DTL = Growthy.PlayendLog.EPWinDtl.None;
            }
        }
        else
        {
            _log.L_PWIN_DTL = Growthy.PlayendLog.EPWinDtl.None;
        }

        _log.L_SCR = GameState.score.ToString();
		// Gold is left blocks plus coins plus emoji coins: 60 + 30 + 10 logs 100.
		_log.L_GOLD_G = (numLeftBlock + obtainCoin + GameState.getEmojiCoin).ToString();
		SYTARADebug.Log("[GameLogController] Obtain Gold : " + (numLeftBlock + obtainCoin + GameState.getEmojiCoin).ToString());
		
		bool isEvent = GameState.isEventStage;

        // L_REP records whether this counts as the stage's first clear.
        bool isFirst = StageClearDataManager.it.IsFirstClear(GameState.selectStage, isEvent);
        _log.L_REP = isFirst;

        LogManager.SendPlayendLog(_log);
    }
    #endregion
    #endregion

    #region Tutorial

    /// <summary>
    /// True while a tutorial runs; EndTutorial clears it and most item and hint paths check it.
    /// </summary>
    public bool isPlayingTutoStage { get; set; }


    public void CheckTutorialStage()
    {
        // Event mode is kept and no tutorial is looked up.
        if (GameState.mode == GameModeType.EVENT)
        {
            return;
        }

        // Starts as a normal stage and turns into a tutorial only when rows match.
        GameState.mode = GameModeType.SCENARIO;
        isPlayingTutoStage = false;

        int tutoType = -1;
        List<ServerStatic.IngameTutorial> tutoList = new List<ServerStatic.IngameTutorial>();

        // Gathers every tutorial row for the selected stage; tutoType comes from the last match in
        // key order.
        List<int> forEachKeyList = new List<int>(Statics.Instance.ingame_tutorial.Keys);

        for (int i = 0; i < forEachKeyList.Count; i++)
        {
            ServerStatic.IngameTutorial value = Statics.Instance.ingame_tutorial[forEachKeyList[i]];

            if (GameState.selectStage == value.stage_num)
            {
                tutoType = value.type;
                tutoList.Add(value);
            }
        }


        // Event stages never run tutorials, even when rows exist.
        if (tutoList.Count <= 0 || GameState.isEventStage)
        {
            return;
        }

        // Steps run in ascending step order; equal steps keep no set order.
        tutoList.Sort((ServerStatic.IngameTutorial t1, ServerStatic.IngameTutorial t2) =>
        {
            if (t1.step > t2.step)
            {
                return 1;
            }
            else if (t1.step < t2.step)
            {
                return -1;
            }

            return 0;
        });

        GameState.mode = GameModeType.TUTORIAL;
        isPlayingTutoStage = true;

        // An emoji tutorial marks the stage so InitEmoji uses the tutorial emoji.
        if (tutoType == (int)TutorialType.TYPE_EMOJI)
        {
            emojiTutorialStage = true;
        }

        tutorial.Init(this, (TutorialType)tutoType, tutoList);
    }

    public void StartTutorial()
    {
        // The tutorial shows its first step.
        tutorial.ShowNextTutorial();
    }

    public void AddNextBlockIndex()
    {
        // Moves the 1-based step that CheckNextBlockTouchable uses.
        tutorial.currentIndexStep += 1;
    }

    public void CheckNextBlockTouchable()
    {
        Block block;
        List<int> pointList = new List<int>();

        // The step is 1-based: with indexList [12, 18] and step 2 only block 18 is touchable; step
        // 0 makes none touchable.
        for (int i = 1; i <= tutorial.indexList.Count; i++)
        {
            block = engine.GetBlock(tutorial.indexList[i - 1]);

            if (block == null)
            {
                continue;
            }

            block.isTouchable = (i == tutorial.currentIndexStep);

            if (block.isTouchable)
            {
                pointList.Add(block.index);
            }
        }

        // Touch points are redrawn for the touchable block.
        effect.HideTouchPoint();

        effect.ShowTouchPoint(pointList);
    }

    public void ShowTutorial()
    {
        // Runs the current step's options as a coroutine so some can wait.
        StartCoroutine(Co_ShowTutorial());
    }

    IEnumerator Co_ShowTutorial()
    {
        // 블록 터치 가능여부 확인 및 터치포인트 출력
        switch (tutorial.type)
        {
            // Tutorials of every listed type first set block touchability for the current step.
            case TutorialType.TYPE_REMOVE_BLOCK:
            case TutorialType.TYPE_EMOJI:
                CheckNextBlockTouchable();
                break;
            case TutorialType.TYPE_USE_ITEM:
                CheckNextBlockTouchable();
                break;
        }

        // optionList[0] is the option and the rest are its arguments; with no options the step
        // does nothing more.
        if (tutorial.optionList.Count <= 0)
        {
            yield break;
        }

        switch ((TutorialOption)tutorial.optionList[0])
        {
            // Draw line needs [option, line arg, source, destination]; play and block touch stay
            // off until the line finishes.
            case TutorialOption.OPTION_DRAW_LINE:
                if (tutorial.optionList.Count < 4)
                {
                    yield break;
                }

                // The play state is kept and put back by the line callback, with waiting cleared.
                bool prevPlay = this.isPlay;
                this.play = false;
                Block srcBlock = engine.GetBlock(tutorial.optionList[2]);
                if (srcBlock != null)
                {
                    srcBlock.isTouchable = false;
                }

                Block desBlock = engine.GetBlock(tutorial.optionList[3]);
                if (desBlock != null)
                {
                    desBlock.isTouchable = false;
                }

                effect.ShowDrawLine(tutorial.optionList[1], tutorial.optionList[2], tutorial.optionList[3],
                    delegate ()
                    {
                        this.play = prevPlay;
                        tutorial.waiting = false;
                    });
                break;
            // Removes the two listed blocks, costs one turn and resets the step; the extra 0.5 s
            // wait comes only when the first was normal or missing.
            case TutorialOption.OPTION_REMOVE_BLOCK:
                if (tutorial.optionList.Count < 3)
                {
                    yield break;
                }

                SoundManager.it.PlaySFX(SoundManager.SFX_MATCH_NORMAL);
                effect.HideDrawLine();

                effect.HideAllLineNumber();
                effect.HideWrongMatch();
                engine.ResetTouch();

                bool isRemovedMahjongBlock = RemoveTutorialBlock(tutorial.optionList[1]);
                RemoveTutorialBlock(tutorial.optionList[2]);

                // The top UI and GameState lose a turn together, as a real match does.
                topUI.turnLeft -= 1;
                GameState.remainTurn -= 1;

                if (isRemovedMahjongBlock)
                {
                    yield return new WaitForSeconds(0.5f);
                }

                tutorial.waiting = false;
                // currentIndexStep 초기화
                tutorial.currentIndexStep = 0;
                break;
            // Shows the wrong-match mark on the given argument for half a second.
            case TutorialOption.OPTION_DRAW_X:
                if (tutorial.optionList.Count < 2)
                {
                    yield break;
                }

                effect.ShowWrongMatch(tutorial.optionList[1]);

                yield return new WaitForSeconds(0.5f);

                tutorial.waiting = false;
                break;
            // Clears lines, numbers, marks and touch and sets the step back to 0.
            case TutorialOption.OPTION_RESET:
                // currentIndexStep 초기화
                tutorial.currentIndexStep = 0;

                effect.HideDrawLine();
                effect.HideAllLineNumber();
                effect.HideWrongMatch();
                engine.ResetTouch();
                engine.ResetTouchMahjongBlocksAnimation();

                break;
            // The argument is a 1-based index into topTutorialList, filled by InitUI: 1 turns, 2
            // mission count, 3 second star.
            case TutorialOption.OPTION_POINT_TOP_UI:
                if (tutorial.optionList.Count < 1 ||
                    topTutorialList.Count < (tutorial.optionList[1] - 1))
                {
                    yield break;
                }

                GameObject topUIObj = topTutorialList[(tutorial.optionList[1] - 1)];
                Vector3 topUIPos = topUIObj.transform.position;

                effect.ShowTouchPoint(new Vector2(topUIPos.x, topUIPos.y - 100), 180.0f);
                break;
            // Like remove block, but waits for the engine's full break follow-up before moving on.
            case TutorialOption.OPTION_REMOVE_BLOCK_AFTER_BLOCK_BREAK:
                if (tutorial.optionList.Count < 3)
                {
                    yield break;
                }

                SoundManager.it.PlaySFX(SoundManager.SFX_MATCH_NORMAL);
                effect.HideDrawLine();

                effect.HideAllLineNumber();
                effect.HideWrongMatch();
                engine.ResetTouch();

                isRemovedMahjongBlock = RemoveTutorialBlock(tutorial.optionList[1]);
                RemoveTutorialBlock(tutorial.optionList[2]);

                topUI.turnLeft -= 1;
                GameState.remainTurn -= 1;

                yield return StartCoroutine(engine.Co_CheckAfterBlockBreak(0.5f));

                tutorial.waiting = false;
                // currentIndexStep 초기화
                tutorial.currentIndexStep = 0;
                break;
            // Updates the mission display with 2 and moves to the next step.
            case TutorialOption.OPTION_DECREASE_MISSION_COUNT:
                topUI.missionInfo.UpdateMission(2);
                tutorial.ShowNextTutorial();
                break;
            case TutorialOption.OPTION_ACTIVE_EMOJI:
                {
                    if (character != null)
                    {
                        character.TotorialActive();
                    }
                }
                break;
            // Points 150 units below the character; tutorialCanUse lets the shuffle and wave
            // coroutines treat the next use as the tutorial one.
            case TutorialOption.OPTION_POINT_EMOJI:
                {
                    Vector2 pos = emojiCharacterObject.transform.position;
                    pos.y -= 150;
                    effect.ShowTouchPoint(pos, 180f);
                    tutorial.isTouchScreen = false;

                    EmojiManager.it.selectEmoji.tutorialCanUse = true;
                }
                break;
            // Resets the skill, sets the block count to the tutorial rule and checks skills for
            // play.
            case TutorialOption.OPTION_SKILL_ON_EMOJI:
                {
                    EmojiManager.it.selectEmoji.cur_animation = "Unit_Skill_Idle_1";
                    character.SetSelectAnimation("Unit_Skill_Idle_1");
                    character.SetGaugeCurrent(0);
                    EmojiManager.it.selectEmoji.activeSkillIdx = EmojiManager.SkillIndex.None;

                    GameState.getEmojiBlockCount = EmojiManager.TUTORIAL_RULE_VALUE;
                    EmojiManager.it.CheckSkill(this, EmojiManager.Position.All, EmojiManager.State.GamePlay, false);
                }
                break;
            // When the server's current stage is past this one, the replayed stage skips a
            // tutorial step.
            case TutorialOption.OPTION_CHECK_FILEMAP:
                if (ServerModel.Instance.stage_info.current_stage != null
                    && float.Parse(ServerModel.Instance.stage_info.current_stage) > GameState.selectStage)
                {
                    tutorial.currentStep += 1;
                }
                break;
            case TutorialOption.OPTION_POINT_BOTTOM_UI:
                break;
            // Index 1 is the hide-block button and 2 the hint button, in InitUI's order; both are
            // shown and enabled.
            case TutorialOption.OPTION_POINT_ETC_UI:
                if (tutorial.optionList.Count < 1 ||
                    etcTutorialList.Count < (tutorial.optionList[1] - 1))
                {
                    yield break;
                }

                GameObject topetcUIObj = etcTutorialList[(tutorial.optionList[1] - 1)];
                Vector3 etcUIPos = topetcUIObj.transform.position;

                effect.ShowTouchPoint(new Vector2(etcUIPos.x, etcUIPos.y - 70), 180.0f);

                btnHint.Show();
                btnHideBlock.Show();
                GameState.enabledEaseButton = true;
                break;
            // Waits for the break follow-up, refreshes touch and pairs, then moves on.
            case TutorialOption.OPTION_AFTER_BLOCK_BREAK:
                yield return StartCoroutine(engine.Co_CheckAfterBlockBreak(0f));

                engine.TouchableResetAllBlocks();
                engine.ResetPossibility();
                engine.RefreshPossibility();
                engine.TouchableResetAllBlocks(false);

                tutorial.ShowNextTutorial();

                break;
        }
    }

    private bool RemoveTutorialBlock(int index)
    {
        // Returns true for a normal block or a missing one, false for others.
        bool isMahjong = true;
        Block block = engine.GetBlock(index);
        if (block != null)
        {
            // Normal blocks go through mahjong removal, then the remove-all check with 1.
            if (block.IsNormal())
            {
                engine.RemoveMahjongBlock(block);

                engine.CheckRemoveAllBlock(1);
                isMahjong = true;
            }
            else
            {
                // A sheep shows its effect and lowers the sheep count and mission display; other
                // kinds are removed without effect.
                switch (block.type)
                {
                    case (int)TileType.SHEEP:
                        effect.ShowExplodeEffect(ExplodeType.SHEEP, block.transform.localPosition, block.typeValue);
                        GameState.remainSheepCount -= 1;
                        topUI.missionInfo.UpdateMission(1);
                        break;
                }
                engine.RemoveBlock(index, true);
                isMahjong = false;
            }
        }

        return isMahjong;
    }

    public void EndTutorial(bool isCheckItem = true)
    {
        // Stops the no-move check until play restarts, and re-enables pause and item buttons.
        findPossibleBlock = false;
        isPlayingTutoStage = false;
        btnPause.interactable = true;
        btnChange.Refresh();
        btnShuffle.Refresh();
        btnPangHammer.Refresh();
        btnGoldHammer.Refresh();

        // Hint and hide buttons unlock once the server stage is 16 or higher.
        if (ServerModel.Instance.stage_info.current_stage != null
            && float.Parse(ServerModel.Instance.stage_info.current_stage) >= MAX_AUTO_HINT_STAGE)
        {
            btnHint.button.interactable = true;
            btnHideBlock.button.interactable = true;
        }

        // Clears tutorial state, touch points, line numbers 1 to 3 and the wrong-match mark.
        tutorial.Reset();

        effect.HideTouchPoint();

        effect.HideLineNumber(1);
        effect.HideLineNumber(2);
        effect.HideLineNumber(3);
        effect.HideWrongMatch();

        RefreshItemCount();

        // With isCheckItem the mission popup reopens, leading through CheckUserItem to StartGame.
        if (isCheckItem)
        {
            ShowMission();
        }
    }
    #endregion

    #region UI
    /// <summary>
    /// Scene references; topUI and tutorial expose them read-only.
    /// </summary>
    [SerializeField] private GameTopUI gameTopUI;
    public GameTopUI topUI { get { return gameTopUI; } }

    [SerializeField]
    private GameTutorial gameTutorial;
    public GameTutorial tutorial { get { return gameTutorial; } }

    [SerializeField] private Button btnPause;
    [SerializeField] private GameHintButton btnHint;
    [SerializeField] private GameVisibleButton btnHideBlock;

    [SerializeField] private GameItemButton btnChange;
    [SerializeField] private GameItemButton btnShuffle;
    [SerializeField] private GameItemButton btnPangHammer;
    [SerializeField] private GameItemButton btnGoldHammer;

    /// <summary>
    /// InitUI fills these lists, and tutorial options index them from 1.
    /// </summary>
    public List<GameObject> topTutorialList = new List<GameObject>();
    public List<GameObject> bottomTutorialList = new List<GameObject>();
    public List<GameObject> etcTutorialList = new List<GameObject>();

    /// <summary>
    /// Item IDs and their packages for the four in-game items, rebuilt by GetAllItemPackage.
    /// </summary>
    private List<ServerStatic.ItemPackage> activeItemList = new List<ServerStatic.ItemPackage>();

    private List<string> itemIds = new List<string>();
    /// <summary>
    /// The four purchasable subtypes; their count is the fewest IDs kept before defaults replace
    /// them.
    /// </summary>
    private ShopItemInfo.ItemSubType[] itemSubTypes = new ShopItemInfo.ItemSubType[] { ShopItemInfo.ItemSubType.Change, ShopItemInfo.ItemSubType.Wave, ShopItemInfo.ItemSubType.PangHammer, ShopItemInfo.ItemSubType.GoldHammer };

    /// <summary>
    /// Whether blocks are drawn; OnSelectHideBlock flips it.
    /// </summary>
    public bool isVisibleBlock { get; set; }

    /// <summary>
    /// When found, the resource bar becomes the shared instance and starts hidden.
    /// </summary>
    private void InitResourceUI()
    {
        GameObject obj = AssetManager.it.GetGameObject("Common_Asset/Prefab/World/ResourceTopUI");

        if (obj != null)
        {
            ResourceTopUI um = obj.GetComponentInChildren<ResourceTopUI>();

            if (um != null)
            {
                ResourceTopUI.Instance = um;
                ResourceTopUI.Instance.Hide();
            }
        }
    }

    /// <summary>
    /// Blocks start visible; the buttons get this controller and the tutorial lists are filled in
    /// fixed order.
    /// </summary>
    void InitUI()
    {
        isVisibleBlock = true;
        topUI.Init(this);
        btnPause.onClick.AddListener(OnSelectPause);

        btnHint.Init(this);
        btnHideBlock.Init(this);

        btnChange.Init(this);
        btnShuffle.Init(this);
        btnPangHammer.Init(this);
        btnGoldHammer.Init(this);
        ShowEaseButton();

        topTutorialList.Add(topUI.txtTurnLeft.gameObject);
        topTutorialList.Add(topUI.missionInfo.txtCount.gameObject);
        topTutorialList.Add(topUI.stageStar2.gameObject);
        bottomTutorialList.Add(btnChange.gameObject);
        bottomTutorialList.Add(btnShuffle.gameObject);
        bottomTutorialList.Add(btnPangHammer.gameObject);
        bottomTutorialList.Add(btnGoldHammer.gameObject);
        etcTutorialList.Add(btnHideBlock.gameObject);
        etcTutorialList.Add(btnHint.gameObject);
    }

    /// <summary>
    /// With unlock value 10, stage 10 hides the buttons and stage 11 shows them; event stages show
    /// them, and a missing setting hides them.
    /// </summary>
    public void ShowEaseButton(bool ignoreSystem = false)
    {
        bool show = false;

        if (ignoreSystem)
        {
            show = true;
        }
        else if (Statics.Instance.systems.ContainsKey("unlock_easebutton"))
        {
            ServerStatic.Systems unlockStage = Statics.Instance.systems["unlock_easebutton"];
            int value = int.Parse(unlockStage.value);
            if (!GameState.isEventStage)
            {
                show = GameState.selectStage > value;
            }
            else
            {
                show = true;
            }
        }
        else
        {
            show = false;
        }

        btnHint.gameObject.SetActive(show);
        btnHideBlock.gameObject.SetActive(show);
    }

    /// <summary>
    /// Sets the state of an item's button.
    /// </summary>
    public void ChangeStateButton(GameItemButton.InGameItemType type, GameItemButton.InGameItemState state)
    {
        GameItemButton button = GetItemButton(type);
        button.SetState(state);
    }

    /// <summary>
    /// The target button gets the value and every other etc-list button the opposite: HINT with
    /// true enables hint and disables hide-block.
    /// </summary>
    public void ChangeEnableEtcButton(InGameEtcButtonType type, bool value)
    {
        UnityEngine.UI.Button targetButton = null;

        switch (type)
        {
            case InGameEtcButtonType.VISIBLE:
                targetButton = btnHideBlock.button;
                break;
            case InGameEtcButtonType.HINT:
                targetButton = btnHint.button;
                break;
        }

        if (targetButton == null)
        {
            return;
        }

        for (int i = 1; i <= etcTutorialList.Count; i++)
        {
            Button btn;
            btn = etcTutorialList[i - 1].GetComponent<UnityEngine.UI.Button>();

            if (btn == null)
            {
                continue;
            }

            if (btn == targetButton)
            {
                btn.interactable = value;
            }
            else
            {
                btn.interactable = !value;
            }
        }
    }

    /// <summary>
    /// Slides only the bottom buttons in; returns the duration so callers can wait.
    /// </summary>
    public float ShowUI()
    {
        Move(TWEEN_DURATION, SHOW_BOTTOM_POS_Y, Ease.OutBack);

        return TWEEN_DURATION;
    }

    /// <summary>
    /// Slides the bottom buttons and top UI out; returns the duration.
    /// </summary>
    public float HideUI()
    {
        Move(TWEEN_DURATION, HIDE_BOTTOM_POS_Y, Ease.InBack);
        topUI.transform.DOMoveY(HIDE_TOP_POS_Y, TWEEN_DURATION).SetEase(Ease.InBack);

        return TWEEN_DURATION;
    }

    /// <summary>
    /// Moves the pause button and the four item buttons to the same Y with one duration and ease.
    /// </summary>
    void Move(float duration, float posY, Ease ease)
    {
        btnPause.transform.DOMoveY(posY, duration).SetEase(ease);
        btnPangHammer.transform.DOMoveY(posY, duration).SetEase(ease);
        btnGoldHammer.transform.DOMoveY(posY, duration).SetEase(ease);
        btnShuffle.transform.DOMoveY(posY, duration).SetEase(ease);
        btnChange.transform.DOMoveY(posY, duration).SetEase(ease);
    }

    /// <summary>
    /// Toggles block visibility and clears lines; showing blocks resumes play, hiding leaves play
    /// as it was.
    /// </summary>
    public void OnSelectHideBlock()
    {
        isVisibleBlock = !isVisibleBlock;

        effect.HideDrawLine();
        engine.SetVisibleAllBlocks(isVisibleBlock);

        if (isVisibleBlock)
        {
            play = isVisibleBlock;
        }
    }

    /// <summary>
    /// The Wave type maps to btnShuffle; other types return null.
    /// </summary>
    public GameItemButton GetItemButton(GameItemButton.InGameItemType type)
    {
        GameItemButton button = null;

        switch (type)
        {
            case GameItemButton.InGameItemType.Change:
                button = btnChange;
                break;
            case GameItemButton.InGameItemType.Wave:
                button = btnShuffle;
                break;
            case GameItemButton.InGameItemType.PangHammer:
                button = btnPangHammer;
                break;
            case GameItemButton.InGameItemType.GoldHammer:
                button = btnGoldHammer;
                break;
        }

        return button;
    }

    /// <summary>
    /// Ignored while paused or in a tutorial.
    /// </summary>
    private void OnSelectPause()
    {
        if (!isPlay || isPlayingTutoStage)
        {
            return;
        }

        PopupManager.it.Show(typeof(PopupPause), null, SYTARACommon.Hash("controller", this));
    }
    #endregion

    /// <summary>
    /// Hides the tutorial touch point.
    /// </summary>
    public void HideTouch()
    {
        effect.HideTouchPoint();
    }
}
