/*
 * Watches an instrument through a reboot and marks it online once it answers a logon.
 * UpdateRebootStatus loops on the calling thread, sleeping between checks. It first pings the
 * instrument's address to move from WaitingForReboot to WaitingForOS and then WaitingForINST. Next
 * it resolves the endpoint and queues UIThreadLogon on ParentForm's UI thread. That logon either
 * sets Online or swaps the port once. Startup and ParentForm must be set before the loop starts,
 * and the loop must not run on the UI thread, because it blocks that thread and the queued logon
 * never runs.
 */
using System;
using System.Windows.Forms;
using CalroVex.XmlRpc;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using CalroVex.XmlRpc.BaseInterface;
namespace CalroVex.ThermalGeneral
{
    public class NGBootWatcher
    {
        /// <summary>
        /// Reboot progress states in the order the polling loop advances through them.
        /// </summary>
        public enum DSCSTATES
        {
            WaitingForReboot = 0,
            WaitingForOS,
            WaitingForINST,
            Online

        }
        IPAddress instrumentAddress = IPAddress.Any;
        DSCSTATES currentState = DSCSTATES.WaitingForReboot;
        /// <summary>
        /// Limits the 8080/8081 port swap to one attempt per watcher, so a persistent serial
        /// mismatch then reaches Online instead of flipping ports forever.
        /// </summary>
        private bool checkedOtherInsturment;
        private delegate void UIThreadLogonCallback();
        /// <summary>
        /// Stays true from queuing a logon until UIThreadLogon finishes, so the loop never queues a
        /// second logon while one is pending.
        /// </summary>
        private bool InvokingUIThreadLogin;
        public Form ParentForm { get; set; }
        public NGBootWatcher()
        {
            CurrentState = DSCSTATES.WaitingForReboot;
        }

        public DSCSTATES CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                currentState = value;
            }
        }
        public bool InstRunning
        {
            get;
            set;
        }
        public InstStartupInfo Startup { get; set; }
        private void UIThreadLogon()
        {
            InvokingUIThreadLogin = true;
            try
            {


                TALoginReplyStruct logonReply = TAXmlRpcProxyBase.ConnectToInstrument(Startup, typeof(TAXmlRpcProxyBase), new string[] { }, XmlRpcCallbackEvents.subscribedEventNameList.ToArray(), true, true, true);

                // The session is only a probe: it is logged out at once, and the serial number
                // decides the outcome. An empty serial leaves the state unchanged, so the loop
                // tries again.
                if (logonReply != null && logonReply.sessionID != string.Empty)
                {
                    TAXmlRpcProxyBase.LogoutFromInstrument(Startup.GetUrl());
                    if (!string.IsNullOrEmpty(logonReply.serialNo))
                    {
                        if (string.Compare(Startup.InstSerial, logonReply.serialNo, StringComparison.OrdinalIgnoreCase) != 0
                            && !checkedOtherInsturment)
                        {
                            checkedOtherInsturment = true;
                            // A different serial suggests another instrument on this port, so the
                            // other of the two ports is tried on the next pass.
                            Startup.InstPortNo = Startup.InstPortNo == 8080 ? 8081 : 8080;
                        }
                        else
                        {
                            CurrentState = DSCSTATES.Online;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            finally
            {
                InvokingUIThreadLogin = false;
            }
        }

        public void UpdateRebootStatus()
        {
            while (CurrentState != DSCSTATES.Online)
            {

                // Pinging happens in every state before WaitingForINST, after a 20-second pause.
                if (CurrentState != DSCSTATES.WaitingForINST)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(20));
                    PingOptions options = new PingOptions(128, true);
                    Ping ping = new Ping();
                    byte[] buffer = new byte[32];
                    try
                    {
                        PingReply replay = ping.Send(Startup.InstDotIP, 1000, buffer, options);
                        // It takes two passes to reach WaitingForINST: any result first sets
                        // WaitingForOS, and only a later successful ping advances. A ping that
                        // throws leaves the state as it was.
                        if (replay != null && replay.Status == IPStatus.Success && currentState == DSCSTATES.WaitingForOS)
                        {
                            currentState = DSCSTATES.WaitingForINST;

                        }
                        else
                        {
                            currentState = DSCSTATES.WaitingForOS;
                        }

                    }
                    catch
                    {
                    }
                    finally
                    {
                        ping.Dispose();
                    }
                }
                if (CurrentState == DSCSTATES.WaitingForINST)
                {
                    try
                    {
                        // InstOffline is cleared only for the endpoint lookup and is restored in
                        // the finally, even when the lookup throws.
                        Startup.InstOffline = false;
                        EndpointTestStru testEndpoint;
                        try
                        {
                            testEndpoint = BrivoTo.GetEndpointIPsByUrl(Startup.GetUrl());
                        }
                        finally
                        {
                            Startup.InstOffline = true;
                        }
                        // An unresolved endpoint or a logon still pending waits 15 seconds and
                        // restarts the loop without pinging again.
                        if (testEndpoint.RemoteIp == null || InvokingUIThreadLogin)
                        {
                            Thread.Sleep(15000);// try 15 seconds
                            continue;
                        }
                        if (testEndpoint.RemoteIp != null)
                            Thread.Sleep(25000);
                        // Set before BeginInvoke so that the next pass sees the logon as pending
                        // before the UI thread has run it.
                        InvokingUIThreadLogin = true;
                        UIThreadLogonCallback uithreadLogon = new UIThreadLogonCallback(UIThreadLogon);
                        ParentForm.BeginInvoke(uithreadLogon);
                    }

                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }
        }
    }
}
