using System;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// EventArgs to hold the server name and time,
    /// the information is passed from the TAWrPcService
    /// to the Client applcation.
    /// </summary>
    public class serverTimeArgs : EventArgs
    {
        /// <summary>
        /// The defaults are overwritten by the constructor, so they only apply if a derived class
        /// skips it.
        /// </summary>
        private string   serverName = "";
        /// <summary>
        /// The Getter/Setter for the server's name.
        /// </summary>
        public string    ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        /// <summary>
        /// DateTime.Now here is the local clock of this process, not the server's time.
        /// </summary>
        private DateTime serverTime = DateTime.Now;
        /// <summary>
        /// The Getter/Setter for the server's time.
        /// </summary>
        public DateTime  ServerTime
        {
            get { return serverTime; }
            set { serverTime = value; }
        }
        /// <summary>
        /// Constructs the serverTimeArgs EventArgs for the
        /// client application's ServerTimeReceived event.
        /// </summary>
        /// <param name="name">
        /// The name of the server.
        /// </param>
        /// <param name="time">
        /// The server time.
        /// </param>
        public serverTimeArgs(string name, DateTime time)
        {
            // The properties stay settable, so a handler can change the values seen by later
            // handlers of the same event.
            ServerName = name;
            ServerTime = time;
        }
    }
}
