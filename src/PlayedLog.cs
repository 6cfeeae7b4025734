using UnityEngine;

/// <summary>
/// A stage result kept as a log entry; every field is stored as a string so the entry serializes as
/// plain text values.
/// </summary>
public class PlayedLog : ILogData
{
    public enum ResultType
    {
        IDLE = 0,
        CLEAR = 1,
        FAIL = 2,
        QUIT = 3
    }
    public enum FailType
    {
        IDLE = 0,
        NOT_ENOUGH_TURN = 1,
        DO_NOT_EXIST_MATCH_BLOCK = 2,
    }

    /// <summary>
    /// GetMsg matches this exact value to build the stage message, so it must stay "PLAYEND".
    /// </summary>
    public string LOGTYPE;    //플레이 종료 = 'PLAYEND'
    public string L_RESULT;   //플레이 상태 

    public string L_STAGE;    //스테이지
    public string L_FAIL_TYPE;//실패 종류

    public string L_STAR_CNT; //획득한 별 갯수
    public string L_GAIN_COIN;//획득한 코인
    public string L_GAIN_CASH;//획득한 캐쉬
    public string L_GAIN_HEART;//획득한 하트

    public string L_TOTAL_SCORE; //획득한 스코어
    public string L_ADD_TURN_CNT;//사용한 추가 턴 
    public string L_SCORE_RANK; //스코어 랭크 내 순위
    public string L_PASSIVE_ITEM_1_USE_CNT; //사용한 패시브 아이템
    public string L_PASSIVE_ITEM_2_USE_CNT; //사용한 패시브 아이템
    public string L_PASSIVE_ITEM_3_USE_CNT; //사용한 패시브 아이템
    public string L_PASSIVE_ITEM_4_USE_CNT; //사용한 패시브 아이템
    public string L_PASSIVE_ITEM_5_USE_CNT; //사용한 패시브 아이템
    public string L_PASSIVE_ITEM_6_USE_CNT; //사용한 패시브 아이템
    public string L_ACTIVE_ITEM_1_CNT; //사용한 액티브 아이템1
    public string L_ACTIVE_ITEM_2_CNT; //사용한 액티브 아이템2
    public string L_ACTIVE_ITEM_3_CNT; //사용한 액티브 아이템3
    public string L_FREE_ITEM_USE_CNTS; //사용한 자유교체
    public string L_SUB_ITEM_USE_CNTS; //사용한 변신큐브



    /// <summary>
    /// activeItemUseCnts needs at least 3 entries and passiveItemUseCnts at least 6, or the
    /// constructor throws IndexOutOfRangeException.
    /// </summary>
    public PlayedLog(ResultType result, int stage, FailType fail = FailType.IDLE,
        int starCnt = 0, int gainCoin = 0, int gainCash = 0, int gainHeart = 0,
        int totalScore = 0, int addTurnCnt = 0, int scoreRank = 0, int freeItemUseCnts = 0, int subItemUseCnts = 0,
        int[] activeItemUseCnts = null, int[] passiveItemUseCnts = null)
    {
        LOGTYPE = "PLAYEND";
        // Enum names are stored, not numbers, e.g. ResultType.CLEAR becomes "CLEAR", and GetMsg
        // lowercases it to "clear".
        L_RESULT = result.ToString();
        L_STAGE = stage.ToString();
        L_FAIL_TYPE = fail.ToString();
        L_STAR_CNT = starCnt.ToString();
        L_GAIN_COIN = gainCoin.ToString();
        L_GAIN_CASH = gainCash.ToString();
        L_GAIN_HEART = gainHeart.ToString();

        L_TOTAL_SCORE = totalScore.ToString();
        L_ADD_TURN_CNT = addTurnCnt.ToString();
        L_SCORE_RANK = scoreRank.ToString();
        L_FREE_ITEM_USE_CNTS = freeItemUseCnts.ToString();
        L_SUB_ITEM_USE_CNTS = subItemUseCnts.ToString();
        // A null array leaves these fields null rather than "0", so such entries differ from ones
        // given all-zero counts.
        if (activeItemUseCnts != null)
        {
            L_ACTIVE_ITEM_1_CNT = activeItemUseCnts[0].ToString();
            L_ACTIVE_ITEM_2_CNT = activeItemUseCnts[1].ToString();
            L_ACTIVE_ITEM_3_CNT = activeItemUseCnts[2].ToString();
        }
        if (passiveItemUseCnts != null)
        {
            L_PASSIVE_ITEM_1_USE_CNT = passiveItemUseCnts[0].ToString();
            L_PASSIVE_ITEM_2_USE_CNT = passiveItemUseCnts[1].ToString();
            L_PASSIVE_ITEM_3_USE_CNT = passiveItemUseCnts[2].ToString();
            L_PASSIVE_ITEM_4_USE_CNT = passiveItemUseCnts[3].ToString();
            L_PASSIVE_ITEM_5_USE_CNT = passiveItemUseCnts[4].ToString();
            L_PASSIVE_ITEM_6_USE_CNT = passiveItemUseCnts[5].ToString();
        }
    }

}
