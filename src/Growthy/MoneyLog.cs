using SimpleJSON;

namespace Growthy
{
		/// <summary>
		/// One currency change record, with amounts changed and held for both money kinds.
		/// </summary>
		public class MoneyLog
		{
				public TAG L_TAG;
				private string L_SVR = string.Empty;
				public string L_ULV = string.Empty;
				public EMrsn L_MRSN;

				public string L_MRSN_DTL = string.Empty;

				public int L_PMONEY_C;
				public int L_FMONEY_C;
				public float L_PMONEY_A;
				public float L_FMONEY_A;
				private string L_CDT = string.Empty;

				public enum TAG
				{
						None = 0,
						FC,
						SC,
						AP,
				}

				public enum EMrsn
				{
						None = 0,

						G_BUY_AT_SHOP,
						G_BUY_BY_1ST,
						G_BUY_BY_2ND,
						G_FREE_CHARGE,  
						G_GAME_PLAY,
						G_FIRST_USE_REWARD,
						G_ATTENDANCE_REWARD,
						G_SOCIAL_REWARD, 
						G_EVENT_REWARD,
						G_AUTO_REGENERATION,
						G_STAR_ROULETTE_REWARD,
						G_CHAPTER_ROULETTE_REWARD,
						G_EPISODE_ROULETTE_REWARD,
						G_HEART_ROULETTE_REWARD,
						G_CHARACTER_SKILL,

						U_BUY_GOLD,  
						U_BUY_AP,
						U_GAME_PLAY,
						U_GAME_PLAY_EVENT,
						U_BUY_ITEM,
						U_USE_GACHA,
						U_UPGRADE_CHARACTER,
						U_SYNTHESIS_CHARACTER,
						U_BUY_CHARACTER,
						U_BUY_CONTINUE
				}

				public enum EMRSN_DTL
				{
						None = 0,
						SEND_HEART,	// 친구에게 하트 보낸 것
						FRIEND_INVITE,	// 친구 초대 보상
						EVENT_EVENT_STAGE_CLEAR,	// 튜토리얼 스테이지 클리어 보상
						EVENT_LOGIN_IN_TIME,		// 로그인시 랜덤 선물
						SLEEP_USER_REWARD,			// 재설치 유저 보상
						EVENT_REGISTER,				// 튜토리얼 완료 후 설문 선물
						EVENT_SHARE,					// 이벤트 페이지 공유시 선물
				}

				/*
				{
					"L_TAG" : "POINT_SPEND_M",			   // 로그 구분 값입니다. POINT_EARN_M 은 획득, POINT_SPEND_M 은 소실입니다.
					"L_SVR" : "real",					   // 로그 수집 서버(test, real) 구분 값입니다.
					"L_ULV" : "1",						   // 현재 유저가 진행하고 있는 스테이지입니다. 스테이지는 251 -> 2-5 형식으로 변경해서 입력해 주세요.
					"L_MRSN" : "U_BUY_GOLD",			   // 재화 소실 사유를 나타냅니다.
					"L_MRSN_DTL" : "HEART_CHANGE",   			       // 재화 소식 상세 사유입니다.

					"L_PMONEY_C": "-10",                   // 굴드의 획득/소실 수량 값
					"L_FMONEY_C": "-1",                    // 캔디의 획득/소실 수량 값
					"L_PMONEY_A": "10000.54",              // 굴드의 보유 수량 값
					"L_FMONEY_A": "100.0",                 // 캔디의 보유 수량 값

					"L_CDT"  : "2013-10-21T21:55:45:4"     // 로그 생성 시간입니다.
				}
				 */

				public string JSONstringify(string svr, string cdt)
				{
						JSONClass json = new JSONClass();
						json.Add("L_TAG", this.L_TAG.ToString());
						json.Add("L_SVR", svr);
						// L_ULV always comes from LogManager here; the public L_ULV field is not
						// used.
						json.Add("L_ULV", LogManager.GetUserLevel());
						json.Add("L_MRSN", this.L_MRSN.ToString());
						// L_MRSN_DTL is free text and is compared against the name "None", so both
						// "None" and an empty value are sent as an empty string.
						json.Add("L_MRSN_DTL", this.L_MRSN_DTL == MoneyLog.EMRSN_DTL.None.ToString() ? string.Empty :this.L_MRSN_DTL);
						json.Add("L_PMONEY_C", this.L_PMONEY_C.ToString());
						json.Add("L_FMONEY_C", this.L_FMONEY_C.ToString());
						// Held amounts are floats turned to text with the current culture, so the
						// decimal mark follows the device locale.
						json.Add("L_PMONEY_A", this.L_PMONEY_A.ToString());
						json.Add("L_FMONEY_A", this.L_FMONEY_A.ToString());
						json.Add("L_CDT", cdt);

						return json.ToString();
				}
		}
}
