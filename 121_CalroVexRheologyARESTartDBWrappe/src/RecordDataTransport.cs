using System;
using System.Diagnostics;
using System.IO;
using CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Reads raw data records of one data channel (0 or 1) by file offset: from the instrument's
    /// stream file over SFTP, or from a local copy of it.
    /// </summary>
    internal class RecordDataTransport
    {
        // The same account and stream files the data stream copy uses.
        private const string username = "root";
        private const string password = "";
        private const int port = 22;

        private readonly SFTPHelper sftp;
        private readonly object sync = new object();
        private bool fileOpen;

        public RecordDataTransport(string hostName, int channel)
        {
            sftp = new SFTPHelper(hostName, port, username, password);
            sftp.FileNameRemote = (channel == 0 ? "/media/mmcblk1p1/stream1Data.bin" : "/media/mmcblk1p1/stream2Data.bin");
        }

        private bool connect()
        {
            if (!sftp.IsConnected())
            {
                fileOpen = false;
                if (!sftp.Connect())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads up to length bytes (no more than the buffer holds) of the remote stream file from
        /// offset into buf; returns the number of bytes read, 0 when the file cannot be read.
        /// </summary>
        public int GetData(long offset, long length, byte[] buf)
        {
            lock (sync)
            {
                try
                {
                    if (!connect())
                        return 0;
                    if (!fileOpen)
                        fileOpen = sftp.OpenRemoteFile();
                    if (!fileOpen)
                        return 0;
                    return (int)sftp.ReadOffset(offset, Math.Min(length, buf.Length), buf);
                }
                catch (Exception exp)
                {
                    Debug.Print(exp.Message);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Reads up to length bytes of the local stream file localFileName from offset into buf;
        /// returns the number of bytes read, 0 when the file cannot be read.
        /// </summary>
        public int GetDataLocal(string localFileName, int channel, long offset, long length, byte[] buf)
        {
            try
            {
                using (FileStream fs = new FileStream(localFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fs.Position = offset;
                    return fs.Read(buf, 0, (int)Math.Min(length, buf.Length));
                }
            }
            catch (Exception exp)
            {
                Debug.Print(exp.Message);
                return 0;
            }
        }

        /// <summary>The current length of the remote stream file, 0 when it cannot be read.</summary>
        public long GetFileLength()
        {
            lock (sync)
            {
                try
                {
                    if (!connect())
                        return 0;
                    return sftp.GetFileLength();
                }
                catch (Exception exp)
                {
                    Debug.Print(exp.Message);
                    return 0;
                }
            }
        }
    }
}
