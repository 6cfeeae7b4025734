/*
 * Editor plugin that logs each call's JSON and fakes replies synchronously through
 * WeltabexResponseHandler. INITIALIZE gets fixed device info, and SHOW_ALERT gets an empty node.
 * The notification actions do nothing, and GET_PUSH_ID and GET_LAUNCH_URL match no case, so their
 * callbacks never fire in the editor.
 */
using UnityEngine;
using SimpleJSON;

public class WeltabexPluginForUnityEditor : WeltabexPluginBase
{
    public override void request(SytaraNativeCall inCall)
    {
        Debug.Log("[WELTABEX] " + inCall.getParamString());

        SytaraNativeAction action = inCall.getAction();
        switch (action)
        {
            case SytaraNativeAction.INITIALIZE:
                {
                    // The fake reply is sent only when a callback is registered, so nothing is
                    // delivered when none is set.
                    if (WeltabexResponseHandler.Instance.initComplete != null)
                    {
                        // Fixed device info that uses the same keys as the device fields in
                        // SytaraNativeStringKeys.Params.
                        var info = JSON.Parse("{\"carrier\":\"UNKNOWN\",\"device_name\":\"WELTABEX\",\"app_params\":\"\",\"os_version\":\"1.0.0\",\"country\":\"kr\"}");
                        WeltabexResponseHandler.Instance.initComplete(string.Empty, info);
                    }
                    break;
                }
            case SytaraNativeAction.SHOW_ALERT:
                {
                    if (WeltabexResponseHandler.Instance.alertComplete != null)
                    {
                        // The empty node carries no button value, so ShowAlert's wrapper clears
                        // itself and treats the button as -1, running neither callback.
                        WeltabexResponseHandler.Instance.alertComplete(string.Empty, new SimpleJSON.JSONNode());
                    }
                    break;
                }
            case SytaraNativeAction.LOCAL_NOTIFICATION_ADD:
                {
                    break;
                }
            case SytaraNativeAction.LOCAL_NOTIFICATION_CANCEL:
                {
                    break;
                }
            case SytaraNativeAction.LOCAL_NOTIFICATION_ALL_CANCEL:
                {
                    break;
                }
        }
    }
}
