using System.Collections.Generic;

namespace TANotificationCenter
{
    /// <summary>
    /// A message posted through the NotificationCenter: its name, who sent it, and optional
    /// string (info) and object (infoEx) details.
    /// </summary>
    public interface INotification
    {
        string name { get; }
        object sender { get; }
        IDictionary<string, string> info { get; }
        IDictionary<string, object> infoEx { get; }
    }

    public class Notification : INotification
    {
        public string name { get; set; }
        public object sender { get; set; }
        public IDictionary<string, string> info { get; set; }
        public IDictionary<string, object> infoEx { get; set; }

        public override string ToString()
        {
            return name;
        }
    }
}
