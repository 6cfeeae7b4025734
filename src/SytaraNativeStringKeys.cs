/// <summary>
/// JSON key names shared by requests, responses and the editor plugin's fake device info. Action,
/// result and error frame each exchange, and status and message describe its outcome. The nested
/// Params fields are readonly, but version is a plain mutable static. The statusMessage and message
/// fields hold the same string, so both read and write one JSON key. The device fields match the
/// keys in the editor plugin's initialize reply. The large image and picture keys are written only
/// by the local-notification request.
/// </summary>
public class SytaraNativeStringKeys
{
    public static string version = "1.0.0";

    public class Params
    {
        public static readonly string action = "action";
        public static readonly string result = "result";
        public static readonly string error = "error";

        public static readonly string statusCode = "status";
        public static readonly string statusMessage = "message";

        public static readonly string type = "type";
        public static readonly string alarmId = "alarmId";
        public static readonly string time = "time";
        public static readonly string message = "message";
        public static readonly string title = "title";
        public static readonly string iconId = "iconId";
        public static readonly string counter = "counter";

        public static readonly string text = "text";
        public static readonly string okay = "okay";
        public static readonly string cancel = "cancel";

        public static readonly string device_name = "device_name";
        public static readonly string carrier = "carrier";
        public static readonly string country = "country";
        public static readonly string os_version = "os_version";

        public static readonly string app_params = "app_params";
        public static readonly string api_level = "api_level";
        public static readonly string registration_id = "registration_id";

        public static readonly string largeImageUrl = "largeImageUrl";
        public static readonly string largePictureUrl = "largePictureUrl";
    }
}
