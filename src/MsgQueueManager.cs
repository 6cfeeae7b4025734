/*
 * Collects short notices by message type and shows them one type at a time through Indicator. push
 * appends a name to per-type lists, records the type once in arrival order, and schedules
 * CheckIndicator a tenth of a second later. CheckIndicator takes the oldest pending type, empties
 * its list, and turns all of its names into one localized line for ShowIndicator. The lists are
 * built on the first push, so push must run before CheckIndicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgQueueManager : SYTARABehaviour {
	
	List<List<string>> _que = null;
	List<List<string>> _indicatorQue = null;
	
	List<int> queSequence;
	List<int> indicatorQueSequence;

	static MsgQueueManager _instance;
	
	void Init()
	{
		_que = new List<List<string>>();
		_indicatorQue = new List<List<string>>();

		// There is one list per EMsgType value, indexed by the enum's int value, so the enum
		// values must run from 0 without gaps.
		int enumLength = System.Enum.GetValues(typeof(EMsgType)).Length;
		for (uint i = 0; i < enumLength; i++)
		{
			_que.Add(new List<string>());
			_indicatorQue.Add(new List<string>());
		}
		
		queSequence = new List<int>();
		indicatorQueSequence = new List<int>();
	}
	
	public void push(EMsgType inType, string targetName = null)
	{
		if (_que == null)
		{
			Init();
		}
		int type = (int)inType;
		_que[type].Add(targetName);
		_indicatorQue[type].Add(targetName);
		// The sequences keep each type once, in first-push order; later pushes of a waiting type
		// only add names to its list.
		if (queSequence.IndexOf(type) == -1)
		{
			queSequence.Add(type);
		}
		if (indicatorQueSequence.IndexOf(type) == -1)
		{
			indicatorQueSequence.Add(type);
		}
		Invoke("CheckIndicator", 0.1f);
	}
	
	public void CheckIndicator()
	{
		// While an indicator is showing nothing is taken, and the entries wait until a later push
		// schedules another check.
		if (Indicator.Instance.isShow) return;
		string msg1 = null;
		string msg2 = null;
		
		List<string> beSent = new List<string>();
		int type = 0;
		
		if (indicatorQueSequence.Count == 0) return;
		
		// Only one type is handled per call, even when more are waiting.
		type = Shift(indicatorQueSequence);
		beSent = new List<string>(_indicatorQue[type]); //ToList는 Linq를 쓰나? List<T>클래스 함수중에 _indicatorQue[type].ToList()으로 되는게 없다.
		_indicatorQue[type].Clear();
		
		if (beSent.Count > 0)
		{
			for (int i = 0; i < beSent.Count; i++)
			{
				switch ((EMsgType)type)
				{
					case EMsgType.SendHeart:
					case EMsgType.RequestHeart:
					case EMsgType.SendInvite:
					case EMsgType.SendBoast:
					case EMsgType.LineMsgBlocked:
						msg1 = beSent[i];
						// Only the last name is kept, and with several names the rest are counted:
						// names A, B, C become MSG_SIR of C inside MSG_SIR_ETC with 2.
						if (beSent.Count == 1)
						{
							msg1 = ELocale.MSG_SIR.ToString().Locale(msg1);
						}
						else
						{
							msg1 = ELocale.MSG_SIR_ETC.ToString().Locale(ELocale.MSG_SIR.ToString().Locale(msg1), (beSent.Count - 1).ToString());
						}
						break;
					case EMsgType.Purchase:
						// A Purchase entry is either a name or name,count: "gem,3" fills
						// MSG_ITEM_COUNT1 with gem and 3, and three or more parts give an empty
						// string.
						string[] separate = beSent[i].Split(","[0]);
						if (separate.Length == 1)
						{
							msg1 = separate[0];
						}
						else if (separate.Length == 2)
						{
							msg1 = ELocale.MSG_ITEM_COUNT1.ToString().Locale(separate[0], separate[1]);
						}
						else
						{
							msg1 = string.Empty;
						}
						break;
					case EMsgType.ShortMoney:
						msg1 = beSent[i];
						break;
					case EMsgType.Message:
						msg1 = beSent[i];
						break;
					case EMsgType.Plain:
						msg2 = beSent[i];
						break;
				}
			}
					       			   
			// Types not listed here, such as Plain, show msg2 exactly as pushed.
			switch ((EMsgType)type)
			{
				case EMsgType.SendHeart:
					msg2 = ELocale.MSG_SEND_HEART.ToString().Locale(msg1);
					break;
				case EMsgType.RequestHeart:
					msg2 = ELocale.MSG_REQUEST_HEART.ToString().Locale(msg1);
					break;
				case EMsgType.Purchase:
					msg2 = ELocale.MSG_BUY_COMPLETE.ToString().Locale(msg1);
					break;
				case EMsgType.ShortMoney:
					msg2 = ELocale.MSG_SHORT_MONEY.ToString().Locale(msg1).ConvertPostPosition();
					break;
				case EMsgType.Message:
					msg2 = msg1.ConvertPostPosition();
					break;
				case EMsgType.SendInvite:
					msg2 = ELocale.MSG_INVITE_SEND.ToString().Locale(msg1);
					break;
				case EMsgType.SendBoast:
					msg2 = ELocale.MSG_BOAST_SEND.ToString().Locale(msg1);
					break;
				case EMsgType.LineMsgBlocked:
					msg2 = ELocale.MSG_LINE_MSG_BLOCKED.ToString().Locale(msg1);
					break;
			}

			Indicator.Instance.ShowIndicator(msg2);
		}
	}
	
	/// <summary>
	/// Removes and returns the first element by shifting the rest left. Index 0 is read first, so
	/// callers check that the list is not empty.
	/// </summary>
	int Shift(List<int> inList)
	{
		int count = inList.Count;
		int result = inList[0];
		
		if (inList.Count > 1)
		{
			for (int i = 1; i < count; i++)
			{
				inList[i - 1] = inList[i];
			}
			inList.RemoveAt(count - 1);
		}
		else
		{
			inList.Clear();
		}
		return result;
	}
	
	public static MsgQueueManager it
	{
		get
		{
			if(_instance == null)
			{
				_instance = SYTARACommon.CreateSingleton<MsgQueueManager>("(Singleton)MsgQueueManager");
			}
			
			return _instance;
		}

	}
}
