/*
 * Holds the fields of one item event and turns them into a flat JSON string in which every value
 * is a string. The caller passes the server tag and the creation time. The level comes from
 * GameState or from LogManager.
 */
using SimpleJSON;

namespace Growthy
{
		public class ItemLog
		{
				public ETag	L_TAG;

				public EIcat L_ICAT;
				/// <summary>
				/// This is written with int.ToString, so 1 becomes "1" and -3 becomes "-3", with no
				/// plus sign added.
				/// </summary>
				public int	L_ITEM_C;
				public ERslt L_RSLT;
				public ERsn	L_RSN;
				public ERsnDtl	L_RSN_DTL;

				private string L_SVR 	= string.Empty;
				public string L_ULV 	= string.Empty;
				public string L_ITEM 	= string.Empty;
				public string L_ITEM_NM = string.Empty;
				private string L_CDT 	= string.Empty;

				public enum ERslt
				{
						None = 0,
						SUCCESS
				}

				/// <summary>
				/// The explicit numbers keep each reason's value fixed even if members are
				/// reordered or inserted.
				/// </summary>
				public  enum ERsn
				{
						None = 0,
						SOCIAL_REWARD = 1,
						BUY_ITEM = 2,
						GACHA = 3,
						USE_ITEM = 4,
						EVENT_ADMIN = 5, // 로그인 이벤트 보상 기본
						POWERUP_MATERIAL = 6,
						COMBINE_MATERIAL = 7,
						COMBINE_RESULT = 8,
				}

				public enum ERsnDtl
				{
						None = 0,
						NORMAL_GACHA = 1,
						PRIMIUM_GACHA = 2,
						PRIMIUM_GACHA_5 = 3,
						STAR_ROULETTE = 4,
						CHAPTER_ROULETTE = 5,
						EPISODE_ROULETTE = 6,
						STAGE_CLEAR = 7,
						STAGE_CLEAR_SKILL = 8,
						ATTEND = 9,
						COMBINE_BB = 10,
						COMBINE_BS = 11,
						COMBINE_BG = 12,
						COMBINE_SS = 13,
						COMBINE_SG = 14,
						COMBINE_GG = 15,
						CONTINUE_FREE_ITEM = 16,
						FRIEND_INVITE = 17,
						EVENT_LOGIN_IN_TIME = 18,		// 로그인시 랜덤 선물
						EVENT_EVENT_STAGE_CLEAR = 19,	// 튜토리얼 스테이지 클리어 보상
						EVENT_REGISTER = 20,			// 튜토리얼 완료 후 설문 선물
						EVENT_SHARE = 21,				// 이벤트 페이지 공유시 선물
						PACKAGE_PRODUCT = 22,			// 패키지 구매 보상
						STARTER_FREE_ITEM = 23,			// 첫 게임판 시작시 아이템
				}

				public  enum EItem {
						PANG_HAMMER = 0,
						CHANGE = 1,
						Wave = 2,
						GOLD_PANG_HAMMER = 3,
						PLUS_MOVES = 4,
						EASY_MODE = 5,
						SCORE_HUNTER = 6,
						GOLD_RUSH = 7,
						MATERIAL = 8,
						GACHA = 9,
						CHARACTER = 10,
				}

				public enum EIcat
				{
						None = 0,
						CONSUMPTION,
						CHARACTER,
						MATERIAL,
				}

				public enum ETag
				{
						None = 0,
						CHANGE
				}

				/*
				{
					"L_TAG" : "ITEM_P",
					"L_SVR" : "real",
					"L_ULV" : "1",
					"L_ICAT" : "CONSUMPTION",
			  
					"L_ITEM" : "PANG_HAMMER",
					"L_ITEM_NM" : "스왑트릭",

					"L_ITEM_C" : "+1",

					"L_RSLT" : "SUCCESS",
					"L_RSN" : "SOCIAL_REWARD",
					"L_RSN_DTL" : "다이아 1개",
				
					"L_CDT" : "2013-10-21T21:55:45:4"
				}
				*/

				public string JSONstringify(string svr, string cdt)
				{
						JSONClass json = new JSONClass();

						// Enums are written by member name, so an unset L_TAG, L_ICAT, L_RSLT or
						// L_RSN is sent as "None".
						json.Add("L_TAG", this.L_TAG.ToString());
						json.Add("L_SVR", svr);
						// A positive selected stage is sent as the level, so selectStage 12 gives
						// "12". Zero or a negative value falls back to LogManager.GetUserLevel().
						json.Add("L_ULV", GameState.selectStage <= 0 ? LogManager.GetUserLevel() : GameState.selectStage.ToString());
						json.Add("L_ICAT", this.L_ICAT.ToString());

						json.Add("L_ITEM",		this.L_ITEM);
						json.Add("L_ITEM_NM", 	this.L_ITEM_NM);
						json.Add("L_ITEM_C",	this.L_ITEM_C.ToString());

						json.Add("L_RSLT", this.L_RSLT.ToString());
						json.Add("L_RSN", this.L_RSN.ToString());

						// Unlike the other enums, None is sent as an empty string, while
						// NORMAL_GACHA is sent as "NORMAL_GACHA".
						json.Add("L_RSN_DTL", this.L_RSN_DTL == ItemLog.ERsnDtl.None ? string.Empty : this.L_RSN_DTL.ToString());

						json.Add("L_CDT", cdt);

						return json.ToString();
				}
		}
}
