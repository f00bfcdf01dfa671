/*
 * Runs a molecular-weight-distribution calculation in a separate Windows program and reads back
 * its results. The constructor reads the program path, an enable value and a units flag from the
 * registry, and CanCalculate needs both the path and a nonzero enable value. DoMWD writes the data
 * to a .rad file, starts the program on it, waits for its window, sends a command as a registered
 * message carrying a global atom, waits for exit, and parses the .csv and .txt files left beside
 * the input. orcheState records progress or the failure.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

#endregion Using Directives

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    using CalroVex.Utils;

    public class OrcheMwd
    {
        [Flags]
        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0,
            SMTO_BLOCK = 1,
            SMTO_ABORTIFHUNG = 2,
            SMTO_NOTIMEOUTIFNOTHUNG = 8
        }

        /// <summary>
        /// On success DoMWD moves from Calc through CalcDone to Done; each Err value records where
        /// it stopped. Unk is the state before any calculation, and Idle and Data are never set in
        /// this class.
        /// </summary>
        public enum MwdOrcheState {Unk, Idle, Data, Calc, CalcDone, Done, ErrOutFile, ErrNullOrche, ErrTimeOut, ErrException};

        /// <summary>
        /// Index order of the vector built by parseScalars: element 0 is the temperature this class
        /// inserts, and the later elements are read from the .txt file.
        /// </summary>
        public enum MwdResultsVector {Temperature, Mn, Mw, Mz, Mz1, Mwd, ChiSq};

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, long wParam, long lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern short GlobalAddAtom(string atomName);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageTimeout(IntPtr windowHandle, uint msg, IntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        public MwdOrcheState CalcState {get {return orcheState;}}
        /// <summary>
        /// Only states whose names start with "Err" are looked up, as "mwdOrcheState_" plus the
        /// name, so ErrTimeOut uses "mwdOrcheState_ErrTimeOut"; other states, or an error with no
        /// such resource, return the no-error text.
        /// </summary>
        public string CalcErrorString  
        {
            get 
            {
                string ocs = this.CalcState.ToString();
                if (ocs.StartsWith("Err"))
                {
                    string rv = CommonComponents.Analysis.Properties.Resources.ResourceManager.GetString("mwdOrcheState_" + ocs);
                    if (rv != null)
                        return rv;
                }
                return CommonComponents.Analysis.Properties.Resources.mwdOrcheErrorNoError;
            } 
        }
        public bool CanCalculate { get { return orcheFileName != null && mwdEnable != 0; } }

        private readonly string orcheFileName;

        private string sourceRadFile;

        private double temperature;

        private MwdOrcheState orcheState = MwdOrcheState.Unk;

        private readonly int mwdEnable;

        /// <summary>
        /// True means the program works in CGS units, so moduli are multiplied by 10 when written
        /// and by 0.1 when read back; the constructor clears it when bit 0 of the Units value is
        /// set.
        /// </summary>
        private readonly bool OrcheCGS = true;

        private readonly uint WM_FRAME_SEND_MSG = RegisterWindowMessage("*WM_FRAME_SEND_MSG");

        /// <summary>
        /// Registered by name, so any process registering the same string gets the same message
        /// number; doCalculation sends this message to the program's window.
        /// </summary>
        private readonly uint WM_FRAME_RECV_MSG = RegisterWindowMessage("*WM_FRAME_RECV_MSG");

        private const string orcheClassName = "RSIOrchestrator";

        private const ushort orcheMWDEx_ErrorCode = 29123;

        /// <summary>
        /// Number of tab-separated fields a results line must have to be stored.
        /// </summary>
        private const int resultsColCnt = 7;

        private const string mwdCmdStr = "m:33565";

        /// <summary>
        /// Columns of the matrix given to DoMWD: frequency at 0, G'' at 1 and G' at 2, while the
        /// .rad file lists G' before G''.
        /// </summary>
        private const int freqIndex = 0;
        private const int gppIndex = 1;
        private const int gpIndex = 2;

        //   Columns in the "MWD.csv" file
        private const int mwCsv = 0;
        private const int wwCsv = 1;
        private const int wmmCsv = 2;
        private const int freqCsv = 3;
        private const int gpCsv = 4;
        private const int gppCsv = 5;
        private const int etaCsv = 6;

        private const string sendMsg = "*WM_FRAME_SEND_MSG";
        private const string recvMsg = "*WM_FRAME_RECV_MSG";

        /// <summary>
        /// Any exception while reading the registry is reported and leaves the fields as they were,
        /// so a failure before both the path and the enable value are read keeps CanCalculate
        /// false.
        /// </summary>
        public OrcheMwd()
        {
            orcheFileName = null;
            try
            {
                // The key is tried directly and then under WOW6432Node; only a string "EXE Path"
                // value is used, with the program file name appended to it.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CalroVex\TA Orchestrator\7.0.0") ??
                        Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\TA Orchestrator\7.0.0");
                if (key != null)
                {
                    CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format ("MWD Orche Key {0} ", key), null, false);
                    RegistryValueKind rvk = key.GetValueKind("EXE Path");
                    if (rvk == RegistryValueKind.String)
                    {
                        orcheFileName = (string)key.GetValue("EXE Path");
                        orcheFileName += "\\WinRhios.exe";
                    }  
                }

                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(@"MWD Orche mwdEnableKey Software\CalroVex\TA Orchestrator\7.0.0\Keys", null, false);
                RegistryKey mwdEnableKey = Registry.CurrentUser.OpenSubKey(@"Software\CalroVex\TA Orchestrator\7.0.0\Keys");
                // A missing enable value counts as 0, which keeps CanCalculate false.
                if (mwdEnableKey != null)
                    mwdEnable = (int)((mwdEnableKey.GetValue("TriosMWD")) ?? 0);

                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format("MWD Orche File {0} Enable: {1}", orcheFileName, mwdEnable), null, false);

                // if really enabled, get CGS versus SI  
                int unitsBitFlags;
                RegistryKey unitsKey = Registry.LocalMachine.OpenSubKey (@"SOFTWARE\CalroVex\TA Orchestrator\7.0.0\Login\Administrator\General") ??
                                       Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\TA Orchestrator\7.0.0\Login\Administrator\General");
                if (unitsKey != null)
                {
                    unitsBitFlags = (int)(unitsKey.GetValue("Units") ?? 0);
                    // Bit 0 set selects SI units in Pa, e.g. a Units value of 0x5 has bit 0 set,
                    // so OrcheCGS becomes false.
                    if ((unitsBitFlags & 1) == 1)
                        OrcheCGS = false;
                    CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format("MWD unitsBitFlags 0x{0} OrcheCGS: {1}", unitsBitFlags.ToString("X"), OrcheCGS), null, false);
                }
            }
            catch (Exception x)
            {
                CalroVex.Utils.MainAppNotify.NotifyDialog (CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 40015, x.Message, x, false);
            }
        }

        /// <summary>
        /// The outputs start as empty values and keep them when the work fails before parsing.
        /// Success needs the state to be CalcDone after doCalculation and still CalcDone after both
        /// parse steps; parseScalars changes it to ErrOutFile when its file is missing, and any
        /// exception turns it into ErrException.
        /// </summary>
        public void DoMWD(double temperatureIn, TAMatrix am, out TAMatrix mwdMatrix, out TAVector mwdScalars, out string materialName)
        {
            temperature = temperatureIn;
            mwdMatrix = new TAMatrix();
            mwdScalars = new TAVector();
            materialName = "";

            orcheState = MwdOrcheState.Calc;
            try
            {
                // am is not only read: after a completed calculation parseResults resizes it and
                // overwrites its frequency, G' and G'' columns with the program's values.
                writeRad(am, temperature);
                doCalculation();
                if (orcheState == MwdOrcheState.CalcDone)
                {
                    parseResults(am, out mwdMatrix);
                    parseScalars(out mwdScalars, out materialName);
                    if (orcheState == MwdOrcheState.CalcDone)
                        orcheState = MwdOrcheState.Done;
                }
            }
            catch (Exception)
            {
                orcheState = MwdOrcheState.ErrException;
            }

            return;
        }

        private void writeRad(TAMatrix am, double tempIn)
        {
            // The header takes the formatted temperature as {0} and the row count as {1}; the CGS
            // and SI versions differ only in the modulus unit labels.
            string strHeaderFmt = OrcheCGS ? "1\r\n{0}\r\nTemp\r\nDeg C\r\nI\r\n{1}\r\n3\r\nFreq\r\nrad/s\r\nG'\r\ndyn/cm²\r\nG\"\r\ndyn/cm²" 
                                           : "1\r\n{0}\r\nTemp\r\nDeg C\r\nI\r\n{1}\r\n3\r\nFreq\r\nrad/s\r\nG'\r\nPa\r\nG\"\r\nPa";
            sourceRadFile = Path.Combine(TempPath, "mwdInput.rad");
            temperature = tempIn;
            string strHeader = string.Format(strHeaderFmt, ds(temperature), am.RowCount);
            // The data are held in Pa and 1 Pa is 10 dyn/cm², so under CGS a G' of 1500 Pa is
            // written as 15000.
            double unitMult = OrcheCGS ? 10.0 : 1.0; //  CGS or SI
            using (StreamWriter sw = File.CreateText(sourceRadFile))
            {
                sw.WriteLine(strHeader);
                for (int i = 0; i < am.RowCount; ++i)
                {
                    string line = string.Format("{0}\t{1}\t{2}", ds(am[i, freqIndex]), ds(unitMult * am[i, gpIndex]), ds(unitMult * am[i, gppIndex]));
                    sw.WriteLine(line);
                }
                sw.Close();
            }
            if (File.Exists(sourceRadFile))
            {
                long radFileSize = new FileInfo(sourceRadFile).Length;
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format ("MWD writeRad  File: {0} size: {1}", sourceRadFile, radFileSize), null , false);
            }

        }

        /// <summary>
        /// Creates the MWDCalc folder under the user's preference path on first use; every run
        /// reuses this folder and the same file names, so a later run overwrites an earlier run's
        /// input.
        /// </summary>
        private string TempPath
        {
            get 
            {
                string tp = Path.Combine(CalroVex.Utils.MainApp.App.Prefs.UserPath, "MWDCalc");
                if (!Directory.Exists(tp))
                    Directory.CreateDirectory(tp);
                return tp;
            }
        }

        private void doCalculation()
        {
            IntPtr ap = IntPtr.Zero;
            IntPtr fp = IntPtr.Zero;
            IntPtr rp = IntPtr.Zero;

            // Quoting keeps a path containing spaces as a single argument to the program.
            string csSourceRadFile = string.Format("\"{0}\"", sourceRadFile);
            var process = new Process();
            process.StartInfo.FileName = orcheFileName;
            process.StartInfo.Arguments = csSourceRadFile;
            IntPtr orcheHWnd;
            try
            {
                process.Start();
                process.WaitForInputIdle();
                // Polls every 2 seconds for a window of class orcheClassName. The post-increment
                // allows at most 21 checks, about 42 seconds; when the window is found the counter
                // is not incremented, so the logged count is the number of failed checks before it
                // appeared.
                int shortPasses = 0;
                do
                {
                    System.Threading.Thread.Sleep(2000);
                    orcheHWnd = FindWindow(orcheClassName, null);
                } while (orcheHWnd == IntPtr.Zero && shortPasses++ < 20);
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format ("MWD orcheHWnd: 0x{0} ipassCnt: {1}", orcheHWnd.ToString("X"), shortPasses), null, false);

                // Both a missing window and a failure to start the program reach the catch below,
                // which sets ErrNullOrche and returns before any message is sent.
                if (orcheHWnd == IntPtr.Zero)
                    throw new NullReferenceException (CommonComponents.Analysis.Properties.Resources.OrcheMwd_doCalculation_Error_spawning_Orchestrator); 
            }
            catch (Exception ex)
            {
                this.orcheState = MwdOrcheState.ErrNullOrche;
                ((INotifyable2)CalroVex.Utils.MainApp.App).NotifyNoDialog (CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, orcheMWDEx_ErrorCode, ex.Message, null, false);
                return;
            }

            // The command string is added as a global atom and its number is sent as wParam, since
            // a window message carries only numeric arguments.
            short atomRc = GlobalAddAtom(mwdCmdStr);
            ap = (IntPtr)(int)atomRc;
            IntPtr iPtr = SendMessageTimeout(
                        orcheHWnd,   // Handle of the window receiving the message
                        WM_FRAME_RECV_MSG,         // Message to send
                        ap,      // wParam of the message
                        rp,      // lParam of the message
                        SendMessageTimeoutFlags.SMTO_NOTIMEOUTIFNOTHUNG,// send message flags
                        5,      // Timeout value in milliseconds
                        out fp);   // Output: Result code of the message processing
            // A nonzero return means the message was processed; with SMTO_NOTIMEOUTIFNOTHUNG the 5
            // ms limit applies only when the program's thread is hung. On success this waits for
            // the program to exit, with no time limit, before the output files are read.
            if (iPtr.ToInt32() != 0)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("MWD wait for process exit", null, false);
                process.WaitForExit();
                orcheState = MwdOrcheState.CalcDone;
            }
            else
                orcheState = MwdOrcheState.ErrTimeOut;
            CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(string.Format ("MWD iPtr: 0x{0} orcheState: {1}", iPtr.ToString("X"), orcheState), null, false);
            return;
        }

        private void parseResults(TAMatrix am, out TAMatrix mwdMatrix)
        {
            // Results are looked for beside the input with a .csv extension; when the file is
            // missing the result is an empty matrix, and am is emptied to zero rows as well.
            string resultsCsv =  Path.ChangeExtension(sourceRadFile, "csv");
            TAMatrix resMat = new TAMatrix(0, resultsColCnt);
            if (File.Exists(resultsCsv))
            {
                using (StreamReader sr = File.OpenText (resultsCsv))
                {
                    int resIndex = 0;
                    sr.ReadLine(); // Skip header lines
                    sr.ReadLine();
                    string dataLine;
                    while ((dataLine = sr.ReadLine ()) != null)
                    {
                        string[] items = dataLine.Split('\t');
                        if (items.Length == resultsColCnt)
                        {
                            // Capacity grows in blocks of 1000 rows whenever the next index
                            // reaches it, and once the file ends RowCount is cut back to the count
                            // of lines read.
                            if (resIndex == resMat.RowCount)
                            {
                                resMat.RowCount += 1000;
                            }
                            for (int i = 0; i < items.Length; i++)
                            {
                                double val;
                                // A field that does not parse stores 0, the value TryParse leaves
                                // on failure.
                                double.TryParse(items[i], out val);
                                resMat[resIndex, i] = val;
                            }
                        }
                        resIndex++;
                    }
                    sr.Close();
                    resMat.RowCount = resIndex;
                }
                File.Delete(resultsCsv);
            }

            // Columns 4 and 5 hold G' and G'', so for example 15000 dyn/cm² becomes 1500 Pa.
            if (OrcheCGS)
            {
                //if Orche used CGS, the results Y-values are in Dyn/Cm^2 and need conversion to Pa
                resMat.MultiplyColumnBy (gpCsv, 0.1);
                resMat.MultiplyColumnBy (gppCsv, 0.1);
            }

            // The distribution keeps only molecular weight and w from each row; the frequency and
            // modulus columns go back into am below.
            mwdMatrix = new AnalysisMatrix(resMat.RowCount, 2);
            for (int i = 0; i < resMat.RowCount; ++i)
            {
                mwdMatrix[i, 0] = resMat[i, mwCsv];
                mwdMatrix[i, 1] = resMat[i, wwCsv];
            }

            am.RowCount = resMat.RowCount;             
            am.CopyColumnFrom(freqIndex, resMat[freqCsv]);
            am.CopyColumnFrom(gpIndex, resMat[gpCsv]);
            am.CopyColumnFrom(gppIndex, resMat[gppCsv]);
        }

        private void parseScalars(out TAVector mwdScalars, out string materialName)
        {
            // The .txt file holds the material name, then a count N, then one value per line, and
            // the vector gets N+1 entries with the temperature first; for example N=6 gives 7
            // entries, one for each MwdResultsVector name.
            string txtFile = Path.ChangeExtension(sourceRadFile, "txt");
            if (File.Exists(txtFile))
            {
                using (StreamReader sr = File.OpenText(txtFile))
                {
                    materialName = sr.ReadLine();
                    string strScalars = sr.ReadLine();
                    int numScalars;
                    // A count that does not parse becomes 0, leaving only the temperature, which
                    // DoAnalysis rejects as too short.
                    int.TryParse(strScalars, out numScalars);
                    mwdScalars = new TAVector (numScalars + 1);
                    mwdScalars[0] = temperature;
                    for (int i = 0; i < numScalars; ++i)
                        mwdScalars[i + 1] = nextDbl(sr);
                    sr.Close();
                }
                File.Delete(txtFile);
            }
            else
            {
                materialName = CommonComponents.Analysis.Properties.Resources.OrcheMwd_parseScalars_None;
                mwdScalars = new TAVector(0);
                // A missing .txt file sets an error state that DoMWD keeps.
                orcheState = MwdOrcheState.ErrOutFile;
            }
        }

        /// <summary>
        /// Returns NaN once the file has ended, and 0 when a line exists but does not parse.
        /// </summary>
        private double nextDbl (StreamReader sr)
        {
            double val = Double.NaN;
            string strVal = sr.ReadLine();
            if (strVal != null)
                double.TryParse(strVal, out val);
            return val;
        }

        /// <summary>
        /// G7 keeps seven significant digits, so 0.0123456789 is written as 0.01234568.
        /// </summary>
        private string ds(double x)
        {
            return x.ToString("G7");
        }
    }
}
