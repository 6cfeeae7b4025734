/*
 * Holds the game's shared state as statics that the in-game UI and controller read and write:
 * stage selection and mode, score and remaining turns kept in a storage object, block counters,
 * item counts, reward tallies and flags. The chosen active item is a single enum value. Passive
 * effects are bits in one Flags value, and each effect has an item bit and an emoji bit that the
 * IsSelected queries treat alike. Reset clears per-stage values and, when asked, run-wide ones
 * too. BlockInfo is a plain value type describing one block.
 */
using UnityEngine;
using AldeLia;

public struct BlockInfo
{
    public int type;       // 블록의 타입(스킨 형태의 인덱스)
    public int typeValue;  // 블록의 가치 타입 : 숫자(0-100), 별(102), 애벌레(103), x2스킨(104), 
    public int option;     // 블록의 옵션 : 돌(70~99),
    public Vector2 pos;    // 블록의 위치
    public int breakCount; // 블록 깨지는 횟수
    public bool goldHammer; // 황금망치에 의해 없어지는지 유무

    /// <summary>
    /// breakCount and goldHammer default to 0 and false when omitted.
    /// </summary>
    public BlockInfo( int type, int typeValue, int option, Vector2 pos, int breakCount = 0, bool goldHammer = false )
    {
        this.type      = type;
        this.typeValue = typeValue;
        this.option    = option;
        this.pos       = pos;

        this.breakCount = breakCount;
        this.goldHammer = goldHammer;
    }
}

public class GameState
{
    /// <summary>
    /// Storage keys for the score and the remaining turns.
    /// </summary>
    private const string L_SCORE = "_score_";
    private const string L_TURN  = "_remain_turn_";

    public static ResultType   result;
    public static MissionType  mission;

    public static ActiveItemType  activeItemType;    // 게임 화면 상단에 선택된활성화된 아이템 영역에서 설정

    //-------------------------------------------
    public static bool        loadComplete  = false; // 게임 데이터 모두 로딩된 상태 유무
    public static int         currentEpisode  = -1;
    public static bool        currentEpisodeUnLock   = false;
    public static int         beforeStage = -1;         // 이전 스테이지
    public static int         selectStage = -1;         // 현재 진행하는 게임 스테이지
    public static int         nextStage   = 0;          // 다음 스테이지
    public static bool        stageGiveUp = false;      // 현재 스테이지 포기

    public static GameModeType mode = GameModeType.SCENARIO; // 게임플레이 모드 타입
    /// <summary>
    /// Derived from mode rather than stored, so changing mode changes it at once.
    /// </summary>
    public static bool         isEventStage
    {
        get
        {
            return (mode == GameModeType.EVENT);
        }
    }
    

    /// <summary>
    /// Score and remainTurn are the only values kept here; every other field is a plain static.
    /// </summary>
    private static SecurityContext _safeStorage = new SecurityContext(); // 암호화된 저장 공간 Dictionary

    /// <summary>
    /// Reads fall back to 0 when the key has never been set, as before the first write.
    /// </summary>
    public static int score
    {
        get
        {
            if ( _safeStorage.ContainsIntKey( L_SCORE ) == false )
                return 0;

            return _safeStorage.GetInt( L_SCORE );
        }
        set
        {
            _safeStorage.SetInt( L_SCORE, value );
        }
    }

    public static int minusScore      = 0;  // 색변화에 의해 없어진 블록 점수

    /// <summary>
    /// Uses the same fallback as score: 0 until first set.
    /// </summary>
    public static int remainTurn
    {
        get
        {
            if ( _safeStorage.ContainsIntKey( L_TURN ) == false )
                return 0;

            return _safeStorage.GetInt( L_TURN );
        }
        set
        {
            _safeStorage.SetInt( L_TURN, value );
        }
    }

    // 블록갯수 옵션
	public static int totalBlockCount      = 0;
    public static int remainBlockCount     = 0;
    public static int remainSheepCount     = 0;
    public static int remainCattleCount    = 0;
    public static int remainRabbitCount    = 0;
    public static int retryCountToSameStage = 0; // 동일 스테이지 반복한 횟수
    public static int failedCount           = 0; // 스테이지 실패횟수

    public static int tutorialKind    = 0;  
    public static int tutorialStep    = 0;  // 0 : 기본, 1: 글로벌UI하이드 노출, 튜토리얼 상태

