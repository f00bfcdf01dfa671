/*
 * Starts the per-channel stream managers and holds the Tart wrapper in a static property that the
 * text walker reads. RunAsync() runs channel one only. The overload taking a results file runs
 * channels one and two concurrently and completes when both have finished. CancelAsync cancels
 * whichever managers were created and then waits one second.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces;
using System.Security.Permissions;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public class DualStreamManager
    {

        DataStreamTextFileMgr dm1;
        DataStreamTextFileMgr dm2;
        private readonly string hostname;

        /// <summary>
        /// Static, so constructing another DualStreamManager replaces the wrapper for every walker
        /// in the process.
        /// </summary>
        private static ITartWrap _instance = null;

        public static ITartWrap TartInstance
        {
            get
            {
                return DualStreamManager._instance;
            }
            private set
            {
                DualStreamManager._instance = value;
            }
        }
        public DualStreamManager(ITartWrap tart)
        {
            DualStreamManager.TartInstance = tart;
            // ServerString becomes the host that every channel connects to.
            this.hostname = tart.ServerString;
            DataState = RemoteFileState.Unknown;
        }



        public RemoteFileState DataState { get; private set; }

        public async Task<bool> RunAsync()
        {
            dm1 = new DataStreamTextFileMgr(hostname, DataChannel.One);
            var channel1Task = dm1.RunAsync();
            // Awaits only channel one's task.
            await Task.WhenAll(new[] { channel1Task });

            return true;
        }
        public async Task<bool> RunAsync(IResultsFile resultsOnline)
        {
            dm1 = new DataStreamTextFileMgr(hostname, DataChannel.One);
            dm2 = new DataStreamTextFileMgr(hostname, DataChannel.Two);

            var channel1Task = dm1.RunAsync(resultsOnline);
            var channel2Task = dm2.RunAsync(resultsOnline);

            await Task.WhenAll(new[] { channel1Task, channel2Task });
            return true;
        }



        public async Task CancelAsync()
        {

            // Does nothing for channel one when no RunAsync has run, since dm1 is then null.
            var c1 = dm1?.Cancel();
            if (dm2 != null)
            {
                var c2 = dm2.Cancel();
            }
            await Task.Delay(1000);
        }

    }

}
