using SimpleJSON;

namespace Growthy
{
		/// <summary>
		/// Full user state snapshot, or a partial update carrying only the fields that were set.
		/// </summary>
		public class UserInfo
		{
				/*
				{
					"L_SVR":"real",  // 로그 서버(TEST, REAL) 
 
					"L_MID" : "20130807222222",        // 유저 고유 계정
					"L_ULV" : "1",  // 현재 진행하고 있는 유저 스테이지
					"L_PCASH" : "0",   // 유료 캔디(구글, 애플 유료결재)
					"L_FCASH" : "2000",  // 무료 캔디
					"L_PGOLD" : "0",   // 유료 골드(애플, 구글 유료결재)
					"L_FGOLD" : "0",  // 무료 골드
					"L_FPNT" : "0",   // 친구 포인트
					"L_APNT" : "0",   // 활동 포인트
					"L_FRN" : "가능 친구 수",  // 가능 친구 수
					"L_LFRN" : "3",  // 최대 친구 수
					 
					"L_CHAR" : [
										{  
													"L_CUID" : "CU_123567",    // 캐릭터가 유저에게 추가될 때 부여 받는 해당 유저의 고유 식별자
 
													"L_CID" : "멸종강룡이",   // 캐릭터 종류의 고유 식별자(캐릭터 테이블 details 의 고유 식별자)
													"L_LEV" : "5",   // 현재 캐릭터 레벨(강화 레벨)
													"L_EXP" : "1999",  // 현재 캐릭터 이수경험치
													"L_GRD" : "0",   // 현재 캐릭터 등급
													"L_STAT" : "EQUIP"  // OWN(보유), EQUIP(장착됨), SYNTHESIS(합성되어 사라짐) 중 하나
										  }
									   ],
					 
					 "L_ITEM" : [
										{
											"L_IUID" : "IU_83688484",  // 아이템이 유저에게 추가될 때 부여 받는 해당 유저의 고유 식별자
 
											"L_IID" : "명치노크",    // 아이템 종류의 고유 식별자(아이템 테이블 details 의 고유 식별자)
											"L_LEV" : "1",   // 현재 아이템 레벨(강화 레벨)
											"L_EXP" : "50",  // 현재 아이템 이수경험치
										  "L_GRD" : "0",   // 현재 아이템 등급
											"L_CAT" : "FREE_GACHA", // 현재 아이템 분류 정보
											"L_STAT" : "OWN",  // OWN(보유)
											 
											"L_CID" : "CU_123567"    // 아이템이 장착된 캐릭터의 L_CUID 
										}
									],

					"L_CDT"  : "2013-10-21T21:55:45:4"   // 유저 로그가 발생한 시점의 시간값
				}
				 */

				private string L_SVR =	string.Empty; //서버 구분
				private string L_MID = 	string.Empty; 
				public string L_ULV = 	string.Empty;
				public string L_PCASH = string.Empty;
				public string L_FCASH = string.Empty;
				public string L_PGOLD = string.Empty;
				public string L_FGOLD = string.Empty;
				public string L_FPNT = 	string.Empty;
				public string L_APNT = 	string.Empty;
				public string L_FRN =	string.Empty;
				public string L_LFRN =	string.Empty;
				private int L_GLV;
				private string L_GID =	string.Empty;
				private string L_GSTAT = string.Empty;

				public CharInfo[] L_CHAR;
				public ItemInfo[] L_ITEM;
				private string L_CDT = 	string.Empty;

				public class ItemInfo
				{
						public enum ECat
						{
								None = 0,
								FREE_GACHA,
								MATERIAL,
								CONSUMPTION
						}

						public enum EStat
						{
								None = 0,
								OWN
						}

						public ECat L_CAT;
						public EStat L_STAT;

						private string L_SVR =	string.Empty;
						private string L_MID = 	string.Empty;
						public string L_IUID =	string.Empty;
						public string L_IID	=	string.Empty;
						private int L_LEV;
						private int L_EXP;
						private string L_GRD = string.Empty;
						private string L_CID = string.Empty;
						private string L_CDT = string.Empty;

						/// <summary>
						/// Returns a JSON object rather than a string so the parent can nest it in
						/// its array.
						/// </summary>
						public SimpleJSON.JSONClass JSONstringify(string svr, string mid, string cdt)
						{
								SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
								json.Add("L_SVR", 	svr);
								json.Add("L_MID", 	mid);
								json.Add("L_IUID", 	this.L_IUID);
								json.Add("L_IID", 	this.L_IID);
								json.Add("L_LEV", 	this.L_LEV.ToString());
								json.Add("L_EXP", 	this.L_EXP.ToString());
								json.Add("L_GRD", 	this.L_GRD);
								json.Add("L_CAT", 	this.L_CAT.ToString());
								json.Add("L_STAT", 	this.L_STAT.ToString());
								json.Add("L_CID", 	this.L_CID);
								json.Add("L_CDT", cdt);

								return json;
						}
				}

				public class CharInfo
				{
						public enum EStat
						{
								None = 0,
								OWN,
								EQUIP,
								SYNTHESIS
						}

						private string L_SVR = 	string.Empty;
						private string L_MID = 	string.Empty;
						public string L_CUID = 	string.Empty;
						public string L_CID = 	string.Empty;
						public int L_LEV;
						private int L_EXP;
						public string L_STAT;
						public string L_GRD = string.Empty;
						public int L_LV;
						private string L_CDT = string.Empty;

