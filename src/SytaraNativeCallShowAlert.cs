/*
 * Alert request holding title, message and okay label, plus a cancel label only when one is given.
 * Its JSON is built once in the constructor.
 */
using SimpleJSON;

public class SytaraNativeCallShowAlert : SytaraNativeCall
{
    JSONClass _data;

    public SytaraNativeCallShowAlert(string inTitle, string inMessage, string inOkay, string inCancel = null)
        : base(SytaraNativeAction.SHOW_ALERT)
    {
        _data = makeDefaultParam();
        _data[SytaraNativeStringKeys.Params.title] = inTitle;
        _data[SytaraNativeStringKeys.Params.message] = inMessage;
        _data[SytaraNativeStringKeys.Params.okay] = inOkay;

        // With a null label the cancel key is left out entirely. WeltabexNativeExtension turns an
        // empty label into null, so an empty label is left out as well.
        if (inCancel != null)
        {
            _data[SytaraNativeStringKeys.Params.cancel] = inCancel;
        }
    }

    public override string getParamString()
    {
        return _data.ToString();
    }
}