    // 획득한 보상 정보
    public static int getEmojiCoin     = 0;
    public static int getEmojiTurn     = 0;
    public static int getEmojiBlockCount   = 0;
    public static int getEmojiTargetBlock  = 0;
    public static int getEmojiStaticCount  = 0;
    public static int currentBlockIndex    = -1;
    public static int previousBlockIndex   = -1;
    public static int possibleBlockCount   = -1;
    public static string  nextSceneName     = string.Empty;
    /// <summary>
    /// This flag is shared: GameVisibleButton clears it in tutorial stages, which also blocks the
    /// hint button.
    /// </summary>
    public static bool    enabledEaseButton = true;
    public static bool    syncItemCount     = false;      // 게임에서 사용한 아이템 갯수 스냅샷
    public static bool  toggleAutoHint    = false;      // AutoHint 버튼 토글 상태
    public static bool  showPlusTurnEffect = false;

    public static bool  firstOpenHurdle    = false;    // 스테이지 1을 처음 엘수 있을 때, 훌튜토리얼 노출 여부
    public static bool  retryPlayGame      = false;    // 실패로 인해 재시작상태인지 체크 
    public static bool  clearGame          = false;    // 게임을 모두 클리어해서 이벤트가 진행중인 상태인지 체크 
    public static bool  firstClear         = false;    // 처음 사용해서 선물을 해야되는 상태인지 체크 
    public static bool  onMixUpGrade       = false;    // 능력 업그레이드 가능한 상태인지 체크

    public static long  pangHammerItemCount    = 0;
    public static long  goldPangHammerItemCount = 0;
    public static long  waveItemCount           = 0;
    public static long  changeItemCount         = 0;
    public static Vector3 HIDE_POS = new Vector3(10000,0,0);

    //-------------------------------------------
    public static Flags passiveItemType  = new Flags(0); // 게임 화면 상단에 선택된 액티브 아이템 영역에서 설정
    /// <summary>
    /// Bits 0 to 3 are the item passives and bits 4 to 7 their emoji counterparts. Each is a
    /// distinct power of two, so they combine in one mask; for example, GOLDRUSH plus EMOJI_ADDTURN
    /// gives 1 + 128 = 129.
    /// </summary>
    public static uint PASSIVE_GOLDRUSH     = 1 << 0;
    public static uint PASSIVE_SCOREHUNTER  = 1 << 1;
    public static uint PASSIVE_EASYMODE     = 1 << 2;
    public static uint PASSIVE_ADDTURN      = 1 << 3;
    public static uint EMOJI_GOLDRUSH       = 1 << 4;
    public static uint EMOJI_SCOREHUNTER    = 1 << 5;
    public static uint EMOJI_EASYMODE       = 1 << 6;
    public static uint EMOJI_ADDTURN        = 1 << 7;
    public static bool isScoreHunterUpgrade = false;
    public static bool isGoldRushUpgrade    = false;
    public static bool isPlusTurn3Upgrade   = false;
    public static bool isEasyModeUpgrade    = false;

    public static void SetActiveItem( ActiveItemType type )
    {
        activeItemType = type;
    }

    /// <summary>
    /// IDLE marks that no active item is chosen; IsEmptyActiveItem tests for it.
    /// </summary>
    public static void ResetActiveItem()
    {
        activeItemType = ActiveItemType.IDLE;
    }

    public static bool IsEmptyActiveItem()
    {
        return (activeItemType == ActiveItemType.IDLE);
    }

    /// <summary>
    /// An exact match, so a plain item does not match its emoji type.
    /// </summary>
    public static bool IsSelectedActiveItem(ActiveItemType type )
    {
        return (activeItemType == type);
    }

    /// <summary>
    /// Unlike the other queries, only the emoji shuffle counts here.
    /// </summary>
    public static bool IsSelectedShuffle()
    {
        return (activeItemType == ActiveItemType.EMOJI_SHUFFLE);
    }

    public static bool IsSelectedWave()
    {
        // The wave, change and hammer queries accept either the item or the emoji variant.
        return (activeItemType == ActiveItemType.WAVE || activeItemType == ActiveItemType.EMOJI_WAVE);
    }

    public static bool IsSelectedChange()
    {
        return (activeItemType == ActiveItemType.CHANGE || activeItemType == ActiveItemType.EMOJI_CHANGE);
    }
    public static bool IsSelectedBonusHammer()
    {
        return (activeItemType == ActiveItemType.BONUSHAMMER);
    }

    /// <summary>
    /// 망치블록 구별
    /// </summary>
    public static bool IsSelectedPangHammer()
    {
        return (activeItemType == ActiveItemType.PANGHAMMER || activeItemType == ActiveItemType.EMOJI_PANGHAMMER);
    }

