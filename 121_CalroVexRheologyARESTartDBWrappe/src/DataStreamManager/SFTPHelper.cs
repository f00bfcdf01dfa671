/*
 * Wraps one SSH.NET SftpClient around a single remote path. The caller connects and sets
 * FileNameRemote, then checks the file exists by listing its parent directory, reads its size from
 * the file attributes, copies the whole file to a local path, or opens a read stream and pulls
 * chunks at chosen offsets. The open stream is the only state OpenRemoteFile and ReadOffset share,
 * so OpenRemoteFile must succeed before ReadOffset returns data. Open, read and copy failures are
 * printed to debug output and come back as false or zero, while Connect, CheckFileRemoteExists and
 * GetFileLength let exceptions through.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    internal class SFTPHelper
    {
        /// <summary>
        /// Built once in the constructor and reused across Connect and Disconnect, so one helper
        /// can reconnect to the same host.
        /// </summary>
        private readonly SftpClient sftp;
        /// <summary>
        /// Set only by a successful OpenRemoteFile and read only by ReadOffset.
        /// </summary>
        private SftpFileStream fileStream;

        internal SFTPHelper(string hostname, int hostport, string username, string password)
        {
            HostName = hostname;
            Port = hostport;
            Username = username;
            Password = password;
            sftp = new SftpClient(HostName, Username, Password);
            sftp.ErrorOccurred += Sftp_ErrorOccurred;
        }

        private void Sftp_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
        }

        private string HostName { get; set; }
        private string Password { get; set; }
        private string Username { get; set; }
        private int Port { get; set; }
        /// <summary>
        /// Must be set before any method below is called. Each method reads it again, so changing
        /// it sends later calls to the new path, though a stream that is already open keeps its
        /// file.
        /// </summary>
        internal string FileNameRemote { get; set; }

        internal bool Connect()
        {
            // Exceptions from a failed connect propagate; the return value is IsConnected after
            // the attempt.
            sftp.Connect();
            return sftp.IsConnected;
        }

        internal bool IsConnected()
        {
            return sftp.IsConnected;
        }

        internal void Disconnect()
        {
            sftp.Disconnect();
        }

        public bool CheckFileRemoteExists()
        {
            // Without a connection this returns false instead of listing.
            if (!sftp.IsConnected) return false;

            //Replace \\ by / to meet Unix path seperator
            string Str_CurrDirectoryOfFileNameRemote = Path.GetDirectoryName(FileNameRemote).Replace("\\", "/");
            string Str_CurrFileNameOfFileNameRemote = Path.GetFileName(FileNameRemote);
            // For example "/media/a/b.bin" gives directory "/media/a" (once Windows backslashes
            // become slashes) and name "b.bin"; the name match is exact and case-sensitive.
            var files = sftp.ListDirectory(Str_CurrDirectoryOfFileNameRemote);
            foreach (var file in files)
            {
                if (Str_CurrFileNameOfFileNameRemote == file.Name) return true;
            }

            return false;
        }

        internal bool OpenRemoteFile()
        {
            bool ret = false;
            try
            {
                ISftpFile file = this.sftp.Get(FileNameRemote);
                // Opens the stream ReadOffset uses; if the lookup or the open throws, fileStream
                // is left as it was and false is returned after a debug print.
                fileStream = sftp.OpenRead(FileNameRemote);
                ret = true;
            }
            catch (Exception exp)
            {
                Debug.Print(exp.Message);
            }

            return ret;
        }

        internal long GetFileLength()
        {
            // Asks the server for attributes on every call; this needs a connection but no open
            // stream.
            long flength = this.sftp.GetAttributes(FileNameRemote).Size;
            return flength;
        }

        /// <summary>
        /// Reads up to numberOfBytes bytes of the open remote file, beginning at the given fileOffset, into buffer.
        /// Returns the number of bytes read.
        /// </summary>
        internal long ReadOffset(long fileOffset, long numberOfBytes, byte[] buffer)
        {
            long bytesRead = 0;
            // buffer must have room for numberOfBytes bytes from index 0; one Read may return
            // fewer bytes than asked, for example near the end of the file.
            int nob = (int)numberOfBytes;
            try
            {
                // Seeking on every call lets chunks be read in any order; with no open stream the
                // exception is caught and 0 is returned.
                this.fileStream.Position = fileOffset;
                bytesRead = fileStream.Read(buffer, 0, nob);
            }
            catch (Exception exp)
            {
                Debug.Print(exp.Message);
            }
            return bytesRead;
        }

        internal bool CopyRemoteFile(string destFileName)
        {
            long flength = this.sftp.GetAttributes(FileNameRemote).Size;
            Stopwatch sw = Stopwatch.StartNew();
            // FileMode.Create truncates an existing destination before the download starts, so a
            // failed download returns false and leaves an empty or partial file.
            using (FileStream fs = new FileStream(destFileName, FileMode.Create))
            {
                try
                {
                    sftp.DownloadFile(FileNameRemote, fs);
                    return true;
                }
                catch(Exception exp)
                {
                    Debug.Print(exp.Message);
                    return false;
                }    

            }
        }
    }
}
