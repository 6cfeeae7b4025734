/*
 * Plain holder for two market link strings and a version string.
 */
using System;

namespace LineSDK
{
    public class LanAppInfo
    {
        public string MarketAppLink;
        public string MarketBrowserLink;
        public string Version;
    }
}
