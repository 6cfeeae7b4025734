/// <summary>
/// Device and carrier details reported by the platform SDK; TridentSDKManager.GetCoreInfo fills
/// it. country is the carrier's country when known, else the locale's.
/// </summary>
public class CoreInfo
{
    public string uuid;

    public string platform;
    public string platformVersion;
    public string manufacturer;
    public string model;
    public string modelVersion;
    public string deviceIdentifier;

    public string locale;
    public string localeLanguage;
    public string localeCountryCode;
    public string country;

    public string carrier;
    public string mcc;
    public string mnc;
    public string countryCode;
    public string operatorCode;
}
