using System;
using SimpleJSON;

namespace Growthy
{
		/// <summary>
		/// Round-end record with the stage, result, score, gains and the characters and items used.
		/// </summary>
		public class PlayendLog
		{
				/*
				{
					"L_TAG" : "PLAYEND",                  // 로그 생성을 의미하는 구분 값입니다.
					"L_SVR" : "real",					   // 로그 수집 서버(test, real) 구분 값입니다.
					"L_PID" : "",
					"L_STG" : "1-1",                   // 유저가 플레이한 스테이지 정보입니다. 스테이지는 251 -> 2-5 형식으로 변경해서 입력해 주세요.
					"L_ULV" : "1-1",                       // 로그가 발생한 시점에 유저가 진행하고 있는 스테이지 정보입니다.
					"L_GMOD" : "1P",                        // 게임이 동작하는 방식을 의미하는 구분 값입니다.
					 
					"L_PWIN" :"WIN", // GIVEUP                         // 스테이지를 플레이한 결과를 의미하는 구분 값입니다. 스코어도 중요한 부분이지만 승리패배를 이 값으로 구분합니다.
					"L_PWIN_DTL" : "별1개 이상",                // 승패 결과를 좀더 상세하게 구분해주는 값입니다.
					"L_SCR" : "25000",                     // 유저가 OTB 게임을 플레이하고 얻은 스코어의 총합입니다. 한 스테이지를 플레이하는 동안은 누적되는 값이며, 스테이지 승리시에 보상 포인트로 변환되어 POINT_LOG 에 기록됩니다.
					"L_CASH_G" : "1000",                   // 유저가 OTB 게임 플레이 도중에 획득한 캔디의 총합 수량입니다.
					"L_GOLD_G" : "25000",                   // 유저가 OTB 게임 플레이 도중에 획득한 골드의 총합 수량입니다.
					"L_GID" : "23467-1349-872134-4321",          // 게임을 플레이한 게임 세션의 고유 ID 입니다.
					"L_REP" : "Y",                         // "REPLAY" 구매 여부를 표시합니다.
					"L_IREP" : "N",                        // 스테이지 재도전 여부를 표시합니다.
					 
					//USER_CharInfo 의 현재 진행 스테이지의 Char 정보에 해당 됩니다.
					 
					"L_CHAR":[
						{
							"L_CID":"jaguar",                      // 캐릭터의 고유 식별자
							"L_LEV":"1"                     // 해당 캐릭터의 현재 레벨 (강화 레벨)
						},
						{
							"L_CID":"cheetah",                 // 캐릭터의 고유 식별자
							"L_LEV":"1"                     // 해당 캐릭터의 현재 레벨 (강화 레벨)
						},
						{
							"L_CID":"lion",                   // 캐릭터의 고유 식별자
							"L_LEV":"1"                     // 해당 캐릭터의 현재 레벨 (강화 레벨)
						}
					],
					 
					//USER_ItemInfo 의 현재 플레이 게임의 게임 보드 타입이 EVENT 일때만 {} 를 제외하면 [] 만 있는 경우 게임 보드 타입이 EVENT 가 아닙니다.
					//게임 보드 타입이 EVENT 일 때만 해당 Item 정보에 해당 되며, EVENT 게임은 1회에 한해 자유 플레이이기 때문에 L_STAT 은 고려할 필요가 없습니다.
					 
					"L_ITEM":[
						{
							"L_IID":"101",                     // 아이템의 고유 식별자, 스테이지에서 획득한 아이템 혹은 재료와 가격 값
						"L_CNT":"1",
					}
					],

					"L_CDT"  : "2013-10-21T21:55:45:4"     // 로그 생성 시간입니다.
				}
				 */

				public ETag L_TAG;
				private string L_SVR = string.Empty;
				public string L_PID = string.Empty;
				public string L_ULV = string.Empty;
				public string L_ULV_S = string.Empty;
				public string L_STG = string.Empty;

				public EGmod L_GMOD;
				public EPWin L_PWIN;
				public EPWinDtl L_PWIN_DTL;

				public string L_SCR = "0";
				public string L_CASH_G = "0";
				public string L_GOLD_G = "0";

				public bool L_REP;
				public bool L_IREP;

				public Char[] L_CHAR;
				public Item[] L_ITEM;
				private string L_CDT = string.Empty;

				public enum ETag
				{
						None = 0,
						PLAYEND
				}

				public enum EGmod
				{
						None = 0,
						TUTORIAL,
						SCENARIO,
						EVENT
				}

				public enum EPWin
				{
						None = 0,
						WIN,
						LOSE,
						GIVEUP
				}

				public enum EPWinDtl
				{
						None = 0,
						STAR1,
						STAR2,
						STAR3
				}

				public class Skill
				{
						public string L_SID;
						public string L_CNT;
				}

				public class Fchar
				{
						public string L_CID;
						public string L_LEV;
				}

				public class Item
				{
						public string L_IID;
						public string L_CNT;
				}

				public class Char
				{
						public string L_CID;
						public string L_LEV;
				}

				public string JSONstringify(string svr, string cdt)
				{
						JSONClass json = new JSONClass();

						json.Add("L_TAG", this.L_TAG.ToString());
						json.Add("L_SVR", svr);
						json.Add("L_PID", this.L_PID);
						// The L_ULV and L_ULV_S fields of this object are not used; both values
						// are read from game state when the JSON is built.
						json.Add("L_ULV", LogManager.GetUserLevel());
						json.Add("L_ULV_S", DataManager.it.numStageUserStart.ToString());
						json.Add("L_GMOD", this.L_GMOD.ToString());
						json.Add("L_STG", this.L_STG);
						json.Add("L_PWIN", this.L_PWIN.ToString());
						// L_PWIN_DTL is sent as "None" when unset, unlike the item log, which
						// blanks None.
						json.Add("L_PWIN_DTL", this.L_PWIN_DTL.ToString());
						// Score and gains are already strings and are sent unchanged; they start
						// as "0".
						json.Add("L_SCR", this.L_SCR);
						json.Add("L_CASH_G", this.L_CASH_G);
						json.Add("L_GOLD_G", this.L_GOLD_G);
						// Booleans are sent as "Y" or "N", as the sample above expects.
						json.Add("L_REP", this.L_REP ? "Y" : "N");
						json.Add("L_IREP", this.L_IREP ? "Y" : "N");

						// A null array is sent as an empty string, not as an empty JSON array; an
						// array of length zero gives [].
						if (this.L_CHAR == null)
								json.Add("L_CHAR",  string.Empty);
						else
						{
								JSONArray listChar = new JSONArray();
								for (int i= 0; i < this.L_CHAR.Length; i++)
								{
										// Each element must be non-null, and EncodeToJsonClass
										// must be defined for Char and Item.
										listChar.Add(this.L_CHAR[i].EncodeToJsonClass());
								}
								json.Add("L_CHAR", listChar);
						}

						if (this.L_ITEM == null)
								json.Add("L_ITEM",  string.Empty);
						else
						{
								JSONArray listItem = new JSONArray();
								for (int i= 0; i < this.L_ITEM.Length; i++)
								{
										listItem.Add(this.L_ITEM[i].EncodeToJsonClass());
								}
								json.Add("L_ITEM", listItem);
						}

						json.Add("L_CDT", cdt);

						return json.ToString();
				}
		}
}
