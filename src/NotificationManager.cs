/*
 * Schedules and clears local reminder notifications through a native extension, with a lazily
 * created singleton exposed through `it`. The static methods do not use that instance.
 * AddLocalNotifications first asks the SDK for the push permission status. Only inside that
 * asynchronous callback, and only when push is enabled, does it schedule two notifications, about
 * 24 and 72 hours ahead. Each is moved into a 10:00–19:59 window.
 */
using UnityEngine;
using System;
using LineSDK;

public class NotificationManager : SYTARABehaviour
{
	private enum NOTI_ID
	{
		LOCAL_DAILY_24,
		LOCAL_DAILY_72
	}
	
	private const int FLAG_UPDATE_CURRENT = 4;
	private const string NOTI_ICON = "icon_small_noti";

	private static NotificationManager _instance = null;
	public static NotificationManager it
	{
		get
		{
			if (_instance == null)
			{
				_instance = SYTARACommon.CreateSingleton<NotificationManager>("(Singleton)NotificationManager");
			}
			return _instance;
		}
	}

	// 로컬 알림 초기화
	public static void CancelLocalNotificationAll()
	{
		WeltabexNativeExtension.Instance.CancelLocalNotificationAll();
	}

	// 미접속 유저에 대한 로컬 알림 등록
	public static void AddLocalNotifications()
	{
		// 로컬 알림 추가 조건 확인후 진행
		TridentSDKManager.Instance.GetPushNotificationStatus((bool enable) =>
		{
			if (!enable)
			{
				return;
			}

            DateTime now = DateTime.Now;
            //24시간뒤, 72시간뒤 재전송
            DateTime limitTime1 = now.AddHours(24);
			// Hours 0–9 move forward to 10 o'clock the same day. Hours 20–23 add 34 minus the
			// hour, so 22:15 gains 12 hours and becomes 10:15 the next day. Minutes and seconds
			// are kept.
			if (limitTime1.Hour < 10)
			{
				limitTime1 = limitTime1.AddHours(10 - limitTime1.Hour);
			}
			else if (limitTime1.Hour > 19)
			{
				limitTime1 = limitTime1.AddHours(34 - limitTime1.Hour);
			}
			// The native call takes a delay in seconds measured from the same `now`. Because
			// FLAG_UPDATE_CURRENT is passed with a fixed ID, a repeated call reuses that
			// notification ID.
			WeltabexNativeExtension.Instance.AddLocalNotification((int)NOTI_ID.LOCAL_DAILY_24, Convert.ToInt32((limitTime1 - now).TotalSeconds), "LOCAL_PUSH1_TITLE".Locale(), "LOCAL_PUSH1_DESC".Locale(), NOTI_ICON, 0, FLAG_UPDATE_CURRENT);


            DateTime limitTime2 = now.AddHours(72);
			// The same 10–19 hour window is applied to the 72-hour reminder.
			if (limitTime2.Hour < 10)
			{
				limitTime2 = limitTime2.AddHours(10 - limitTime2.Hour);
			}
			else if (limitTime2.Hour > 19)
			{
				limitTime2 = limitTime2.AddHours(34 - limitTime2.Hour);
			}
			WeltabexNativeExtension.Instance.AddLocalNotification((int)NOTI_ID.LOCAL_DAILY_72, Convert.ToInt32((limitTime2 - now).TotalSeconds), "LOCAL_PUSH6_TITLE".Locale(), "LOCAL_PUSH6_DESC".Locale(), NOTI_ICON, 0, FLAG_UPDATE_CURRENT);
        });
	}
}
