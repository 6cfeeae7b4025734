using SimpleJSON;

public class SytaraNativeCallCancelLocalNotification : SytaraNativeCall
{
    JSONClass _data;

    /// <summary>
    /// Names the notification to cancel by the id and type it was added with; both are sent as
    /// strings, as in SytaraNativeCallAddLocalNotification.
    /// </summary>
    public SytaraNativeCallCancelLocalNotification(int inId, int inType)
        : base(SytaraNativeAction.LOCAL_NOTIFICATION_CANCEL)
    {
        _data = makeDefaultParam();
        _data[SytaraNativeStringKeys.Params.alarmId] = inId.ToString();
        _data[SytaraNativeStringKeys.Params.type] = inType.ToString();
    }

    public override string getParamString()
    {
        return _data.ToString();
    }
}
