/*
 * Wraps a blocking TCP socket for a command protocol whose lines end in carriage returns, and also
 * supports fixed-length binary reads. Received bytes pile up in rxbuf, which ReceiveLine,
 * ReceiveFixed and Flush share, so bytes left over from one read are served first by the next.
 * Commands go out through TxLine and are answered with a status line expected to read "OK". Reads
 * poll the socket with short timeouts until their own deadline passes, then return an empty result
 * instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CalroVex.Rheology.AR.ArTransientExtended
{
    public class SimpleArComms : IDisposable
    {
        private const int SLEEPTIME = 5;
        private const int SOCKBUFSIZE = 4096;
        private const int STATUSTIMEOUT = 2000;
        private const int DEFAULT_PORT = 20012;
        private readonly string ip;
        private readonly int port;
        private readonly Socket sock;
        private byte[] rxbuf;
        private bool disposedValue;

        public SimpleArComms(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
            this.sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            this.sock.Connect(ip, port);
            this.sock.Blocking = true;
            // The 50 ms receive timeout makes Receive throw when no data arrives. The read loops
            // swallow that exception and keep polling until their own deadline.
            this.sock.ReceiveTimeout = 50;
            this.rxbuf = new byte[0];
        }

        public SimpleArComms(string ip)
            : this(ip, DEFAULT_PORT)
        {

        }


        public void TxBytes(byte[] data)
        {
            this.sock.Send(data);
        }

        public string SendCommandAndGetStatus(string data)
        {
            this.TxLine(data);
            string status = this.ReceiveLine(STATUSTIMEOUT);
            // A status other than "OK", including the empty string from a timeout, is only
            // printed; it is still returned for the caller to handle.
            if (status != "OK")
            {
                Console.WriteLine(status + " : " + data);
            }
            return status;
        }

        public string SendCommandAndReceiveLine(string data, int timeout)
        {
            // The status line is consumed first, so the caller receives the line that follows it.
            this.SendCommandAndGetStatus(data);
            return this.ReceiveLine(timeout);
        }

        public void TxLine(string data)
        {
            // Each command ends with CR (byte 13), the same byte ReceiveLine splits on.
            string data2 = data + "\r";
            byte[] send = Encoding.UTF8.GetBytes(data2);
            this.sock.Send(send);
        }

        public string ReceiveLine(int timeout)
        {
            // A complete line already in the buffer is returned without touching the socket. The
            // CR is dropped and the rest stays buffered; e.g. "OK\r12\r" yields "OK" and leaves
            // "12\r".
            int nextNewLine = Array.IndexOf(this.rxbuf, (byte)13);
            if (nextNewLine >= 0)
            {
                string res = Encoding.UTF8.GetString(this.rxbuf, 0, nextNewLine);
                this.rxbuf = this.rxbuf.Skip(nextNewLine + 1).ToArray();
                return res;
            }
            DateTime now = DateTime.Now;
            // With a timeout of zero or less the loop never runs, so only an already-buffered line
            // can be returned.
            while ((DateTime.Now - now).TotalMilliseconds < timeout && timeout > 0)
            {
                try
                {
                    byte[] buf = new byte[SOCKBUFSIZE];
                    int read = this.sock.Receive(buf);
                    if (read > 0)
                    {
                        this.rxbuf = Combine(this.rxbuf, buf.Take(read).ToArray());
                    }
                }
                catch
                {
                }
                nextNewLine = Array.IndexOf(this.rxbuf, (byte)13);
                if (nextNewLine >= 0)
                {
                    string res = Encoding.UTF8.GetString(this.rxbuf, 0, nextNewLine);
                    this.rxbuf = this.rxbuf.Skip(nextNewLine + 1).ToArray();
                    return res;
                }
                Thread.Sleep(SLEEPTIME);
            }
            // On timeout any partial line stays in rxbuf for a later call, and an empty string is
            // returned.
            Console.WriteLine(string.Format("Timeout: {0} ms, Expected: {1} ms",
                (DateTime.Now - now).TotalMilliseconds, timeout));
            return string.Empty;
        }

        public byte[] ReceiveFixed(int length, int timeout)
        {
            DateTime now = DateTime.Now;
            // Exactly length bytes are taken when enough are buffered, and any surplus stays for
            // the next record.
            if (this.rxbuf.Length >= length)
            {
                byte[] buffered = this.rxbuf.Take(length).ToArray();
                this.rxbuf = this.rxbuf.Skip(length).ToArray();
                return buffered;
            }
            while ((DateTime.Now - now).TotalMilliseconds < timeout && timeout > 0)
            {
                try
                {
                    byte[] buf = new byte[SOCKBUFSIZE];
                    int read = this.sock.Receive(buf);
                    if (read > 0)
                    {
                        this.rxbuf = Combine(this.rxbuf, buf.Take(read).ToArray());
                    }
                }
                catch
                {
                }
                if (this.rxbuf.Length >= length)
                {
                    byte[] ret = this.rxbuf.Take(length).ToArray();
                    this.rxbuf = this.rxbuf.Skip(length).ToArray();
                    return ret;
                }
                Thread.Sleep(SLEEPTIME);
            }
            // Short data stays buffered and an empty array is returned, so a record split across
            // packets completes on a later call.
            return new byte[0];
        }

        public void Close()
        {
            this.sock.Close();
        }

        public void Flush(int timewait)
        {
            // A bare CR goes out, everything received for timewait ms is discarded, and rxbuf is
            // then cleared so no stale bytes reach the next read.
            this.TxLine(string.Empty);
            DateTime now = DateTime.Now;
            while ((DateTime.Now - now).TotalMilliseconds < timewait)
            {
                try
                {
                    byte[] buf = new byte[SOCKBUFSIZE];
                    this.sock.Receive(buf);
                }
                catch
                {
                }
            }
            this.rxbuf = new byte[0];
        }

        public void Ident(string id)
        {
            // Each query reads an OK status line and then the value line.
            string name = this.SendCommandAndReceiveLine("getname", STATUSTIMEOUT);
            string loc = this.SendCommandAndReceiveLine("getlocation", STATUSTIMEOUT);
            string ver = this.SendCommandAndReceiveLine("ver", STATUSTIMEOUT);
            Console.WriteLine();
            Console.WriteLine(id + " connected to:-");
            Console.WriteLine(string.Format("{0}:{1}", this.ip, this.port));
            Console.WriteLine(name + "@" + loc);
            Console.WriteLine("Version " + ver);
        }

        /// <summary>
        /// Returns a new array holding first followed by second; rxbuf is replaced with it for
        /// every received chunk.
        /// </summary>
        private static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue ensures repeated Dispose calls dispose the socket only once.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Dispose managed items
                    this.sock.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
