/*
 * Records one social action and turns it into a flat JSON string. The caller supplies the server
 * tag and the timestamp, and the level comes from LogManager.GetUserLevel().
 */
using SimpleJSON;

namespace Growthy
{
		public class SocialLog	
		{
				public TAG L_TAG;
				public ERsn L_RSN; 

				private string L_SVR =	string.Empty;
				public string L_ULV = 	string.Empty;
				public string L_FRN_MID = string.Empty;
				private string L_CDT = 	string.Empty;

				public enum TAG
				{
						None = 0,
						SOCIAL
				}

				public enum ERsn
				{
						None = 0,
						SEND_INVITE,
						SHOW_OFF,
						HELP_FRIEND
						, GET_HELP,
						POSTING_RANKING_TOP,
						POSTING_3_STAR,
						POSTING_TOP_STAGE
				}

				/*
				{
					"L_TAG" : "SOCIAL",
					"L_SVR" : "real",
					"L_RSN" : "SEND_INVITE",
					"L_ULV" : "1",
					"L_FRN_MID"		: "",   // 아이템을 도움 받을 때 혹은 아이템을 부탁 할 시의 상대방 아이디입니다.
					"L_CDT" : "2013-10-21-21-55-45-004"
				}
				 */

				public string JSONstringify(string svr, string cdt)
				{
						JSONClass json = new JSONClass();
						// An unset L_TAG or L_RSN is written by member name as "None".
						json.Add("L_TAG", this.L_TAG.ToString());
						json.Add("L_SVR", svr);
						json.Add("L_ULV", LogManager.GetUserLevel());
						json.Add("L_RSN", this.L_RSN.ToString());

						// L_FRN_MID defaults to empty, so actions with no friend still send the
						// key with an empty string.
						json.Add("L_FRN_MID", this.L_FRN_MID);
						json.Add("L_CDT", cdt);

						return json.ToString();
				}
		}
}
