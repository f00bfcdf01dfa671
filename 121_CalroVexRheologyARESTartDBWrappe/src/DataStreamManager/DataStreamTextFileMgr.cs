using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// A class to manage retrieval if a downloaded text file
    /// </summary>
    internal class DataStreamTextFileMgr
    {
        private const string username = "root";
        private const string password = "";
        private const int port = 22;
        private readonly string readFileName;
        private readonly string hostName;
        private readonly string walkFileName;
        private readonly DataChannel channelId;
        private NativeReadWriter? nrw;

        /// <summary>
        /// Construct for the host and channel
        /// </summary>
        /// <param name="hostName">The host</param>
        /// <param name="channel">The channel</param>
        public DataStreamTextFileMgr(string hostName, DataChannel channel)
        {
            channelId = channel;
            this.hostName = hostName;
            string tempDir = Path.GetTempPath();
            readFileName = Path.Combine(tempDir, channel == DataChannel.One ? "stream1Trios.tdb" : "stream2Trios.tdb");
            walkFileName = Path.Combine(tempDir, channel == DataChannel.One ? "stream1Trios.txt" : "stream2Trios.txt");
        }

        public async Task RunAsync()
        {
            try
            {
                CancellationTokenSource cancel = new CancellationTokenSource();
                nrw = new NativeReadWriter(readFileName, cancel);
                RemoteFileState copyState = RemoteFileState.Unknown;
                RemoteFileState walkState = RemoteFileState.Unknown;

                // Read and process the temp file as it is being written
                DataStreamRemoteCopy writer = new DataStreamRemoteCopy(hostName, channelId, username, password, port);
                DataStreamTextFileWalker walker  = new DataStreamTextFileWalker(nrw);

                // Run the reader in a reader thread
                _ = Task.Run(() =>
                    {
                        copyState = writer.ReadRemote(nrw, cancel).Result;
                    });

                await Task.Run(() =>
                {
                    walkState = walker.WalkData(walkFileName).Result;
                });

                // Kill the writer as soon as possible
                cancel.Cancel();
                await Task.Delay(1000);
            }
            catch (Exception _)
            {
                throw;
            }
            finally
            {
                nrw?.Dispose();
                nrw = null;
            }
            return;
        }

        public async Task RunAsync(IResultsFile resultsOnline)
        {
            try
            {
                CancellationTokenSource cancel = new CancellationTokenSource();
                nrw = new NativeReadWriter(readFileName, cancel);
                RemoteFileState copyState = RemoteFileState.Unknown;
                RemoteFileState walkState = RemoteFileState.Unknown;

                // Read and process the temp file as it is being written
                DataStreamRemoteCopy writer = new DataStreamRemoteCopy(hostName, channelId, username, password, port);
                DataStreamResultsFileWalker walker = new DataStreamResultsFileWalker(nrw, channelId, resultsOnline);

                // Run the reader in a reader thread
                _ = Task.Run(() =>
                {
                    copyState = writer.ReadRemote(nrw, cancel).Result;
                });

                await Task.Run(() =>
                {
                    walkState = walker.WalkData().Result;
                });

                // Kill the writer as soon as possible
                cancel.Cancel();
                await Task.Delay(1000);
            }
            catch (Exception _)
            {
                throw;
            }
            finally
            {
                nrw?.Dispose();
                nrw = null;
            }
            return;
        }

        public bool Cancel()
        {
            return nrw!.SetCancel();
        }
    }
}
