/*
 * Runs the copy of one channel's remote stream file into a per-channel file in the temp folder.
 * RunAsync opens that local file through a NativeReadWriter that shares a cancellation source with
 * the copier. It runs DataStreamRemoteCopy.ReadRemote on a pool thread until that ends, then
 * cancels, waits one second and disposes the file. Cancel stops a running copy through the same
 * NativeReadWriter.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Renci.SshNet;
using System.Threading;


using Newtonsoft.Json;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.General;



namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    class DataStreamResultsFileMgr
    {
        private readonly string readFileName;
        private readonly string hostName;
        private NativeReadWriter nrw;
        private readonly DataChannel channelId;

        private const string username = "root";
        private const string password = "";
        private const int port = 22;

        public DataStreamResultsFileMgr(string hostName, DataChannel channel)
        {
            channelId = channel;
            this.hostName = hostName;
            string curRoot1 = Path.GetTempPath();
            // The file goes under the temp path.
            readFileName = Path.Combine(curRoot1, (channel == DataChannel.One ? "stream1Data.tdb" : "stream2Data.tdb"));
         }


        public async Task RunAsync()
        {
            var cancel = new CancellationTokenSource();
            nrw = new NativeReadWriter(readFileName, cancel);

            var copyState = RemoteFileState.Unknown;
            var walkState = RemoteFileState.Unknown;

            var writer = new DataStreamRemoteCopy(hostName, channelId, username, password, port);
            var walker = new DataStreamTextFileWalker(nrw);

            // Blocking on Result inside Task.Run keeps the wait off the caller's thread. The
            // copier returns only after Cancel() or an exception.
            await Task.Run(() => { copyState = writer.ReadRemote(nrw, cancel).Result; });

            // Cancel follows once the copy has ended, on its own or through Cancel().
            cancel.Cancel();
            await Task.Delay(1000);
            // The handle is closed after a one-second grace period once the copy task has ended.
            nrw.Dispose();
            nrw = null;
        }

        /// <summary>
        /// Runs the same copy sequence as the parameterless overload.
        /// </summary>
        public async Task RunAsync(IResultsFile resultsOnline)
        {
            var cancel = new CancellationTokenSource();
            nrw = new NativeReadWriter(readFileName, cancel);

            var copyState = RemoteFileState.Unknown;
            var walkState = RemoteFileState.Unknown;

            var writer = new DataStreamRemoteCopy(hostName, channelId, username, password, port);
            var walker = new DataStreamTextFileWalker(nrw);

            await Task.Run(() => { copyState = writer.ReadRemote(nrw, cancel).Result; });

            cancel.Cancel();
            await Task.Delay(1000);
            nrw.Dispose();
            nrw = null;
        }

        /// <summary>
        /// Valid only while RunAsync is running. nrw is null before it starts and after it ends, so
        /// a call at those times throws NullReferenceException. Returns true only for the first
        /// cancel.
        /// </summary>
        public bool Cancel()
        {
            var ret = nrw.SetCancel();
            return ret;
        }


    }
}
