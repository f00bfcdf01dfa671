/*
 * Launches external programs for scripts in three ways. Run starts a program and returns at once,
 * Wait blocks until exit and returns the exit code, and RunWhile starts one process and then
 * reports on repeated calls whether it is still running. A command ending in .py is rewritten to
 * run the python.exe in the configured Python directory, using 8.3 short paths. IsRunning and
 * ProcId sit behind lockObj because the Exited handler can change them on another thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading;

using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.Common.PyThunk
{
    public class RunExe
    {
        /// <summary>
        /// Win32 call that returns the number of characters written to the buffer, not counting the
        /// terminating null.
        /// </summary>
        [DllImportAttribute("kernel32.dll", SetLastError = true,CharSet = CharSet.Auto)]
        private static extern uint GetShortPathName(string lpszLongPath, char[] lpszShortPath, int cchBuffer);

        /// <summary>
        /// Guards both _lockFlag and _procId through the IsRunning and ProcId properties.
        /// </summary>
        private object lockObj = new object();
        private bool _lockFlag;
        private int _procId;
        public RunExe()
        {
        }
        bool IsRunning {
            get
            {
                lock (lockObj)
                {
                    return _lockFlag;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _lockFlag = value;
                }

            }
        }
        int ProcId {
            get
            {
                lock (lockObj)
                {
                    return _procId;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _procId = value;
                }

            }
        }


        /// <summary>
        /// Returns false if the process cannot be started and true once it has started. The Process
        /// object is disposed right away, which does not stop the program.
        /// </summary>
        public bool Run(string runCmd, string args)
        {
            recastPython(ref runCmd, ref args);

            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = runCmd,
                Arguments = args,
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = false,
            };

            try
            {
                Process.Start(startInfo).Dispose();
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Returns the process exit code, or -1 when starting or waiting throws. IsRunning is true
        /// for the duration of the wait.
        /// </summary>
        public int Wait(string runCmd, string args)
        {
            recastPython(ref runCmd, ref args);

            IsRunning = true;
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = runCmd,
                Arguments = args,
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = false,
            };

            int returnVal = -1;

            try
            {
                using (Process p = Process.Start(startInfo))
                {
                    p.WaitForExit();
                    returnVal = p.ExitCode;
                    IsRunning = false;
                }
            }
            catch (Exception e)
            {
                IsRunning = false;
            }

            return returnVal;
        }

        /// <summary>
        /// Meant to be called in a loop. The first call starts the process and returns true, and
        /// later calls return true after a one-second pause while it runs. The first call after it
        /// exits resets ProcId and returns false, so the call after that starts a new process.
        /// </summary>
        public bool RunWhile(string runCmd, string args)
        {
            if (!IsRunning)
            {
                if (ProcId == 0)
                {
                    recastPython(ref runCmd, ref args);
                    ProcessStartInfo startInfo = new ProcessStartInfo()
                    {
                        FileName = runCmd,
                        Arguments = args,
                        WindowStyle = ProcessWindowStyle.Normal,
                        CreateNoWindow = false,
                    };

                    try
                    {
                        Process p = Process.Start(startInfo);
                        ProcId = p.Id;
                        IsRunning = true;
                        p.Exited += onProcExit;
                        p.EnableRaisingEvents = true;
                    }
                    catch (Exception e)
                    {
                        ProcId = 0;
                        IsRunning = false;
                        return false;
                    }
                }
                else
                {
                    // The process exited since the last call: clear the id so the next call
                    // launches again, and report completion.
                    ProcId = 0;
                    return false;
                }
            }

            // let other things have a chance to do their thing...
            Thread.Sleep(1000);
            return true;
        }
        /// <summary>
        /// Clears IsRunning only when the exiting process is the one recorded in ProcId.
        /// </summary>
        void onProcExit(object sender, EventArgs e)
        {
            Process p = sender as Process;
            if (p != null && p.Id == ProcId)
            {
                IsRunning = false;
            }
        }

        /// <summary>
        /// The extension test is exact, so ".PY" is not rewritten. For example, runCmd script.py
        /// with args -x becomes python.exe under the short Python directory, with args set to the
        /// quoted short script path followed by -x.
        /// </summary>
        bool recastPython(ref string runCmd, ref string args)
        {
            if (Path.GetExtension(runCmd) == ".py")
            {
                // get short path name...
                string pyscript = ShortFileName(runCmd);
                string pybase = ShortFileName(AppHelper.PythonPath);
                runCmd = Path.Combine(pybase, "python.exe");
                // Short 8.3 paths may still contain spaces, so the script path is quoted when
                // prepended to the arguments.
                args = "\"" + pyscript + "\" " + args;
                return true;
            }
            return false;
        }

        IAppHelper AppHelper { get { return (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AppHelper; } }

        /// <summary>
        /// Copies only the characters the API reports as written out of the 1024-character buffer.
        /// A return of 0 gives an empty string.
        /// </summary>
        string ShortFileName(string long_name)
        {
            char[] shortname = new char[1024];
            long plen = GetShortPathName(long_name, shortname, shortname.Length);
            string shortPath = new string(shortname);
            return shortPath.Substring(0, (int)plen);
        }

    }
}
