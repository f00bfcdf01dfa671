using System;
using System.IO;
using Renci.SshNet;

namespace CalroVex.Rheology.ARES
{
    /// <summary>
    /// SFTP connection to the instrument's SSH server, for copying data files from it.
    /// </summary>
    public class SFTPConnector
    {
        /// <summary>
        /// The SFTP client; callers connect it before copying.
        /// </summary>
        public SftpClient Client { get; }

        public SFTPConnector(string host, int port, string username, string password)
        {
            Client = new SftpClient(host, port, username, password);
        }

        /// <summary>
        /// Copies a remote file to a local file, reporting the bytes downloaded so far to progress.
        /// </summary>
        public void CopyFile2(string remoteFile, string localFile, Action<ulong> progress = null)
        {
            using (FileStream fs = File.Create(localFile))
            {
                Client.DownloadFile(remoteFile, fs, progress);
            }
        }

        /// <summary>
        /// Disconnects and releases the client.
        /// </summary>
        public void CloseConnector()
        {
            if (Client.IsConnected)
                Client.Disconnect();
            Client.Dispose();
        }
    }
}
