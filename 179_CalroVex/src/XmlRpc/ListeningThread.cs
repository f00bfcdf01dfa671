/*
 * Opens the .NET Remoting HTTP channel on which callbacks are received, and publishes
 * CallbackService as a singleton at "ThermalInstCallback.rmt". doListening binds to PortNo and
 * moves on to the next port whenever binding fails with a socket error. It replaces any channel
 * already registered under the same name. The port finally used is written back to PortNo, where
 * callers can read it. StopThread is a volatile flag that doListening itself does not read.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Summary description for ListeningThread.
    /// </summary>
    public class ListeningThread
    {
        private volatile bool stopThread = false;
        private int portNo = 0;

        public bool StopThread
        {
            set { stopThread = value; }
            get { return stopThread; }
        }

        public int PortNo
        {
            set { portNo = value; }
            get { return portNo; }
        }

        public ListeningThread(int portNo)
        {
            this.portNo = portNo;
        }

        public void doListening()
        {
            // A port of zero means no callback listener, so nothing is registered.
            if (portNo == 0)
                return;

            IDictionary props = new Hashtable();
            props["name"] = "CallbackHttpChannel";
            props["port"] = portNo;
            try
            {
                int i = 0;
                HttpChannel httpCh;
                while (true)
                {
                    try
                    {
                        httpCh = new HttpChannel(props, null, new ServerSinkProvider());
                        break;
                    }
                    catch (SocketException)
                    {
                        // Gives up after the 52nd failed bind, so ports PortNo through PortNo+51
                        // are tried; starting at 8000, that is 8000 to 8051.
                        if (i++ > 50)
                            throw;
                        props["port"] = portNo = portNo + 1;
                    }
                }
                // Removing an earlier channel with the same name first keeps registration from
                // failing when doListening runs again.
                IChannel ch = ChannelServices.GetChannel("CallbackHttpChannel");
                if (ch != null)
                    ChannelServices.UnregisterChannel(ch);
                ChannelServices.RegisterChannel(httpCh, false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CallbackService),
                "ThermalInstCallback.rmt",
                WellKnownObjectMode.Singleton);
            }
            catch (ArgumentException ex)
            {
                // Both handlers rethrow with a prefixed message and keep the original exception as
                // the inner one.
                throw new ArgumentException("Argument exception in doListening: " + ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new Exception("Exception in doListening: " + ex.Message, ex);
            }
        }
    }
}
