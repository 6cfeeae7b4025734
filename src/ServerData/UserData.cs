/*
 * Holds session and campaign fields for a user. It decides whether the BOGO and double purchase
 * offers apply by reading the event schedule, system settings and the shared user flag list.
 */
using GameService;

namespace ServerData
{
	public class UserData
	{
		internal const string LAST_PURCHASED_DOUBLE_EVENT = "LAST_PURCHASED_DOUBLE_EVENT";

		public string sess_tm; // 유저 마지막 로그인 시간
		public string msg_blocked;
		public string gift_bogo_cv;
		public string bogo_cv;
		public string attend_type;
		public string invite_count;
		public string push_disabled;

		/// <summary>
		/// Parses sess_tm as a double and multiplies it by 1000, so "12.5" gives 12500.
		/// </summary>
		public double GetLastLoginTimeStamp()
		{
			return sess_tm.DoubleValue() * 1000d;
		}

		/// <summary>
		/// An unparseable or null invite_count gives 0.
		/// </summary>
		public int GetInviteCount()
		{
			int aResult;

			int.TryParse(invite_count, out aResult);

			return aResult;
		}

		/// <summary>
		/// True only when the first-double event is valid and the system campaign version exceeds
		/// bogo_cv. For example, version 3 gives true for bogo_cv "2" and false for "3".
		/// </summary>
		public bool CanGetBOGO()
		{
			if(ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.crystal_first_double_event) &&
				Statics.Instance.systems["payment_bogo_campaign_version"].intValue > bogo_cv.IntValue())
			{
				return true;
			}

			return false;
		}

        /// <summary>
        /// check event on undergoing and GAV &lt; buy event's created time
        /// </summary>
		public bool CanGetDouble()
		{
			// Returns false when the event is invalid or has no event data, and true when no
			// LAST_PURCHASED_DOUBLE_EVENT flag exists. Otherwise it returns false only when
			// IsPassedTime reports start_at passed and finish_at not passed for the flag's stored
			// time.
			if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.crystal_double_event))
			{
				LineUserFlag aFlag = null;

				// Scans linearly, and the first flag with the matching key wins.
				for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; ++i)
				{
					if (ServerModel.Instance.line_user_flag_list[i].key == LAST_PURCHASED_DOUBLE_EVENT)
					{
						aFlag = ServerModel.Instance.line_user_flag_list[i];
						break;
					}
				}

                if (aFlag == null) return true;

                double aCreatedTime = aFlag.value.DoubleValue();
				var aData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.crystal_double_event);
                if(aData != null)
                {
                    return !(SyncTimeUtil.IsPassedTime(aData.start_at, SyncTimeUtil.TimeZoneFactor.KO_JP, aCreatedTime) && !SyncTimeUtil.IsPassedTime(aData.finish_at, SyncTimeUtil.TimeZoneFactor.KO_JP, aCreatedTime));
                }				
			}

			return false;
		}
	}
}
