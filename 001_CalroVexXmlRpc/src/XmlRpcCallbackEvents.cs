/*
 * Keeps one process-wide list of subscribed callback event names. Subscribing appends a name, so
 * duplicates are allowed, and unsubscribing removes only the first match. Both methods always
 * return true. Log and ServerTime return fixed event names.
 */
using System.Collections.Generic;


namespace CalroVex.XmlRpc
{
    public static class XmlRpcCallbackEvents
    {
        public static List<string> subscribedEventNameList =
            new List<string>();

        public static string Log {
            get => "Log";
        }

        public static string ServerTime {
            get => "serverTime";
        }

        public static bool subscribeCallbackEvent(string eventName)
        {
            if (subscribedEventNameList != null)
            {
                subscribedEventNameList.Add(eventName);
            }
            return true;
        }

        public static bool unsubscribeCallbackEvent(string eventName)
        {
            if (subscribedEventNameList != null)
            {
                subscribedEventNameList.Remove(eventName);
            }
            return true;
        }
    }
}