    public static bool IsSelectedGoldHammer()
    {
        return (activeItemType == ActiveItemType.GOLDHAMMER || activeItemType == ActiveItemType.EMOJI_GOLDHAMMER);
    }

    /// <summary>
    /// True only for the emoji hammer variants, not the plain ones.
    /// </summary>
    public static bool IsSelectedEmojiHammer()
    {
        return (activeItemType == ActiveItemType.EMOJI_PANGHAMMER || activeItemType == ActiveItemType.EMOJI_GOLDHAMMER);
    }

    public static bool HasPassiveItem(uint type)
    {
        return passiveItemType.Has(type);
    }

    public static void AddPassiveItem(uint type)
    {
        // Checks first, so adding an effect already present leaves the mask unchanged.
        if (passiveItemType.Has(type) == false)
        {
            passiveItemType.Add(type);
        }
    }

    public static void RemovePassiveItem(uint type)
    {
        // Removing an absent effect does nothing.
        if ( passiveItemType.Has( type ) )
        {
            passiveItemType.Remove( type );
        }
    }

    public static void ResetPassiveItem()
    {
        passiveItemType.Reset();
    }

    public static bool IsEmptyPassiveItem()
    {
        // Empty means no bit is set at all, item or emoji.
        return (passiveItemType.data == 0);
    }
    public static bool IsSelectedGoldRush()
    {
        // Either the item bit or the emoji bit enables the effect; the next three queries follow
        // the same rule.
        return passiveItemType.Has(PASSIVE_GOLDRUSH) || passiveItemType.Has(EMOJI_GOLDRUSH); // 황금몸값
    }
    public static bool IsSelectedScoreHunter()
    {
        return passiveItemType.Has(PASSIVE_SCOREHUNTER) || passiveItemType.Has(EMOJI_SCOREHUNTER); // 점수사냥꾼
    }
    public static bool IsSelectedEasyMode()
    {
        return passiveItemType.Has(PASSIVE_EASYMODE) || passiveItemType.Has(EMOJI_EASYMODE); // 이지모드
    }
    public static bool IsSelectedAddTurn()
    {
        return passiveItemType.Has(PASSIVE_ADDTURN) || passiveItemType.Has(EMOJI_ADDTURN); // 턴횟수+3
    }

    /// <summary>
    /// Only the item bits count; emoji bits alone return false here, and IsSelectEmojiPassive is
    /// the mirror test.
    /// </summary>
    public static bool IsSelectItemPassive()
    {
        return ( passiveItemType.Has(PASSIVE_GOLDRUSH)    == true ||  // 황금몸값
                 passiveItemType.Has(PASSIVE_SCOREHUNTER) == true ||  // 점수사냥꾼
                 passiveItemType.Has(PASSIVE_EASYMODE)    == true ||  // 이지모드
                 passiveItemType.Has(PASSIVE_ADDTURN)     == true );  // 턴횟수+3
    }

    public static bool IsSelectEmojiPassive()
    {
        return ( passiveItemType.Has(EMOJI_GOLDRUSH)    == true ||  // 황금몸값
                 passiveItemType.Has(EMOJI_SCOREHUNTER) == true ||  // 점수사냥꾼
                 passiveItemType.Has(EMOJI_EASYMODE)    == true ||  // 이지모드
                 passiveItemType.Has(EMOJI_ADDTURN)     == true );  // 턴횟수+3
    }

    //-------------------------------------------

    public static void Reset( bool isResetAll )
    {
        // Cleared on every call: block counters, the auto hint toggle, result, mission and the
        // active item.
        totalBlockCount      = 0;
        remainBlockCount     = 0;
        remainSheepCount     = 0;
        remainCattleCount    = 0;
        remainRabbitCount    = 0;
        toggleAutoHint       = false;

        result         = ResultType.IDLE;      
        mission         = MissionType.IDLE;

        ResetActiveItem();

        // A full reset also clears score, turns and run flags, and sets syncItemCount to true.
        // Neither path touches passive items, item counts or stage selection.
        if( isResetAll == true )
        {
	        score          = 0;
            minusScore     = 0;
            remainTurn     = 0;
            clearGame      = false;
            retryCountToSameStage = 0;
            enabledEaseButton = true;
            firstClear    = false;
            syncItemCount = true;
            stageGiveUp   = false;

            SYTARADebug.Log ("GameState Reset");
        }
    }
}
