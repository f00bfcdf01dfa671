/*
 * Creates the Tart database object for an instrument type: a connected SuperTartDB for AresG3, or
 * a SuperTartStub reading local files for AresG3Offline. Both branches share a per-type directory
 * under the user path, which is built and length-checked before any connection is tried. The
 * online branch connects, waits, sets the file path, and then runs a login check that can
 * disconnect and throw. If that check passes, it records this client's IP, user and machine name
 * on the connection.
 */
using System;
using System.Resources;
using CalroVex.CommonComponents.General;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Utils;
using UserLevel = CalroVex.Utils.UserLevels;

using System.Net;
using System.Net.Sockets;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// =========================================================================
    /// <summary>Tart database factory</summary>
    /// =========================================================================
    public static class TartDbFactory
    {       
        /// =================================================================
        /// <summary>
        /// Create a Tart database from the specified parameters.
        /// </summary>               
        /// =================================================================
        public static ISuperTartDB CreateTartDb(string ipAddress, string userPath,
            TartInstrType tartType, bool delayCallbackRegistrationsUntilExplicitActivation)
        {
            // Computed before the switch, so a path that is too long throws even for the offline
            // type and before any connection attempt.
            string instrumentPath = GetInstrumentPath(userPath, tartType);

            switch (tartType)
            {
                case TartInstrType.AresG3:
                    SuperTartDB superTart;
                    try
                    {
                        superTart = new SuperTartDB(ipAddress, delayCallbackRegistrationsUntilExplicitActivation);
                    }
                    catch (Exception e)
                    {
                        // The failure is wrapped with the IP address in the message, and the
                        // original exception is kept as the inner exception.
                        throw new ApplicationException(string.Format(Resources.FailedToConnectToTartDatabase, ipAddress), e);
                    }

                    // Blocks the calling thread for two seconds on every online creation, before
                    // the file path and login steps.
                    System.Threading.Thread.Sleep(2000);

                    superTart.SetFilePath(instrumentPath);
                    // If the login check throws, the database has already been disconnected and is
                    // never returned.
                    HandleUserLogin(superTart);
                    return superTart;

                case TartInstrType.AresG3Offline:
                    return new SuperTartStub(instrumentPath);

                default:
                    throw new ApplicationException("Invalid TartInstrType: " + tartType);
            }
        }

        private static string GetInstrumentPath(string userPath, TartInstrType tartType)
        {
            // The 240-character check runs before the separator is appended. Example: "C:\Data"
            // becomes "C:\Data\" followed by the type name and a trailing backslash.
            if (userPath.Length > 240)
                throw new ApplicationException(Resources.TartInstrumentBase_TartInstrumentBase_User_directory_pathname_too_long);

            if (!userPath.EndsWith("\\"))
                userPath += "\\";

            return userPath + TartInstrumentBase.GetInstrumentTypeName(tartType) + "\\";
        }

        private static void HandleUserLogin(SuperTartDB superTart)
        {
            int uid = superTart.UID;
            string userName, userIp, machineName;
            // A connection not holding the master id is refused unless the application's user
            // level is User. In that case the current master's name, IP and machine are read, the
            // connection is closed, and they are passed in the exception.
            if (uid != (int)UserName.UserId.Master && MainApp.App.UserLevel != UserLevel.User)
            {
                superTart.GetUserId((int)UserName.UserId.Master, out userName, out userIp, out machineName);
                superTart.Disconnect();
                throw new NonMasterConnectException(userName, userIp, machineName);
            }

            superTart.SetUserId(uid, GetMyIPAddress(), System.Environment.UserName, System.Environment.MachineName);
        }

        private static string GetMyIPAddress()
        {
            try
            {
                //Return the address of the first IPv4 interface found
                string strHostName = Dns.GetHostName();
                // Returns the first IPv4 address of the local host. If there is none, or the DNS
                // lookup throws, the resource text for an unknown value is returned instead.
                IPAddress[] addresses = Dns.GetHostAddresses(strHostName);
                if (addresses.Length > 0)
                    foreach (IPAddress address in addresses)
                        if (address.AddressFamily == AddressFamily.InterNetwork)
                            return address.ToString();
            }
            catch (System.Exception)
            { //ignored
            }
            return Resources.ProcFacExceptionType_Unknown;
        }
    }

}
