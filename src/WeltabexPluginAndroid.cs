using UnityEngine;

/// <summary>
/// Hands each call, as its JSON, to the Android side of the plugin. Replies come back through
/// WeltabexResponseHandler, so request itself returns nothing.
/// </summary>
public class WeltabexPluginAndroid : WeltabexPluginBase
{
    public override void request(SytaraNativeCall inCall)
    {
        Debug.Log("[WELTABEX] " + inCall.getParamString());

        WeltabexAndroidNative.request(inCall.getParamString());
    }
}
