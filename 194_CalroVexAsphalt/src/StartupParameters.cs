using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.Utils;
using CalroVex.Utils.CommandLine;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// Startup options of the asphalt app, layered over the base parser, plus static state for the
    /// last-used connection. The last connection is kept as one semicolon-separated line:
    /// ip[:port];scrambled level;master;serial;type;version.
    /// </summary>
    public class StartupParameters : StartupParametersBase
    {
        public static bool InstInfoVerified { get; set; }

        public static bool ForceHideConnectionForm { get; set; }

        /// <summary>
        /// File holding the last-used connection, in the app's instrument access cache folder.
        /// </summary>
        public static string LastAccessFileName
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CalroVex", "InstrumentAccessCache");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "LastAccess.Txt");
            }
        }

        /// <summary>
        /// The command line options last applied, so they can be applied again later.
        /// </summary>
        public TRIOSCommandLineOptions Options { get; private set; }

        public override bool SetArgumentsFromCommandLineOptions(TRIOSCommandLineOptions args)
        {
            Options = args;
            return base.SetArgumentsFromCommandLineOptions(args);
        }

        /// <summary>
        /// Does nothing when no IP was given. Writes the connection to LastAccessFileName; a
        /// MasterAdmin level is stored as SuperAdmin.
        /// </summary>
        public void SaveStartupParametersToLocalFiles()
        {
            if (string.IsNullOrEmpty(InstDotIP)) return;
            string ipAndPort = InstDotIP;
            if (InstPortNo != 0)
            {
                if (ipAndPort.Contains(":")) ipAndPort = ipAndPort.Substring(0, ipAndPort.IndexOf(':'));
                ipAndPort += ":" + Convert.ToString(InstPortNo);
            }

            char[] invalidChars = Path.GetInvalidFileNameChars();
            string instSerialNo = new string(InstSerialNo.Where(x => !invalidChars.Contains(x)).ToArray());
            string level = UserLevel == UserLevels.MasterAdmin.ToString() ? UserLevels.SuperAdmin.ToString() : UserLevel;

            File.WriteAllText(LastAccessFileName,
                ipAndPort + ";" + UserLevelsScrambler.Scramble(level)
                + ";" + BeMaster
                + ";" + instSerialNo
                + ";" + InstrumentType
                + ";" + InstVersion);
        }
    }
}
