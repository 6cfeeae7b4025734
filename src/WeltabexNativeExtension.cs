/*
 * The singleton is found or created on first access and kept across scene loads. Initialize must
 * run first, because it creates the shared plugin, and until then the other request methods return
 * or skip the send without notice. Callbacks go into slots on WeltabexResponseHandler before each
 * request, wrapped so that each one empties its own slot when it fires.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Builds requests and hands them to the platform plugin. Response callbacks are set on
/// WeltabexResponseHandler before each request.
/// </summary>
public class WeltabexNativeExtension : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and survives the singleton being recreated.
    /// </summary>
    protected static WeltabexPluginBase plugin = null;
    private static WeltabexNativeExtension _instance;

    public static WeltabexNativeExtension Instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as false, so a destroyed singleton
            // is looked up again or recreated.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof (WeltabexNativeExtension)) as WeltabexNativeExtension;

                if (!_instance)
                {
                    var obj = new GameObject();
                    obj.name = "WeltabexNativeExtension";
                    _instance = obj.AddComponent(typeof (WeltabexNativeExtension)) as WeltabexNativeExtension;
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }
    }

    public void Initialize(WeltabexResponseHandler.CompleteDelegate complete)
    {
        // Set before the request so that a reply delivered synchronously, as the editor plugin
        // does, still finds it.
        WeltabexResponseHandler.Instance.initComplete = complete;

        if (plugin == null)
        {
            // The Android plugin is created whatever the platform. A second Initialize reuses it
            // and only resends INITIALIZE.
            plugin = ScriptableObject.CreateInstance<WeltabexPluginAndroid>();
        }

        SytaraNativeCall call = new SytaraNativeCall(SytaraNativeAction.INITIALIZE);
        plugin.request(call);
    }

    public void AddLocalNotification(int inId, int inTime, string inTitle, string inMessage, string inIcon, int inCounter, int inType)
    {
        SytaraNativeCall call = new SytaraNativeCallAddLocalNotification(inId, inTime, inTitle, inMessage, inIcon, inCounter, inType);

        if (plugin != null)
        {
            plugin.request(call);
        }
    }

    public void CancelLocalNotification(int inId, int inType)
    {
        SytaraNativeCall call = new SytaraNativeCallCancelLocalNotification(inId, inType);

        if (plugin != null)
        {
            plugin.request(call);
        }
    }

    public void CancelLocalNotificationAll()
    {
        if (plugin == null)
        {
            return;
        }

        Debug.Log("[Weltabex] cancel LocalNotification ALL!!");

        SytaraNativeCall call = new SytaraNativeCall(SytaraNativeAction.LOCAL_NOTIFICATION_ALL_CANCEL);
        plugin.request(call);
    }

    public delegate void NoParamCallback();

    public void ShowAlert(string inTitle, string inMessage
        , string inOkayLabel = null
        , string inCancelLabel = null
        , NoParamCallback inOnOkay = null, NoParamCallback inOnCancel = null)
    {
        Debug.Log("[Weltabex] Show alert...");

        if (inOnOkay != null || inOnCancel != null)
        {
            // One-shot wrapper that empties its slot before it runs. A button value of 0 runs the
            // okay callback, 1 runs cancel, and a missing value maps to -1 and runs neither.
            WeltabexResponseHandler.Instance.alertComplete = delegate(string inStatus, JSONNode inResult)
            {
                WeltabexResponseHandler.Instance.alertComplete = null;

                var button = (inResult.ContainsKey("button")) ? inResult["button"].AsInt : -1;

                if (button == 0 && inOnOkay != null)
                {
                    inOnOkay();
                }
                else if (button == 1 && inOnCancel != null)
                {
                    inOnCancel();
                }
            };
        }
        else
        {
            // Clears a handler left by an earlier alert, so this alert's reply cannot fire old
            // callbacks.
            WeltabexResponseHandler.Instance.alertComplete = null;
        }

        // A null or empty okay label falls back to a built-in default label, and an empty cancel
        // label becomes null so the cancel key is omitted.
        SytaraNativeCall call = new SytaraNativeCallShowAlert(inTitle, inMessage
            , (inOkayLabel == null || (inOkayLabel.Length <= 0)) ? "확인" : inOkayLabel
            , (inCancelLabel == null || (inCancelLabel.Length <= 0)) ? null : inCancelLabel);

        if (plugin != null)
        {
            plugin.request(call);
        }
    }

    public void GetPushId(WeltabexResponseHandler.CompleteDelegate complete, WeltabexResponseHandler.ErrorDelegate error)
    {
        if (plugin == null)
        {
            return;
        }

        // Each wrapper clears only its own slot, so after a success the failure slot still holds
        // its wrapper until it is replaced.
        WeltabexResponseHandler.Instance.pushGetIdComplete = delegate(string inStatus, JSONNode inResult)
        {
            WeltabexResponseHandler.Instance.pushGetIdComplete = null;
            complete(inStatus, inResult);
        };

        WeltabexResponseHandler.Instance.pushGetIdFailed = delegate(string inStatus, string inError)
        {
            WeltabexResponseHandler.Instance.pushGetIdFailed = null;
            error(inStatus, inError);
        };

        Debug.Log("[Weltabex] get push id call!");

        SytaraNativeCall call = new SytaraNativeCall(SytaraNativeAction.GET_PUSH_ID);
        plugin.request(call);
    }

    public void GetLaunchUrl(WeltabexResponseHandler.CompleteDelegate complete)
    {
        if (plugin == null)
        {
            return;
        }

        // Same one-shot pattern: the slot is emptied before complete is called.
        WeltabexResponseHandler.Instance.getLaunchUrl = delegate (string inStatus, JSONNode inResult)
        {
            WeltabexResponseHandler.Instance.getLaunchUrl = null;
            complete(inStatus, inResult);
        };

        Debug.Log("[Weltabex] get launch url!");

        SytaraNativeCall call = new SytaraNativeCall(SytaraNativeAction.GET_LAUNCH_URL);
        plugin.request(call);
    }

    public void StartLoading()
    {
    }

    public void StopLoading()
    {
    }
}
