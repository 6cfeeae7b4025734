/*
 * Local-notification request whose JSON is built once in the constructor and returned as it stands
 * by getParamString. Every argument is stored under its key from SytaraNativeStringKeys.Params, on
 * top of the default action entry.
 */
using SimpleJSON;

public class SytaraNativeCallAddLocalNotification : SytaraNativeCall
{
    JSONClass _data;

    public SytaraNativeCallAddLocalNotification(int inId, int inTime, string inTitle, string inMessage,
        string inIcon, int inCounter, int inType, string inLargeImageUrl = "", string inLargePictureUrl = "")
        : base(SytaraNativeAction.LOCAL_NOTIFICATION_ADD)
    {
        _data = makeDefaultParam();
        // Integers are converted with ToString, so the JSON holds them as string values, e.g. 42
        // becomes "42".
        _data[SytaraNativeStringKeys.Params.alarmId] = inId.ToString();
        _data[SytaraNativeStringKeys.Params.time] = inTime.ToString();
        _data[SytaraNativeStringKeys.Params.title] = inTitle;
        _data[SytaraNativeStringKeys.Params.message] = inMessage;
        _data[SytaraNativeStringKeys.Params.iconId] = inIcon;
        _data[SytaraNativeStringKeys.Params.title] = inTitle;
        _data[SytaraNativeStringKeys.Params.counter] = inCounter.ToString();
        _data[SytaraNativeStringKeys.Params.type] = inType.ToString();
        // The call in WeltabexNativeExtension passes only seven arguments, so both URLs keep their
        // empty defaults there.
        _data[SytaraNativeStringKeys.Params.largeImageUrl] = inLargeImageUrl;
        _data[SytaraNativeStringKeys.Params.largePictureUrl] = inLargePictureUrl;
    }

    public override string getParamString()
    {
        return _data.ToString();
    }
}
