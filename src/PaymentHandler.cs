/*
 * Gates a store purchase on connectivity. A coroutine waits for the LAN check to report, then
 * polls every frame until an internet check succeeds or the user cancels the retry popup. Only
 * after that does it hand the purchase to PaymentManager. Both flags are shared by every purchase
 * started on the singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaymentHandler : SYTARABehaviour
{
	private static PaymentHandler _instance = null;
	public static PaymentHandler Instance
	{
		get
		{
			if( null == _instance )
			{
				_instance = SYTARACommon.CreateSingleton<PaymentHandler>( "(Singleton)PaymentHandler" );
			}
			return _instance;
		}
	}

	private bool _isConnected = false;
	private bool _isCancelPayment = false;

	public void StartPayment(PaymentManager.PaymentCallback callback, PaymentManager.Campaign campaign, int payment_id, string marketId, int gift_target_id = 0)
	{
		StartCoroutine( Co_Purchase(callback, campaign, payment_id, marketId, gift_target_id) );				
	}
	public IEnumerator Co_Purchase(PaymentManager.PaymentCallback callback, PaymentManager.Campaign campaign, int payment_id, string marketId, int gift_target_id = 0)
	{
        bool waiting = true;
        StartCoroutine(AppManager.it.CheckLAN((onCheck) =>
        {
            waiting = false;
        }));
        while (waiting) yield return null;

        CheckNetwork();

		// Spins one frame at a time. Each retry keeps it spinning; a cancel ends it with
		// callback(false).
		while(false == _isConnected)
		{
			if(_isCancelPayment)
			{
				_isCancelPayment = false;
				callback(false);
                yield break;
			}

			yield return new WaitForEndOfFrame();
		}

		// Reset so the next purchase runs its own check instead of reusing this success.
		_isConnected = false;

		PaymentManager.Instance.Purchase( callback, campaign , payment_id, marketId, gift_target_id );
	}

	private void CheckNetwork()
	{
		StartCoroutine(AppManager.it.CheckInternetConnection((isSuccess) =>
		{
			if (isSuccess)
			{
				_isConnected = true;
			}
			else
			{
                // The retry button starts a fresh check while the polling loop above keeps
                // waiting.
                PopupManager.it.Confirm(ELocale.ERR_NOT_CONNECTED.ToString().Locale() + "\n" + ELocale.ERR_CHECK_NETWORK_AND_RETRY.ToString().Locale(), (hash) =>
				{
					// 무조건 다시 시도
					CheckNetwork();
				}, (hash) =>
				{
					_isCancelPayment = true;
                }, PopupType.SystemPopup);
			}
	}));	
	}
}
