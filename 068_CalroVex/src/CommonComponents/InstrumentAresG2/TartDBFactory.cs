/*
 * Creates the instrument database object for an instrument type and user directory. Connected
 * types open a SuperTartDB at the given IP address, pause two seconds, set the instrument file
 * path and register the local user; a connection needing rights the user lacks is refused. Offline
 * types get a SuperTartStub on the same path. Server types get a SuperTartDB with no address and
 * no login.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;

using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public static class TartDbFactory
    {
        public static ISuperTartDB CreateTartDb(string ipAddress, string userPath, TartInstrType tartType)
        {
            // The path is built and validated first, so an overlong directory fails before the
            // instrument is contacted.
            string instrumentPath = GetInstrumentPath(userPath, tartType);

            switch (tartType)
            {
                case TartInstrType.AresG2:
                case TartInstrType.RSAG2:
                case TartInstrType.NGDMA:
                    {
                        SuperTartDB superTart;
                        try
                        {
                            superTart = new SuperTartDB(ipAddress);
                        }
                        catch (Exception e)
                        {
                            // The original exception becomes the inner exception, and the message
                            // includes the IP address.
                            throw new ApplicationException(
                                string.Format(Resources.FailedToConnectToTartDatabase, ipAddress), e);
                        }

                        Thread.Sleep(2000);

                        superTart.SetFilePath(instrumentPath);
                        HandleUserLogin(superTart);

                        return superTart;
                    }
                // 4958 The function servers the same purpose as a MOCK object for a database
                case TartInstrType.AresG2Offline:
                case TartInstrType.RSAG2Offline:
                case TartInstrType.NGDMAOffline:
                    {
                        return new SuperTartStub(instrumentPath);
                    }
                case TartInstrType.AresG2Server:
                case TartInstrType.RSAG2Server:
                case TartInstrType.NGDMAServer:
                    {
                        SuperTartDB superTart = new SuperTartDB();
       
                        superTart.SetFilePath(instrumentPath);

                        // never let the server become the master
                        return superTart;
                    }
                default:
                    throw new ApplicationException("Invalid TartInstrType: " + tartType);
            }
        }

        private static string GetInstrumentPath(string userPath, TartInstrType tartType)
        {
            // The 240-character limit is checked before the separator and type folder are
            // appended, so the returned path can be longer.
            if (userPath.Length > 240)
                throw new ApplicationException( Resources.TartInstrumentBase_TartInstrumentBase_User_directory_pathname_too_long);

            if (!userPath.EndsWith("\\"))
                userPath = userPath + "\\";

            // "C:\Data" becomes "C:\Data\" followed by the type name and a trailing backslash.
            return userPath + TartInstrumentBase.GetInstrumentTypeName(tartType) + "\\";
        }

        private static void HandleUserLogin(SuperTartDB superTart)
        {
            int selectedUID = superTart.UID;

            // A UID of 1 skips the check. Any other UID requires the application user level to
            // equal UID.IsMaster.
            if (selectedUID != 1)
            {
                if ((int)MainApp.App.UserLevel != (int)AresLink.UID.IsMaster)
                {
                    // User 1's stored details are read before disconnecting and are carried in the
                    // exception.
                    superTart.GetUserId(1, out string ip, out string userName, out string userDomain);
                    superTart.Disconnect();

                    throw new NonMasterConnectException(ip, userName, userDomain);
                }
            }

            // On success, the selected UID is tagged with this machine's IPv4 address, user name
            // and machine name.
            superTart.SetUserId(selectedUID, GetMyIPAddress(), System.Environment.UserName, System.Environment.MachineName);
        }


        private static string GetMyIPAddress()
        {
            try 
            {
                // Gets the local computer's host name
                string myHost = Dns.GetHostName();

                IPAddress[] addrList = Dns.GetHostAddresses(myHost);

                if (addrList.Length > 0)
                {
                    foreach (IPAddress netAddress in addrList) 
                    {
                        // Returns the first IPv4 address and skips IPv6 entries.
                        if( netAddress.AddressFamily == AddressFamily.InterNetwork)
                            return netAddress.ToString();
                    }
                }
            }
            catch (Exception)
            {}

            // A DNS failure, or a host with no IPv4 address, falls back to a resource string.
            return Resources.ProcFacExceptionType_Unknown;
        }
    }
}
