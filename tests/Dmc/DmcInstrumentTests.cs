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
        /// <summary>
        /// xUnit builds one instance for the class, hands it to each test's constructor, and
        /// disposes it after the last test.
        /// </summary>
        public sealed class Connection : IDisposable
        {
            public readonly ThermalInstrumentStandIn Instrument = new ThermalInstrumentStandIn(FreePort(), Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            public readonly InstStartupInfo Startup = new InstStartupInfo { EnableCallback = true, InstOffline = false };
            public readonly TALoginReplyStruct Reply;

            public Connection()
            {
                // Without an entry assembly the proxy cannot name its connection, so this must
                // come before ConnectToInstrument.
                RunAsProgram();
                // The address and port are taken from this URL, and the same URL keys the
                // connection table used by Proxy and by the logout.
                Startup.SetIPnPortByUrlString("http://127.0.0.1:" + Instrument.Port + "/system.fileXfer");
                Reply = TAXmlRpcProxyBase.ConnectToInstrument(Startup, typeof(TAXmlRpcProxyBase),
                    new string[0], new[] { "Cell.Temperature", "serverTime" }, true, true, false);
            }

            /// <summary>
            /// Looked up on every use from the shared ConnInfo table, under the key the login
            /// stored.
            /// </summary>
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
            // Once an entry assembly is present, later calls return here and do nothing.
            if (Assembly.GetEntryAssembly() != null)
                return;
            // The GUID keeps each generated name unique, so a saved file never clashes with one
            // from another run.
            string name = "DmcHost" + Guid.NewGuid().ToString("N");
            // Save access writes the assembly to disk in the temp folder, because ExecuteAssembly
            // loads it from a path.
            AssemblyBuilder host = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Path.GetTempPath());
            TypeBuilder type = host.DefineDynamicModule(name, name + ".exe").DefineType("Host");
            MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            // Main only returns. Executing it just makes the assembly run as the program.
            main.GetILGenerator().Emit(OpCodes.Ret);
            type.CreateType();
            host.SetEntryPoint(main);
            host.Save(name + ".exe");
            AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(Path.GetTempPath(), name + ".exe"));
            // The file is needed only while ExecuteAssembly runs.
            File.Delete(Path.Combine(Path.GetTempPath(), name + ".exe"));
        }

        private readonly Connection connection;

        public DmcInstrumentTests(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Port 0 lets the system pick an unused port. The listener is stopped straight away, and
        /// only the number is kept.
        /// </summary>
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
            // The definition lists the return type first, then each parameter.
            Assert.Equal(new object[] { "double", "double volts", "double ohms" }, connection.Proxy.system_methodDefs("Instrument.Heater.Power"));
            // 12 volts across 4 ohms gives 12² / 4 = 36 watts.
            Assert.Equal(36.0, connection.Proxy.InvokDynamicRemoteCall("Instrument.Heater.Power", typeof(double), true, false, 12.0, 4.0));
            // The logged request is reformatted with a four-space indent and split on CRLF. Lines
            // are trimmed below so the indentation does not affect the match.
            string[] logLines = BrivoTo.FormateRawXmlString(connection.Proxy.RequestXmlContent, 4, ' ').Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Contains("<methodName>Instrument.Heater.Power</methodName>", logLines.Select(l => l.Trim()));
        }

        [Fact]
        public void TransfersAFileBothWays()
        {
            // An empty folder lists as no entries: the stand-in's root is emptied of its procedure
            // templates for the listing, as the file transfer page lists it.
            string templates = Path.Combine(connection.Instrument.Folder, "Procedures"), kept = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The templates are moved out, not deleted, and the finally block moves them back even
            // if the listing assert fails.
            Directory.Move(templates, kept);
            try
            {
                Assert.Empty((object[])connection.Proxy.InvokDynamicRemoteCall("system.commands.ls", typeof(TADirectoryEntry), false, false, "./"));
            }
            finally
            {
                Directory.Move(kept, templates);
            }

            // 300 KiB whose bytes (i * 7) wrap modulo 256, so a chunk placed at the wrong offset
            // would not compare equal.
            byte[] made = Enumerable.Range(0, 300 * 1024).Select(i => (byte)(i * 7)).ToArray();
            Assert.True(connection.Proxy.system_saveFile("/made.bin", made.Take(128 * 1024).ToArray(), true, 0));
            // The second call writes the remaining 172 KiB at offset 131072, right after the first
            // 128 KiB chunk.
            Assert.True(connection.Proxy.system_saveFile("/made.bin", made.Skip(128 * 1024).ToArray(), true, 128 * 1024));

            object[] listing = (object[])connection.Proxy.InvokDynamicRemoteCall("system.commands.ls", typeof(TADirectoryEntry), false, false, "./");
            Assert.Equal(made.Length, listing.Cast<TADirectoryEntry>().Single(e => e.name == "made.bin").length);
            // The request asks for one byte more than the file holds, and the assert expects
            // exactly the file's 307200 bytes back.
            byte[] back = connection.Proxy.system_fileXfer("/made.bin", 0, made.Length + 1);
            Assert.Equal(made, back);
        }

        /// <summary>
        /// The file transfer page sends the PC files selected together, each from its own start: a file
        /// the instrument already holds is replaced by the PC's copy (overwrite checked). The page's
        /// settings go to a configuration file of the test's own.
        /// </summary>
        [Fact]
        public void SendsSeveralSelectedPCFilesToTheInstrument()
        {
            string pc = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), config = pc + ".config";
            Directory.CreateDirectory(pc);
            byte[] first = Enumerable.Range(0, 200 * 1024).Select(i => (byte)(i * 3)).ToArray();
            byte[] second = Enumerable.Range(0, 100 * 1024).Select(i => (byte)(i * 5 + 1)).ToArray();
            File.WriteAllBytes(Path.Combine(pc, "first.bin"), first);
            File.WriteAllBytes(Path.Combine(pc, "second.bin"), second);
            // A 50 KiB file of zeros that the 100 KiB second.bin must replace, since overwrite is
            // checked below.
            File.WriteAllBytes(Path.Combine(connection.Instrument.Folder, "second.bin"), new byte[50 * 1024]);
            // AppSettings.config is static, so it is saved here and restored in the finally block.
            System.Configuration.Configuration keptConfig = ThermalDMCComponents.AppSettings.config;
            ThermalDMCComponents.AppSettings.config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(
                new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = config }, System.Configuration.ConfigurationUserLevel.None);
            // The page reads the instrument URL and the logging settings from these static members
            // of the main form.
            ThermalDMCComponents.VELLALORMainForm.LastURL = connection.Startup.GetUrl();
            ThermalDMCComponents.VELLALORMainForm.DmcSettings = new ThermalDMCComponents.DMCSettings(null, null)
            {
                EnableLogging = connection.Proxy.LogContent, EnableSaveToStorage = connection.Proxy.SaveLogToFile, EnableEncrypt = connection.Proxy.XmlEncrypting
            };
            var page = new ThermalDMCComponents.PageFileTransfer(new System.Windows.Forms.TabPage(), null);
            T Field<T>(string name) => (T)typeof(ThermalDMCComponents.PageFileTransfer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            // Invokes a private event handler as the UI would, with a null sender and empty
            // arguments.
            void Call(string name) => typeof(ThermalDMCComponents.PageFileTransfer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
            try
            {
                Field<System.Windows.Forms.TextBox>("txPCPath").Text = pc;
                Field<System.Windows.Forms.TextBox>("txInstPath").Text = "/";
                Field<System.Windows.Forms.CheckBox>("ckOverwriteInstFile").Checked = true;
                // Fills lvPCFiles from txPCPath. The items are then looked up by file name.
                Call("OnListPCFiles");
                var pcFiles = Field<System.Windows.Forms.ListView>("lvPCFiles");
                // As the page sends the PC list's selection (OnSendFileToInstrument, a drop on the instrument list).
                typeof(ThermalDMCComponents.PageFileTransfer).GetMethod("SendFilesToInstrument", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(page, new object[] { new[] { pcFiles.Items["first.bin"], pcFiles.Items["second.bin"] } });

                // Each file must arrive complete, from its own offset 0.
                Assert.Equal(first, File.ReadAllBytes(Path.Combine(connection.Instrument.Folder, "first.bin")));
                Assert.Equal(second, File.ReadAllBytes(Path.Combine(connection.Instrument.Folder, "second.bin")));
            }
            finally
            {
                page.Dispose();
                // The settings object is disposed and the static cleared, so no later test sees
                // it.
                ThermalDMCComponents.VELLALORMainForm.DmcSettings.Dispose();
                ThermalDMCComponents.VELLALORMainForm.DmcSettings = null;
                ThermalDMCComponents.AppSettings.config = keptConfig;
                File.Delete(Path.Combine(connection.Instrument.Folder, "first.bin"));
                File.Delete(Path.Combine(connection.Instrument.Folder, "second.bin"));
                Directory.Delete(pc, true);
                File.Delete(config);
            }
        }

        [Fact]
        public void ReceivesTheSubscribedNotification()
        {
            double received = double.NaN;
            ManualResetEvent noted = new ManualResetEvent(false);
            CallbackService.ServerNoteHandler handler = (sender, e) =>
            {
                // The note's data are raw bytes, read here as a double from offset 0.
                if (e.NoteName == "Cell.Temperature") { received = BitConverter.ToDouble(e.Data, 0); noted.Set(); }
            };
            connection.Proxy.InvokDynamicRemoteCall("Instrument.Cell.SetPoint", typeof(double), false, false, 80.0);
            CallbackService.ServerNoteReceived += handler;
            try
            {
                // Waits up to ten seconds for a Cell.Temperature note. The value must be the 80.0
                // set point sent above.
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
            // No one listens on a fresh free port, so the connection attempt fails at the socket.
            wrong.SetIPnPortByUrlString("http://127.0.0.1:" + FreePort() + "/system.fileXfer");
            Exception e = Assert.ThrowsAny<Exception>(() => TAXmlRpcProxyBase.ConnectToInstrument(wrong, typeof(TAXmlRpcProxyBase),
                new string[0], new string[0], true, true, false));
            // The failure surfaces as the serial-number error message. The socket error sits three
            // InnerException levels down.
            Assert.Equal(TAXmlRpcProxyBase.INCORRECTINSTSERIALNUMBER, e.Message);
            Assert.IsType<SocketException>(e.InnerException.InnerException.InnerException);
        }
    }
}
