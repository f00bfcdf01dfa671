/*
 * Copies one channel's stream file from the remote device over SFTP into a local file. It polls
 * once per second and appends only the bytes past what it has already copied. ReadRemote runs a
 * state machine: Idle connects and waits for the remote file to exist, Open opens it, and Reading
 * re-reads the file length and pulls the new tail through doRead into the shared ReadBuffer. Each
 * chunk is passed to a RecordValidator that holds the same buffer, then appended to the
 * NativeReadWriter. The loop ends only on cancellation or an exception.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Security.Cryptography;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public  class DataStreamRemoteCopy
    {
        private readonly SFTPHelper sftp;

        /// <summary>
        /// Caps a single read. Every pass of the loop also waits PollTime (1000 ms), so copying
        /// moves at most about MaxReadSize bytes per poll, roughly 2,000,000 bytes per second.
        /// </summary>
        const long MaxReadSize = 2000000;
        const int PollTime = 1000;
        /// <summary>
        /// Sized above MaxReadSize so a full read always fits. The same array is handed to
        /// RecordValidator, which therefore sees each chunk just read.
        /// </summary>
        private readonly byte[] ReadBuffer = new byte[2000000 + 0x400];
        /// <summary>
        /// Remote offset copied so far. Because it is a field, it carries over between calls of
        /// ReadRemote on one instance.
        /// </summary>
        private long currentOffset = 0;
        private readonly DataChannel channelId;
        private RecordValidator recordValidator;
        private bool verbose = false;

        public DataStreamRemoteCopy(string hostName, DataChannel channel, string username, string password, int port)
        {
            channelId = channel;
            string FileNameRemote = (channelId == DataChannel.One ? "/media/mmcblk1p1/stream1Data.bin" : "/media/mmcblk1p1/stream2Data.bin");
            sftp = new SFTPHelper(hostName, port, username, password);
            sftp.FileNameRemote = FileNameRemote;
            recordValidator = new RecordValidator(channelId, ReadBuffer);

        }


        public async Task<RemoteFileState> ReadRemote(NativeReadWriter writer, CancellationTokenSource cancel)   
        {
            var state = RemoteFileState.Idle;
            long currentLength = 0;

            int failCnt = 0;
            // Marks the stream as running. The walkers reading the local file pause two seconds
            // per record while the sentinel is in any other state.
            writer.Sentinel.SetRun();
            try
            {
                while (true)
                {
                    if (cancel.IsCancellationRequested)
                        break;
                    if (state == RemoteFileState.Idle)
                    {
                        if (!sftp.IsConnected()) sftp.Connect();
                        if (sftp.CheckFileRemoteExists()) state = RemoteFileState.Open;
                        else
                        {
                        }
                    }
                    else if (state == RemoteFileState.Open)
                    {
                        if (sftp.OpenRemoteFile())
                        {
                            currentLength = sftp.GetFileLength();
                            state = RemoteFileState.Reading;
                        }
                    }
                    else if (state == RemoteFileState.Reading)
                    {
                        currentLength = sftp.GetFileLength();
                        if (currentOffset < currentLength)
                        {
                            var pendingData = (currentLength - currentOffset);
                            long bytesRead = 0;
                            currentOffset = doRead(currentOffset, currentLength, out bytesRead);
                            recordValidator.Validate(bytesRead);
                            writer.AppendContents(bytesRead, ReadBuffer);
                        }
                    }
                    else
                        failCnt++;
                    await Task.Delay(PollTime);

                }
            }
            catch (DataStreamException de)
            {
                state = RemoteFileState.Error;
            }
            catch (Exception e)
            {
                state = RemoteFileState.Error;
            }
            // Closed replaces any state but Error whenever a live connection is dropped here, so
            // callers still see Error when the loop ended on an exception.
            if (sftp.IsConnected())
            {
                sftp.Disconnect();
                if (state != RemoteFileState.Error) state = RemoteFileState.Closed;
            }
            return state;
        }


        /// <summary>
        /// Reads from lastOffset toward length, capped at MaxReadSize, and returns the new offset
        /// from the count actually read. Example: offset 0 and length 5,000,000 read 2,000,000
        /// bytes and return 2,000,000. A short read returns a smaller offset, so the next poll
        /// resumes from there.
        /// </summary>
        private long doRead(long lastOffset, long length, out long bytesRead)
        {
            long bytesToRead = length - lastOffset;
            if (bytesToRead > MaxReadSize) bytesToRead = MaxReadSize;

            bytesRead = sftp.ReadOffset(lastOffset, bytesToRead, ReadBuffer);
            long offset = (lastOffset + bytesRead);
            return offset;

        }

        private long handleReRead(long reReadOffset)
        {
            var fileLen = sftp.GetFileLength();
            var rereadLength = (fileLen - reReadOffset);
            return reReadOffset;
        }

        private bool validateBuffer(long bytesToCheck)
        {
            return true;
        }


    }
}
