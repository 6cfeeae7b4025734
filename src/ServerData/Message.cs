/*
 * Represents one inbox message. Its item_ids lists comma-separated entries, each made of
 * colon-separated type, id and count fields. Helpers classify the message by m_type and item type,
 * build a localized label, and compute an expiry time from tm and staticData.
 * SendMessageRewardGrowthy walks every entry and sends a money or item log. It picks the reason
 * and detail codes through the private m_type mappings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldeLia;

namespace ServerData
{
	public class Message
	{
		public string id;
		public string sender; // user_id
		public string tm; // unix timestamp
		public string m_type;
		public string item_ids;
		public ServerStatic.Message staticData;
		public bool isRemove;
		public string event_name;
		public string atype;
		public string acnt;

		/// <summary>
		/// An m_type that fails to parse becomes 0, and 0 is then looked up in the static message
		/// table like any other key.
		/// </summary>
		public bool IsValidMessageType()
		{
			int aMessageType;
			int.TryParse(m_type, out aMessageType);

			return (Statics.Instance.message.ContainsKey(aMessageType));
		}

		/// <summary>
		/// True when the first entry's item type is 5 (the HEART case in GetItemLabel), or else
		/// when m_type parses to 1 or 2. An empty item_ids skips straight to the m_type check.
		/// </summary>
		public bool IsHeartMessage()
		{
			if (!ExtensionMethod.IsNullOrEmpty(item_ids) && GetItemType() == 5)
			{
				return true;
			}

			int aMessageType;

			if (int.TryParse(m_type, out aMessageType))
			{
				switch (aMessageType)
				{
					case 1:
					case 2:
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Keeps only the first comma-separated entry and writes it back into item_ids, so later
		/// calls see one entry. It then returns the third colon field as an int, or 0 when there
		/// are fewer than three fields. Example: "3:100:4,2:0:50" leaves item_ids as "3:100:4" and
		/// returns 4.
		/// </summary>
		public int GetCount()
		{
			string[] tItemString = item_ids.Split(',');

			if (tItemString.Length > 1)
			{
				item_ids = tItemString[0];
			}

			string[] item = item_ids.Split(':');

			if (item.Length < 3)
			{
				return 0;
			}

			return ExtensionMethod.IntValue(item[2]);
		}

		/// <summary>
		/// Reads only the first colon field, so with several entries the first entry's type is
		/// returned; for example, "2:0:50,5:0:1" gives 2.
		/// </summary>
		public int GetItemType()
		{
			string[] item = item_ids.Split(':');
			return ExtensionMethod.IntValue(item[0]);
		}

		/// <summary>
		/// m_type 1 yields the heart name. Otherwise the label comes from the first entry's item
		/// type, provided the entry has at least three colon fields. An unknown type or item id
		/// leaves the label null, and the generic item name is returned.
		/// </summary>
		public string GetItemLabel(bool isAppendCount = false)
		{
			if (ExtensionMethod.IntValue(m_type) == 1)
			{
				// 선물하기
				return ELocale.NAME_HEART.Locale();
			} 
			else
			{
				bool isEmoji = false;
				string aItemLabel = null;
				string[] item = item_ids.Split(':');

				if (item.Length > 2)
				{
					switch (ExtensionMethod.IntValue(item[0]))
					{
						// HEART
						case 5:
							aItemLabel = ELocale.NAME_HEART.Locale();
							break;
						// CASH
						case 1:
							aItemLabel = ELocale.NAME_CASH.Locale();
							break;
						// COIN
						case 2:
							aItemLabel = ELocale.NAME_COIN.Locale();
							break;
						// ITEM
						case 3:
							// Item ids in the emoji range are named through the emoji table and,
							// like stickers, never get a count appended.
							if (ExtensionMethod.IntValue(item[1]) >= EmojiManager.EMOJI_ITEM_ID && 
								ExtensionMethod.IntValue(item[1]) <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX)
							{
								isEmoji = true;
								aItemLabel = GetEmojiName(item[1]);
							}
							else if (Statics.Instance.item.ContainsKey(ExtensionMethod.IntValue(item[1])))
							{
								aItemLabel = Statics.Instance.item[ExtensionMethod.IntValue(item[1])].name.Locale();
							}
							break;
						// STICKER
						case 4:
							isEmoji = true;
							aItemLabel = GetEmojiName(item[1]);
							break;
					}

					// A count is appended only when requested and a non-emoji label was found. For
					// example, "2:0:50" gives the coin name formatted with "50" through
					// MSG_ITEM_COUNT1.
					if (isAppendCount && aItemLabel != null && !isEmoji)
					{
						aItemLabel = AppendItemCount(aItemLabel, item[2]);
					}
				}

				return aItemLabel != null ? aItemLabel : ELocale.NAME_ITEM.Locale();
			}
		}

		private string AppendItemCount(string inLabel, string inCount)
		{
			return ELocale.MSG_ITEM_COUNT1.Locale(inLabel, inCount);
		}

		/// <summary>
		/// Joins the localized name and animal name with a space. It falls back to the character
		/// storage title when the id is empty or the emoji has no name.
		/// </summary>
		private string GetEmojiName(string inId)
		{
			EmojiData aEmojiData = EmojiManager.it.GetEmoji(ExtensionMethod.IntValue(inId));
			string aEmojiName = null;

			if (!ExtensionMethod.IsNullOrEmpty(inId) && aEmojiData != null && !ExtensionMethod.IsNullOrEmpty(aEmojiData.name))
			{
				aEmojiName = string.Format("{0} {1}", aEmojiData.name.ToString().Locale(), aEmojiData.name_animal.ToString().Locale());
			}
			else
			{
				aEmojiName = ELocale.TTL_CHARACTER_STORAGE.Locale();
			}

			return aEmojiName;
		}

		/// <summary>
		/// Returns 0 when there is no static data or its expiry_date is not positive. Otherwise tm
		/// is read as a Unix timestamp, expiry_date days are added, and the result is converted
		/// back to a timestamp.
		/// </summary>
		public double GetExpireTime()
		{
			if (staticData != null && staticData.expiry_date > 0)
			{
				return TimeManager.GetUnixTimeStamp(TimeManager.GetTimeFromUnixTimeStamp(ExtensionMethod.ToDouble(tm)).AddDays(staticData.expiry_date));
			}

			return 0;
		}

		/// <summary>
		/// Only m_type "2" counts as a non-reward message; any other value, including null, returns
		/// true.
		/// </summary>
		public bool IsRewardMessage()
		{
			switch (m_type)
			{
				case "2":
					return false;
			}

			return true;
		}

		/// <summary>
		/// When item_ids is empty and m_type is "1", it is overwritten with the single heart entry
		/// "5:0:1". For any other m_type a warning is logged and nothing is sent.
		/// </summary>
		public void SendMessageRewardGrowthy()
		{
			if (ExtensionMethod.IsNullOrEmpty(item_ids))
			{
				if (m_type == "1")
				{
					// heart
					item_ids = "5:0:1";
				} 
				else
				{
					SYTARADebug.LogWarning("[Message] Reward Item Ids does not exist!");
					return;
				}
			}

			// The first entry with fewer than three fields ends the method, so entries after it
			// are not logged.
			string[] items = item_ids.Split(',');
			int inLength = items.Length;

			if (inLength > 0)
			{
				SimpleJSON.JSONClass jsonItems = new SimpleJSON.JSONClass();

				for (int i = 0; i < inLength; i++)
				{
					string[] itemIdAry = items[i].Split(':');

					if (itemIdAry.Length < 3)
					{
						return;
					}

					// Types 1, 2 and 5 go to money logs tagged FC, SC and AP. Every other type
					// goes to an item log using the entry's id and count.
					if (ExtensionMethod.IntValue(itemIdAry[0]) == 1)
					{
						GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.FC, GetGrowthyEMrsnTypeMoneyLog(), GetGrowthyDetailForMoneyLog(), true);
					}
					else if (ExtensionMethod.IntValue(itemIdAry[0]) == 2)
					{
						GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.SC, GetGrowthyEMrsnTypeMoneyLog(), GetGrowthyDetailForMoneyLog(), true);
					}
					else if (ExtensionMethod.IntValue(itemIdAry[0]) == 5)
					{
						GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.AP, GetGrowthyEMrsnTypeMoneyLog(), GetGrowthyDetailForMoneyLog(), true);
					}
					else
					{
						ItemLogHelper.GetItemMessage(ExtensionMethod.IntValue(itemIdAry[1]), GetGrowthyEMrsnTypeItemLog(), GetGrowthyDetailForItemLog(), ExtensionMethod.IntValue(itemIdAry[2]));

						// Ids in the emoji range also have their EmojiData passed to the character
						// info log, as a one-item list per entry.
						int aInt32 = ExtensionMethod.IntValue(itemIdAry[1]);

						if(aInt32 >= EmojiManager.EMOJI_ITEM_ID &&
							aInt32 <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX)
						{
							EmojiData aEmojiData = EmojiManager.it.GetEmoji(aInt32);

							if(aEmojiData != null)
							{
								List<EmojiData> newData = new List<EmojiData>();
								newData.Add(aEmojiData);
								GameUserData.it.UpdateCharacterInfoLog(newData);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For "51", the share detail is returned only when event_name is "share_event"; unlisted
		/// types give None.
		/// </summary>
		private string GetGrowthyDetailForMoneyLog()
		{
			switch (m_type)
			{
				case "1":
					// 「루비 받기 해주세요」라는 메세지로 하트를 선물한 경우.
					return Growthy.MoneyLog.EMRSN_DTL.SEND_HEART.ToString();
				case "58":
				case "59":
					// 친구초대 수락보상
					return Growthy.MoneyLog.EMRSN_DTL.FRIEND_INVITE.ToString();
				case "51":
					if(!ExtensionMethod.IsNullOrEmpty(event_name) && event_name == "share_event")
					{
						// 공유하기 보상
						return Growthy.MoneyLog.EMRSN_DTL.EVENT_SHARE.ToString();
					}

					// 스토리이벤트 보상
					return Growthy.MoneyLog.EMRSN_DTL.EVENT_EVENT_STAGE_CLEAR.ToString();
				case "56":
					// 로그인 이벤트 보상
					return Growthy.MoneyLog.EMRSN_DTL.EVENT_LOGIN_IN_TIME.ToString();
				case "64":
					// 휴면유저보상
					return Growthy.MoneyLog.EMRSN_DTL.SLEEP_USER_REWARD.ToString();
				case "65":
					// 가입이벤트 관리자 보상
					return Growthy.MoneyLog.EMRSN_DTL.EVENT_REGISTER.ToString();
			}

			return Growthy.MoneyLog.EMRSN_DTL.None.ToString();
		}

		/// <summary>
		/// For m_type "1", each call also sends a social log with the sender's platform_id when the
		/// sender is in the friend set. SendMessageRewardGrowthy therefore sends one social log per
		/// money entry of such a message.
		/// </summary>
		private Growthy.MoneyLog.EMrsn GetGrowthyEMrsnTypeMoneyLog()
		{
			switch (m_type)
			{
				case "1":
					Growthy.SocialLog aSocialLog;

					// 「루비 받기 해주세요」라는 메세지로 하트를 선물한 경우.
					if (!ExtensionMethod.IsNullOrEmpty(sender) && ServerModel.Instance.friend_set_by_user_id.ContainsKey(sender))
					{
						aSocialLog = new Growthy.SocialLog();
						aSocialLog.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
						aSocialLog.L_RSN = Growthy.SocialLog.ERsn.GET_HELP;
						aSocialLog.L_FRN_MID = ServerModel.Instance.friend_set_by_user_id[sender].platform_id;

						LogManager.SendSocialLog(aSocialLog);
					}

					return Growthy.MoneyLog.EMrsn.G_SOCIAL_REWARD;
				case "58":
				case "59":
					return Growthy.MoneyLog.EMrsn.G_SOCIAL_REWARD;
				case "52":
				case "63":
					// 랜덤미션보상
					return Growthy.MoneyLog.EMrsn.G_ATTENDANCE_REWARD;
				case "56":
				case "51":
				case "64":
				case "65":
					// 이벤트 보상
					return Growthy.MoneyLog.EMrsn.G_EVENT_REWARD;
			}

			return Growthy.MoneyLog.EMrsn.None;
		}

		private Growthy.ItemLog.ERsn GetGrowthyEMrsnTypeItemLog()
		{
			switch (m_type)
			{
				case "1":
				case "58":
				case "59":
					// 초대보상(소셜)
					return Growthy.ItemLog.ERsn.SOCIAL_REWARD;
				case "51":
				case "52":
				case "56":
				case "63":
				case "64":
				case "65":
					// 이벤트 관리자 보상
					return Growthy.ItemLog.ERsn.EVENT_ADMIN;
			}

			return Growthy.ItemLog.ERsn.None;
		}

		/// <summary>
		/// "1" and "64" are not listed here and give None, although the item reason mapping above
		/// does list them.
		/// </summary>
		private Growthy.ItemLog.ERsnDtl GetGrowthyDetailForItemLog()
		{
			switch (m_type)
			{
				case "58":
				case "59":
					return Growthy.ItemLog.ERsnDtl.FRIEND_INVITE;
				case "52":
				case "63":
					// ランダムミッション報酬
					return Growthy.ItemLog.ERsnDtl.ATTEND;
				case "56":
					return Growthy.ItemLog.ERsnDtl.EVENT_LOGIN_IN_TIME;
				case "51":
					if(!ExtensionMethod.IsNullOrEmpty(event_name) && event_name == "share_event")
					{
						return Growthy.ItemLog.ERsnDtl.EVENT_SHARE;
					}

					return Growthy.ItemLog.ERsnDtl.EVENT_EVENT_STAGE_CLEAR;
				case "65":
					return Growthy.ItemLog.ERsnDtl.EVENT_REGISTER;
			}

			return Growthy.ItemLog.ERsnDtl.None;
		}
	}
}
