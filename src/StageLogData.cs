/*
 * Builds a stage result record from one finished play and hands it to the server, batched or not
 * according to isBatch. Fields are filled from the arguments, the current line user id, the
 * current time, and the SNS profile when one is present.
 */
using UnityEngine;

using AldeLia;
using ServerData;

public class StageLogData
{
	public const string LOGTYPE = "StageLogData";

	public int STAGE;
	public string STAGE_MODE;
	public int STAGE_ID;
	public int MAP_ID;
	public int PLAY_TIME;
	public int COMBO_TIME;
	public int DEC_TIME;
	public int TOTAL_SCORE;
	public int BONUS_SCORE;
	public int STAR_CNT;
	public int ITEM_F_CNT;
	public int A_ITEM_1_CNT;
	public int A_ITEM_2_CNT;
	public int A_ITEM_3_CNT;
	public int A_ITEM_4_CNT;
	public int P_ITEM_1_CNT;
	public int P_ITEM_2_CNT;
	public int ADD_TIME_CNT;
	public int REMAINDS;
	public string WIN;
	public string FAIL;
	public int MAX_COMBO;
	public string TM;
	public string U_ID;
	public int CASH_G;
	public int COIN_G;
	public string PLATFORM_ID;
	public string PLATFORM_NAME;

	/// <summary>
	/// activeItemUseCnts needs at least four entries and passiceItemUseCnts at least two, since
	/// fixed indexes are read from both.
	/// </summary>
	public static Batch Send(ServerRequestManager.Callback inCallback, int stage, int stageID, int mapID, bool win, bool failCzTime, 
		ServerStatic.StageData.StageMode mode, int starCnt, int maxCombo, int matchCount, 
		int remaindBlockCnt, float playTimer, float addedTime, float decTime,
		int gainCoin, int gainGold, int totalScore, int bonusScore,
		bool useFriendItem, int[] activeItemUseCnts, int[] passiceItemUseCnts, int addTimeCnt, bool isBatch)
	{
		StageLogData aBody = new StageLogData();

		aBody.STAR_CNT  = starCnt;
		aBody.U_ID = ServerModel.Instance.line_user_info.id;
		// Note the crossing: CASH_G takes gainGold and COIN_G takes gainCoin.
		aBody.CASH_G = gainGold;
		aBody.COIN_G = gainCoin;


		aBody.STAGE = stage;
		aBody.STAGE_MODE = mode.ToString();
		aBody.STAGE_ID = stageID;
		aBody.MAP_ID = mapID;
		// The float timers are cast to int, which drops the fraction, so 12.9 becomes 12.
		aBody.PLAY_TIME = (int)playTimer;
		aBody.COMBO_TIME = (int)addedTime;
		aBody.DEC_TIME = (int)decTime;
		aBody.TOTAL_SCORE = totalScore;
		aBody.BONUS_SCORE = bonusScore;

		aBody.ITEM_F_CNT = useFriendItem == false ? 0 : 1;
		aBody.A_ITEM_1_CNT = activeItemUseCnts[0];
		aBody.A_ITEM_2_CNT = activeItemUseCnts[1];
		aBody.A_ITEM_3_CNT = activeItemUseCnts[2];
		aBody.A_ITEM_4_CNT = activeItemUseCnts[3];
		aBody.P_ITEM_1_CNT = passiceItemUseCnts[0];
		aBody.P_ITEM_2_CNT = passiceItemUseCnts[1];
		aBody.ADD_TIME_CNT = addTimeCnt;
		aBody.REMAINDS = remaindBlockCnt;
		aBody.WIN = win == false ? "FAIL" : "WIN";
		// FAIL is empty on a win. On a loss it is "TIME_OVER" when failCzTime is set and
		// "NO_MATCH" otherwise.
		aBody.FAIL = win == false ? failCzTime == false ? "NO_MATCH" : "TIME_OVER" : string.Empty;
	
		aBody.MAX_COMBO = maxCombo;
		aBody.TM = GameService.Misc.Now();

		// Both platform fields fall back to an empty string when the SNS user info is null.
		aBody.PLATFORM_ID = Sns.Instance.userInfo != null ? Sns.Instance.userInfo.providerKey : string.Empty;
		aBody.PLATFORM_NAME = Sns.Instance.userInfo != null ? Sns.Instance.userInfo.nickName : string.Empty;

		return Server.Instance.SendStageLogData(inCallback, aBody, isBatch);
	}
}
