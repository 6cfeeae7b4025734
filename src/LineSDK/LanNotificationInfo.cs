/*
 * Plain data holder describing one notification: long-valued counters or markers, display flags,
 * title and content text, URLs and a Trident.NotificationInfo.Type value. It has no logic, so
 * whatever fills it sets every field directly.
 */
using Trident;
using System;
using LitJson;


namespace LineSDK
{
    public class LanNotificationInfo
    {
        public long close;
        public bool confirmed;
        public string content;
        public string contentURL;
        public bool immediately;
        public bool repeat;
        public int interval;
        public bool startupOnly;
        public int format;
        public long id;
        public string linkUrl;
        public long marked;
        public long open;
        public long revision;
        public string title;
        public Trident.NotificationInfo.Type type;
        public string marketBrowserLink;
    }       
}
