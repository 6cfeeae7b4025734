/*
 * Computes heart regeneration from the time the hearts last changed, the interval in the systems
 * table and the server clock. GetRemaindTime formats the wait for the next heart as minutes and
 * seconds. Once that wait has passed, it calls SendIncreaseEvent, which credits every whole
 * elapsed interval, caps hearts at the maximum, updates the model and syncs the server.
 * GetRemainTimeUntilMax gives the seconds left until hearts are full.
 */
using UnityEngine;
using ServerData;
using ServerStatic;
using AldeLia;

public class HeartManager
{
	#region Constant
	internal const string HEART_MAX = "heart_max";
	private const string HEART_TIME = "heart_time";
	#endregion Constant

	#region Property
	/// <summary>
	/// Seconds between hearts, read from the systems table on every access.
	/// </summary>
	private static float HeartChargeInterval { get{ return Statics.Instance.systems[HEART_TIME].floatValue; } }
	#endregion Property
	
	public static string GetRemaindTime()
	{
		if((ServerModel.Instance.line_user_info.id == null) ||
		   (Statics.Instance.systems == null) || 
           (Statics.Instance.systems.Count == 0) || 
           (ServerModel.Instance.line_user_attr == null))
			return string.Empty;
		
		var heart_max = Statics.Instance.systems[HEART_MAX].intValue;
		if(ServerModel.Instance.line_user_attr.GetHeart() >= heart_max)
			return "FULL".Locale();
		
		// Times are in milliseconds: a 300-second interval, a last change at 1,000,000 and server
		// time 1,200,000 leave 100,000 ms, shown as 01:40.
		var intervalMiliSec = HeartChargeInterval * 1000;
		var remaindMiliSec = ExtensionMethod.DoubleValue(ServerModel.Instance.line_user_attr.heart_last_changed) + intervalMiliSec - MonoJuggler.it.steadyServerTime;
		
		// 증가량 처리해준다.
		if(remaindMiliSec < 0)
		{
			// A negative wait means at least one interval has passed; the grant step returns the
			// new wait, or -1 when hearts are now full.
			remaindMiliSec = SendIncreaseEvent();
			if(remaindMiliSec == -1)
					return "FULL".Locale();
		}
		
		var toSec = (int)(remaindMiliSec / 1000d);
		
		return string.Format
		(
			"{0:00}:{1:00}",
			toSec / 60,
			toSec % 60
		);
	}


	public static void ResetHeartTM()
	{
		ServerModel.Instance.line_user_attr.heart_last_changed = MonoJuggler.it.steadyServerTime.ToString();
	}


	public static bool IsMaxHeart()
	{
		var heart_max = Statics.Instance.systems[HEART_MAX].intValue;
		return ServerModel.Instance.line_user_attr.GetHeart() >= heart_max;
	}

	private static int SendIncreaseEvent()
	{
		var heart_max = Statics.Instance.systems[HEART_MAX].intValue;
		if(ServerModel.Instance.line_user_attr.GetHeart() >= heart_max)
			return -1;

		// The interval is cast to int before scaling, so fractional seconds are dropped in this
		// method.
		var intervalMiliSec = (int)HeartChargeInterval * 1000;
		var serverTime = MonoJuggler.it.steadyServerTime;
		var count = 0;
		var heartLastChanged = ExtensionMethod.DoubleValue(ServerModel.Instance.line_user_attr.heart_last_changed);


		// 지나간 회차 계산
		while(true)
		{
			if(heartLastChanged + intervalMiliSec < serverTime)
			{
				count++;
				heartLastChanged += intervalMiliSec;
				continue;
			}
			else
				break;
		}

		// 총 하트값과 마지막hear시간 변경
		var totalHeart = 0;
		if(count > 0)
		{
			totalHeart = ServerModel.Instance.line_user_attr.GetHeart() + count;

			// 항상 맥스보다 많을 수는 없다 
			if(totalHeart > heart_max)
			{
				// While full no heart regenerates, so the timer restarts from the current server
				// time.
				totalHeart = heart_max;
				heartLastChanged = serverTime;
			}

			ServerModel.Instance.line_user_attr.heart_last_changed = heartLastChanged.ToString();
			ServerModel.Instance.line_user_attr.line_total_heart = totalHeart.ToString();
			Server.Instance.lineUserAttr_sync_heart_only(OnCompleteSyncHeart, totalHeart, heartLastChanged.ToString());
		}

		// -1 signals full; when count is 0, totalHeart stays 0 and the remaining wait is returned
		// unless the maximum is 0.
		return heart_max != totalHeart ? (int)(heartLastChanged + intervalMiliSec - serverTime) : -1;
	}

	private static void OnCompleteSyncHeart(bool isSuccess)
	{
		// The money log is sent only after the server confirms the sync.
		if(isSuccess)
			GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.G_AUTO_REGENERATION, string.Empty);
	}

	public static int GetRemainTimeUntilMax()
	{
		if((Statics.Instance.systems == null ) || 
           (Statics.Instance.systems.Count == 0) || 
           (ServerModel.Instance.line_user_attr == null))
			return 0;
		var heart_max = Statics.Instance.systems[HEART_MAX].intValue;
		if(ServerModel.Instance.line_user_attr.GetHeart() >= heart_max)
			return 0;
		
		var intervalMiliSec = HeartChargeInterval * 1000;
		var remaindMiliSec = ExtensionMethod.DoubleValue(ServerModel.Instance.line_user_attr.heart_last_changed) + intervalMiliSec - MonoJuggler.it.steadyServerTime;
		
		// Seconds to the next heart plus one interval for each further heart: max 5, 2 hearts, 300
		// s interval and 100 s left give 100 + round(2 × 300,000 / 1000) = 700.
		var maths = (int)(remaindMiliSec / 1000d) + Mathf.RoundToInt((heart_max - 1 - ServerModel.Instance.line_user_attr.GetHeart()) * intervalMiliSec / 1000);
		
		return maths;
	}
}
