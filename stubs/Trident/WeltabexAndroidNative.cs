// Stand-in for the Android side of the Weltabex plugin (a device): answers INITIALIZE with this machine's details and SHOW_ALERT with no button, and keeps the local notifications.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class WeltabexAndroidNative
{
    /// <summary>The scheduled local notifications (the add call's JSON), by "type/alarmId".</summary>
    public static readonly Dictionary<string, string> notifications = new Dictionary<string, string>();

    /// <summary>
    /// Takes a call's JSON, as the Java side does; replies go to WeltabexResponseHandler, as the
    /// device's message to the handler object would.
    /// </summary>
    public static void request(string inParams)
    {
        JObject call = JObject.Parse(inParams);
        string action = (string)call["action"];

        switch (action)
        {
            case "INITIALIZE":
                {
                    CultureInfo culture = CultureInfo.CurrentCulture;
                    string country = (culture.Name.Length > 0 && !culture.IsNeutralCulture) ? new RegionInfo(culture.Name).TwoLetterISORegionName : "US";
                    JObject result = new JObject();
                    result["status"] = "0";
                    result["device_name"] = Environment.MachineName;
                    result["carrier"] = string.Empty;
                    result["os_version"] = Environment.OSVersion.Version.ToString();
                    result["country"] = country.ToLowerInvariant();
                    result["app_params"] = string.Empty;
                    result["api_level"] = "0";
                    Reply(action, result);
                    break;
                }
            case "SHOW_ALERT":
                {
                    // Nobody is at this device to press a button.
                    JObject result = new JObject();
                    result["status"] = "0";
                    Reply(action, result);
                    break;
                }
            case "LOCAL_NOTIFICATION_ADD":
                notifications[Key(call)] = inParams;
                break;
            case "LOCAL_NOTIFICATION_CANCEL":
                notifications.Remove(Key(call));
                break;
            case "LOCAL_NOTIFICATION_ALL_CANCEL":
                notifications.Clear();
                break;
        }
    }

    private static string Key(JObject call)
    {
        return string.Format("{0}/{1}", (string)call["type"], (string)call["alarmId"]);
    }

    private static void Reply(string action, JObject result)
    {
        JObject raw = new JObject();
        raw["action"] = action;
        raw["result"] = result;
        WeltabexResponseHandler.Instance.OnWeltabexResponseComplete(raw.ToString(Formatting.None));
    }
}
