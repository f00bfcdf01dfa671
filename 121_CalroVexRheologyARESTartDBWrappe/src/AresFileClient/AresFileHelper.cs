using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient
{
    /// <summary>
    /// This class enables executable request of ares specific files in various ways: <para/>
    /// <list type="number">
    /// <item>
    /// <term>Fetch</term>
    /// <description>Direct byte fetch (good for large files)</description>
    /// </item>
    /// <item>
    /// <term>FetchString</term>
    /// <description>Use of fetch option by converting byte stream back to string (good for current (i.e. TDB) files) </description>
    /// </item>
    /// <item>
    /// <term>FetchMulti</term>
    /// <description> "Multi" refers to the method of consecutive smaller buffer fetches rather than one direct fetch - This is mainly for fallback if a fetch fails with the main fetch method</description>
    /// </item>
    /// </list>
    /// </summary>
    public class AresFileHelper
    {
        // port
        private const int port = 38000;

        // * PUBLIC METHODS FOR EXECUTING SPECIFIC FILE FETCHES * //
        /// <summary>
        /// Fetch pulls a remote file and writes it to the target file.
        /// </summary>
        /// <param name="serverId">IP addr of ares instrument</param>
        /// <param name="ident">Ident number reference to remote file location</param>
        /// <param name="targetFileName">File name for downloaded file on local computer</param>
        /// <param name="cancellationToken">token provision</param>
        public static FileStatusCode Fetch(string serverId, FileIdent ident,  string targetFileName,
            CancellationToken cancellationToken)
        {
            var client = new AresFileClient(serverId, port);
            var data = (byte[])null;
            var (found, length) = client.QueryFileSize((uint)ident, ref data, cancellationToken);

            if (length != 0)
            {
                var sz = MemoryMarshal.Cast<byte, ulong>(data)[0];
                var sw = Stopwatch.StartNew();
                data = null;
                var ret = client.DownloadFileSegment((uint)ident, 0u, (uint)sz, ref data, cancellationToken);
                found = ret.found;
                length = ret.payloadSize;
                if (length != 0)
                {
                    // data is present
                    // write to file
                    try
                    {
                        using (var stream = new FileStream(targetFileName, FileMode.Create, FileAccess.Write))
                        {
                            stream.Write(data, 0, data.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Print(ex.ToString());
                        return FileStatusCode.LOCAL_FILE;
                    }

                    var dt = sw.Elapsed.TotalSeconds;
                    var rate = length / 1e6 / dt;
                    Debug.Print("[Fetch]: END download at {0}MBps", rate);
                    return FileStatusCode.SUCCESS;
                }
            }
            return FileStatusCode.MISC_FAIL;
        }
        
        /// <summary>
        /// FetchString pulls a remote file and returns to the out string text.
        /// </summary>
        /// <param name="serverId">IP addr of ares instrument</param>
        /// <param name="ident">Ident number reference to remote file location</param>
        /// <param name="cancellationToken">token provision</param>
        /// <param name="text">output string of file</param>
        public static FileStatusCode FetchString(string serverId, FileIdent ident, out string text,
            CancellationToken cancellationToken)
        {
            var client = new AresFileClient(serverId, port);
            text = String.Empty;
            var data = (byte[]) null;
            var (found, length) = client.QueryFileSize((uint) ident, ref data,
                cancellationToken);

            if (length != 0)
            {
                var sz = MemoryMarshal.Cast<byte, ulong>(data)[0];

                var sw = Stopwatch.StartNew();
                data = null;
                var ret = client.DownloadFileSegment((uint)ident, 0u, (uint) sz, ref data, cancellationToken);
                found = ret.found;
                length = ret.payloadSize;
                if (length != 0)
                {
                    // data is present           
                    // transfer to text
                    try
                    {
                        text = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    }
                    catch (Exception ex)
                    {
                        Debug.Print(ex.ToString());
                        return FileStatusCode.LOCAL_FILE;
                    }

                    var dt = sw.Elapsed.TotalSeconds;
                    var rate = length / 1e6 / dt;
                    Debug.Print("[Fetch String]: END download at {0}MBps", rate);
                    return FileStatusCode.SUCCESS;
                }
            }
            return FileStatusCode.MISC_FAIL;
        }
        
        /// <summary>
        /// FetchMulti pulls a remote file into the target file and buffer <para/>
        /// Note - available fallback for issues with other fetch methods and useful for truncated file reads from directory
        /// </summary>
        /// <param name="serverId">IP addr of ares instrument</param>
        /// <param name="ident">Ident number reference to remote file location</param>
        /// <param name="targetFileName">File name for downloaded file on local computer</param>
        /// <param name="cancellationToken">token provision</param>
        public static FileStatusCode FetchMulti(string serverId, FileIdent ident, string targetFileName,
            CancellationToken cancellationToken)
        {
            var client = new AresFileClient(serverId, port);
            if (File.Exists(targetFileName)) File.Delete(targetFileName);
            var data = (byte[])null;
            var (found, length) = client.QueryFileSize((uint)ident, ref data, cancellationToken);

            if (length != 0)
            {
                var totalBytes = MemoryMarshal.Cast<byte, ulong>(data)[0];
                var index = 0;
                var sizeRemaining = (int)totalBytes;
                var sw = Stopwatch.StartNew();
                var fileMode = FileMode.Create;
                var totalRead = (ulong)0;
                try
                {
                    while (index < (int)totalBytes && totalBytes > totalRead)
                    {
                        data = null;
                        var ret = client.DownloadFileSegment((uint)ident, (uint)index,
                            (uint)sizeRemaining, ref data, cancellationToken);
                        found = ret.found;
                        length = ret.payloadSize;
                        totalRead += length;
                        if (length != 0)
                        {
                            using (var stream = new FileStream(targetFileName, fileMode, FileAccess.Write))
                            {
                                if (fileMode == FileMode.Append)
                                {
                                    stream.Seek(0, SeekOrigin.End);
                                }
                                stream.Write(data, 0, data.Length);
                                index += data.Length;
                                sizeRemaining -= data.Length;
                                stream.Flush();
                            }
                            fileMode = FileMode.Append;
                        }
                        else
                        {
                            return FileStatusCode.MISC_FAIL;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Print(ex.ToString());
                    return FileStatusCode.MISC_FAIL;
                }
                data = null;
                return FileStatusCode.SUCCESS;
            }
            return FileStatusCode.MISC_FAIL;
        }
    }
}
