/*
 * Runs one in-app purchase at a time. Purchase stores the request in fields and calls the billing
 * SDK, whose reply goes to OnDoInAppPurcahse. On success it asks the server to consume the
 * purchase and then reports the outcome to the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;		//Text class
using System.Collections.Generic;	//Dictionary

public class PaymentManager
{
    /// <summary>
    /// The member names are sent to the server as they stand through ToString, so renaming one
    /// changes the request.
    /// </summary>
    public enum Campaign
    {
        NORMAL,
        gift,
        bogo
    }

    public delegate void PaymentCallback(bool isSuccess);

    private static PaymentManager _instance;

    public static PaymentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PaymentManager();
            }

            return _instance;
        }
    }

    private PaymentCallback _callback;
    private Campaign _campaign;

    private int _payment_id;
    private int _gift_target_id;

    private string _encID = string.Empty;
    private string _marketId = string.Empty;

    public bool paymentInProgress = false;

    public void Purchase(PaymentCallback callback, Campaign campaign, int payment_id, string marketId, int gift_target_id = 0)
    {
        if (paymentInProgress)
        {
            // A call made while another purchase is pending returns without invoking its callback.
            return;
        }

        paymentInProgress = true;
        _payment_id = payment_id;
        _marketId = marketId;
        _encID = (marketId + _payment_id).MD5();
        _campaign = campaign;
        _gift_target_id = gift_target_id;
        _callback = callback;

        DoInAppPurcahse();
    }

    void DoInAppPurcahse()
    {
        LineSDK.TridentSDKManager.Instance.Purchase_DoBillingPurchase(OnDoInAppPurcahse, _marketId);
    }

    void OnDoInAppPurcahse(bool result, string resultString, string returnParams)
    {
        if (result == false)
        {
            paymentInProgress = false;
            _callback.Invoke(false);
            return;
        }

        Server.Instance.linePayment_consume((bool isSuccess) =>
        {
            // The flag is cleared before the callback runs, so the callback itself can start a new
            // purchase.
            paymentInProgress = false;
            _callback.Invoke(isSuccess);
        },
            _campaign.ToString(), false
        );
    }
}
