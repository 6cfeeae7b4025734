/// <summary>
/// Entry point to the social platform. Instance stays null until SetPlatform picks the platform's
/// ISnsData; setting the same platform again keeps the current one and its state.
/// </summary>
public class Sns
{
    public delegate void Callback(bool isSuccess);

    public enum Platform
    {
        Line,
        StandAlone,
    }

    private static Platform _platform;
    private static ISnsData _instance;

    public static ISnsData Instance
    {
        get { return _instance; }
    }

    public static void SetPlatform(Platform platform)
    {
        if (_instance != null && _platform == platform)
        {
            return;
        }

        _platform = platform;

        switch (platform)
        {
            case Platform.StandAlone:
                _instance = new SnsDataStandAlone();
                break;
            default:
                _instance = new SnsDataLine();
                break;
        }
    }
}
