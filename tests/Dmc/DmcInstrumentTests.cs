using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using CalroVex.Stubs;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using Xunit;

namespace CalroVex.Tests.Dmc
{
    /// <summary>
    /// The DMC components program's jobs against the thermal instrument stand-in, through the
    /// XML-RPC library calls its main form and file transfer page make.
    /// </summary>
    public class DmcInstrumentTests : IClassFixture<DmcInstrumentTests.Connection>
    {
        public sealed class Connection : IDisposable
        {
            public readonly ThermalInstrumentStandIn Instrument = new ThermalInstrumentStandIn(FreePort(), Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            public readonly InstStartupInfo Startup = new InstStartupInfo { EnableCallback = true, InstOffline = false };
            public readonly TALoginReplyStruct Reply;

            public Connection()
            {
                RunAsProgram();
                Startup.SetIPnPortByUrlString("http://127.0.0.1:" + Instrument.Port + "/system.fileXfer");
                Reply = TAXmlRpcProxyBase.ConnectToInstrument(Startup, typeof(TAXmlRpcProxyBase),
                    new string[0], new[] { "Cell.Temperature", "serverTime" }, true, true, false);
            }

            public TAXmlRpcProxyBase Proxy { get { return TAXmlRpcProxyBase.ConnInfo[Startup.GetUrl()].Proxy; } }

            public void Dispose()
            {
                TAXmlRpcProxyBase.LogoutFromInstrument(Startup.GetUrl());
                Instrument.Dispose();
                Directory.Delete(Instrument.Folder, true);
            }
        }

        /// <summary>
        /// The proxy names its connection after the entry assembly, which a test's AppDomain lacks:
        /// an empty program is run in it first, as the starter runs the DMC program.
        /// </summary>
        internal static void RunAsProgram()
        {
            if (Assembly.GetEntryAssembly() != null)
                return;
            string name = "DmcHost" + Guid.NewGuid().ToString("N");
            AssemblyBuilder host = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Path.GetTempPath());
            TypeBuilder type = host.DefineDynamicModule(name, name + ".exe").DefineType("Host");
            MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            main.GetILGenerator().Emit(OpCodes.Ret);
            type.CreateType();
            host.SetEntryPoint(main);
            host.Save(name + ".exe");
            AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(Path.GetTempPath(), name + ".exe"));
            File.Delete(Path.Combine(Path.GetTempPath(), name + ".exe"));
        }

        private readonly Connection connection;

        public DmcInstrumentTests(Connection connection)
        {
            this.connection = connection;
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ConnectsBrowsesAndExecutesAMethod()
        {
            Assert.Equal(connection.Instrument.SerialNumber, connection.Reply.serialNo);
            Assert.Contains("Instrument.Heater.Power", connection.Proxy.system_methodList());
            Assert.Equal(new object[] { "double", "double volts", "double ohms" }, connection.Proxy.system_methodDefs("Instrument.Heater.Power"));
            Assert.Equal(36.0, connection.Proxy.InvokDynamicRemoteCall("Instrument.Heater.Power", typeof(double), true, false, 12.0, 4.0));
            string[] logLines = BrivoTo.FormateRawXmlString(connection.Proxy.RequestXmlContent, 4, ' ').Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Contains("<methodName>Instrument.Heater.Power</methodName>", logLines.Select(l => l.Trim()));
        }

        [Fact]
        public void TransfersAFileBothWays()
        {
            // An empty folder lists as no entries: the stand-in's root is emptied of its procedure
            // templates for the listing, as the file transfer page lists it.
            string templates = Path.Combine(connection.Instrument.Folder, "Procedures"), kept = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.Move(templates, kept);
            try
            {
                Assert.Empty((object[])connection.Proxy.InvokDynamicRemoteCall("system.commands.ls", typeof(TADirectoryEntry), false, false, "./"));
            }
            finally
            {
                Directory.Move(kept, templates);
            }

            byte[] made = Enumerable.Range(0, 300 * 1024).Select(i => (byte)(i * 7)).ToArray();
            Assert.True(connection.Proxy.system_saveFile("/made.bin", made.Take(128 * 1024).ToArray(), true, 0));
            Assert.True(connection.Proxy.system_saveFile("/made.bin", made.Skip(128 * 1024).ToArray(), true, 128 * 1024));

            object[] listing = (object[])connection.Proxy.InvokDynamicRemoteCall("system.commands.ls", typeof(TADirectoryEntry), false, false, "./");
            Assert.Equal(made.Length, listing.Cast<TADirectoryEntry>().Single(e => e.name == "made.bin").length);
            byte[] back = connection.Proxy.system_fileXfer("/made.bin", 0, made.Length + 1);
            Assert.Equal(made, back);
        }

        [Fact]
        public void ReceivesTheSubscribedNotification()
        {
            double received = double.NaN;
            ManualResetEvent noted = new ManualResetEvent(false);
            CallbackService.ServerNoteHandler handler = (sender, e) =>
            {
                if (e.NoteName == "Cell.Temperature") { received = BitConverter.ToDouble(e.Data, 0); noted.Set(); }
            };
            connection.Proxy.InvokDynamicRemoteCall("Instrument.Cell.SetPoint", typeof(double), false, false, 80.0);
            CallbackService.ServerNoteReceived += handler;
            try
            {
                Assert.True(noted.WaitOne(10000));
                Assert.Equal(80.0, received);
            }
            finally
            {
                CallbackService.ServerNoteReceived -= handler;
            }
        }

        [Fact]
        public void AWrongAddressFailsToConnect()
        {
            InstStartupInfo wrong = new InstStartupInfo { InstOffline = false };
            wrong.SetIPnPortByUrlString("http://127.0.0.1:" + FreePort() + "/system.fileXfer");
            Exception e = Assert.ThrowsAny<Exception>(() => TAXmlRpcProxyBase.ConnectToInstrument(wrong, typeof(TAXmlRpcProxyBase),
                new string[0], new string[0], true, true, false));
            Assert.Equal(TAXmlRpcProxyBase.INCORRECTINSTSERIALNUMBER, e.Message);
            Assert.IsType<SocketException>(e.InnerException.InnerException.InnerException);
        }
    }
}
