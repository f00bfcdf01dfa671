/*
 * Starts the application with one of two forms, chosen by its single command-line argument matched
 * case-insensitively: /viewer or /clean.
 */
using System;
using System.Windows.Forms;

namespace ZalsaNex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string[] argList = Environment.GetCommandLineArgs();
            int argCount = argList.Length;
            // GetCommandLineArgs puts the program path first, so one user argument gives a count
            // of 2. A single argument other than the two switches exits without showing anything.
            if (argCount != 2)
                MessageBox.Show("Incorrect command line argument. Please correct and try again.",
                                "Command Line Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            else if (argList[1].ToLower() == "/viewer")
                Application.Run(new DatabaseViewerForm());
            else if (argList[1].ToLower() == "/clean")
                Application.Run(new DataStoreCleanUp());
        }
    }
}