						public SimpleJSON.JSONClass JSONstringify(string svr, string mid, string cdt)
						{
								SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
								json.Add("L_SVR", 	svr);
								json.Add("L_MID", 	mid);
								json.Add("L_CUID", 	this.L_CUID);
								json.Add("L_CID", 	this.L_CID);
								json.Add("L_LEV", 	this.L_LEV.ToString());
								json.Add("L_EXP", 	this.L_EXP.ToString());
								json.Add("L_GRD", 	this.L_GRD);
								// L_STAT is a string with no default, so a null here throws before
								// the object is returned.
								json.Add("L_STAT", 	this.L_STAT.ToString());
								json.Add("L_LV", 	this.L_LV.ToString());
								json.Add("L_CDT", cdt);

								return json;						
						}
				}

				/// <summary>
				/// With isUpdate, only set fields are sent, so the receiver can leave missing ones
				/// alone; without it every field goes out, with "0" for unset values.
				/// </summary>
				public string JSONstringify(string svr, string mid, string cdt, bool isUpdate)
				{
						JSONClass json = new JSONClass();

						json.Add("L_SVR", svr);
						json.Add("L_MID", mid);
						// These three keys are sent in both modes, ahead of the mode-dependent
						// fields.
						json.Add("L_CDT", cdt);

						if (isUpdate)
						{
								json.Add("L_ULV", LogManager.GetUserLevel());

								// A value left empty is treated as unchanged and left out of the
								// update.
								if (!IsDefaultValue(this.L_PCASH) ) 	json.Add("L_PCASH", this.L_PCASH.ToString());
								if (!IsDefaultValue(this.L_FCASH) ) 	json.Add("L_FCASH", this.L_FCASH.ToString());
								if (!IsDefaultValue(this.L_PGOLD) ) 	json.Add("L_PGOLD", this.L_PGOLD.ToString());
								if (!IsDefaultValue(this.L_FGOLD) ) 	json.Add("L_FGOLD", this.L_FGOLD.ToString());
								if (!IsDefaultValue(this.L_FPNT) ) 		json.Add("L_FPNT", this.L_FPNT.ToString());
								if (!IsDefaultValue(this.L_APNT) ) 		json.Add("L_APNT", this.L_APNT.ToString());
								if (!IsDefaultValue(this.L_FRN) ) 		json.Add("L_FRN", this.L_FRN.ToString());
								if (!IsDefaultValue(this.L_LFRN) ) 		json.Add("L_LFRN", this.L_LFRN.ToString());
						}
						else
						{						
								json.Add("L_ULV", LogManager.GetUserLevel());

								// A full snapshot always carries every currency field, so empty
								// becomes "0".
								json.Add("L_PCASH", 	!IsDefaultValue(this.L_PCASH) ? this.L_PCASH.ToString()	: "0");
								json.Add("L_FCASH",	 	!IsDefaultValue(this.L_FCASH) ? this.L_FCASH.ToString()	: "0");
								json.Add("L_PGOLD", 	!IsDefaultValue(this.L_PGOLD) ? this.L_PGOLD.ToString()	: "0");
								json.Add("L_FGOLD", 	!IsDefaultValue(this.L_FGOLD) ? this.L_FGOLD.ToString()	: "0");
								json.Add("L_FPNT", 		!IsDefaultValue(this.L_FPNT) ? this.L_FPNT.ToString()		: "0");
								json.Add("L_APNT", 		!IsDefaultValue(this.L_APNT) ? this.L_APNT.ToString()		: "0");
								json.Add("L_FRN", 		!IsDefaultValue(this.L_FRN) ? this.L_FRN.ToString()		: "0");
								json.Add("L_LFRN", 		!IsDefaultValue(this.L_LFRN) ? this.L_LFRN.ToString()		: "0");

								// L_GID, L_GLV and L_GSTAT are private and never set here, so they
								// go out as their defaults.
								json.Add("L_GID", 		this.L_GID);
								json.Add("L_GLV", 		this.L_GLV.ToString());
								json.Add("L_GSTAT", 	this.L_GSTAT);
						}

						// An empty or null list is left out of an update; a full snapshot gets a
						// placeholder instead.
						if (L_CHAR == null || L_CHAR.Length == 0) 
						{
								if (!isUpdate)
								{
										// This placeholder is the two-character string "[]", not a
										// JSON array, so it is serialized as quoted text.
										json.Add("L_CHAR", "[]"); 
								}
						}
						else
						{
								JSONArray jsonChars = new JSONArray();
								for (int i= 0; i < this.L_CHAR.Length; i++)
								{
										// Each element gets the parent's server, account id and
										// time, not its own private copies.
										jsonChars.Add(this.L_CHAR[i].JSONstringify(svr, mid, cdt));
								}
								json.Add("L_CHAR", jsonChars);
						}

						if (L_ITEM == null || L_ITEM.Length == 0) 
						{
								if (!isUpdate)
								{
										// Items use an empty string as the placeholder while
										// characters use "[]", so the two keys differ when empty.
										json.Add("L_ITEM",  string.Empty); 
								}
						}
						else
						{
								JSONArray jsonItems = new JSONArray();
								for (int i = 0; i < this.L_ITEM.Length; i++)
								{
										jsonItems.Add(this.L_ITEM[i].JSONstringify(svr, mid, cdt));
								}
								json.Add("L_ITEM", jsonItems);
						}

						return json.ToString();
				}

				/// <summary>
				/// Null counts as default as well as the empty string.
				/// </summary>
				private bool IsDefaultValue(string v)
				{
						return v.IsNullOrEmpty();
				}
		}
}
