/// <summary>
/// iOS plugin whose request does nothing with any call, so no response callback fires from it.
/// </summary>
public class WeltabexPluginiOS : WeltabexPluginBase
{

    public override void request(SytaraNativeCall inCall)
    {
    }
}
