/*
 * Base request to the native layer, identified by one action. Its JSON form is an object whose
 * action key holds the enum name.
 */
using SimpleJSON;

public class SytaraNativeCall
{
    protected SytaraNativeAction _action;

    public SytaraNativeCall(SytaraNativeAction inAction)
    {
        _action = inAction;
    }

    public SytaraNativeAction getAction()
    {
        return _action;
    }

    protected JSONClass makeDefaultParam()
    {
        var json = new JSONClass();
        // Enum ToString yields the member name, e.g. INITIALIZE.
        json[SytaraNativeStringKeys.Params.action] = _action.ToString();
        return json;
    }

    public virtual string getParamString()
    {
        var json = makeDefaultParam();

        return json.ToString();
    }
}
