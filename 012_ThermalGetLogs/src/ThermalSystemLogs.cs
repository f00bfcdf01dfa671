/*
 * Pulls diagnostic archives off a Linux instrument at the address typed into IPEntry. One click
 * runs a fixed sequence: open an SSH session unless one is flagged open, upload getlogs.sh from
 * the program's own folder over SFTP into /TAShare, map the \\host\TAShare share with net use, run
 * the script under sudo over SSH, then offer logs.tgz and, if present, cores.tgz through a save
 * dialog. The isConnected flag carries the SSH session across clicks, and lastSaveSucceeded is how
 * SaveFile reports its outcome back to the click handler. Each return path re-enables the inputs
 * through InitializeGetLogsEnd.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Renci.SshNet;
using System.Diagnostics;
using System.Reflection;

namespace ThermalGetLogs
{
    public partial class ThermalSystemLogs : Form
    {
        //Declare Variables/////////////////////////////////////////////////
        SshClient ssh;
        /// <summary>
        /// True only after Connect succeeds; reset once the script run disconnects or fails, so the
        /// next click opens a fresh session.
        /// </summary>
        bool isConnected = false;
        SFTP sftp;
        /// <summary>
        /// Cleared by SaveFile on entry and set only when the copy completes, so a cancelled dialog
        /// or a failed copy both read as false.
        /// </summary>
        bool lastSaveSucceeded = false;
        public int numberUSBErrors = 0;
        //////////////////////////////////////////////////////////////////

        public ThermalSystemLogs()
        {
            InitializeComponent();
        }

        private void GetLogsButton_Click(object sender, EventArgs e)
        {
            InitializeGetLogsStart();
            this.Cursor = Cursors.WaitCursor;

            ////Connect the system////////////////////////////////////////////////////////////////
            if (!isConnected)
            {
                // A failed connect leaves isConnected false, so the next click tries again.
                if (!Connect())
                {
                    UpdateGetLogStatus("Not Connected");
                    InitializeGetLogsEnd();
                    return;
                }
            }
            //////////////////////////////////////////////////////////////////////////////////////

            ///Send GetLogs.sh File/////////////////////////////////////////////////////////////
            if (!SendGetLogsSHFile())
            {
                MessageBox.Show("Failed to send getlogs.sh to the instrument via SFTP","Error");
                InitializeGetLogsEnd();
                UpdateGetLogStatus("Failed");
                return;
            }
            ///////////////////////////////////////////////////////////////////////////////////
            
            ///Open TAShare File Share///////////////////////////////////////////////////////
            if (Uri.CheckHostName(IPEntry.Text) == UriHostNameType.Unknown)
            {
                // CheckHostName returns Unknown for text that is neither a DNS name nor an IPv4 or
                // IPv6 literal, such as an empty box; the UNC path below is built from this text.
                MessageBox.Show("Failed Connect to the TAShare on the linux box","Error");
                InitializeGetLogsEnd();
                UpdateGetLogStatus("Failed to see TAShare");
                return;
            }

            // net use is waited on until it exits, so the share mapping has finished before the
            // File.Exists checks run.
            try
            {
                //Set up command call
                ProcessStartInfo startInfo = new ProcessStartInfo("CMD.exe", "/C net use \\\\" + IPEntry.Text + "\\TAShare" + " /User:labuser <password>");
                // Hidden keeps the net use console window from appearing.
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                //Call command
                using (Process netUse = Process.Start(startInfo))
                {
                    // Process.Start can return null when no new process is started; then there is
                    // nothing to wait on.
                    if (netUse != null)
                        netUse.WaitForExit();
                }
            }
            catch
            {
                // Only an exception from starting the process lands here; the exit code of net use
                // is not read, so a mapping problem shows up later as logs.tgz not being found.
                MessageBox.Show("Failed Connect to the TAShare on the linux box","Error");
                InitializeGetLogsEnd();
                UpdateGetLogStatus("Failed to see TAShare");
                return;
            }
            /////////////////////////////////////////////////////////////////////////////////

            /////Get Logs////////////////////////////////////////////////

            UpdateGetLogStatus("Creating Logs");

            try //SSH Connectiont To Thermal Box and Send commands specified bt the devs on how to create a log
            {
                // sudo -S reads the password from the piped stdin. RunCommand blocks until the
                // script exits, so the archives are already on the share before the File.Exists
                // checks run.
                ssh.RunCommand("echo \"<password>\" | sudo -S bash /TAShare/getlogs.sh");
                ssh.Disconnect();
                isConnected = false;
            }
            catch
            {
                // Any exception from running the script or disconnecting lands here, and the
                // session is treated as gone.
                isConnected = false;
                MessageBox.Show("Lost Connection! \r\n SSH communication was interrupted","Error");
                Status.Text = "Failed to run getlogs script";
                Status.Refresh();
                InitializeGetLogsEnd();
                return;
            }

            /////Save Logfile on User's PC/////////////////

            UpdateGetLogStatus("Saving Logs");

            // The path is read through the share mapped above. The suggested name is
            // month-day-year without zero padding and with no separator before logs.tgz.
            if (File.Exists("\\\\" + IPEntry.Text + "\\TAShare" + "\\logs.tgz"))
            {
                SaveFile("\\\\" + IPEntry.Text + "\\TAShare" + "\\logs.tgz", "Log Files|*.tgz", DateTime.Today.Month.ToString() + "-" + DateTime.Today.Day.ToString() + "-" + DateTime.Today.Year.ToString() + "logs.tgz");
                UpdateGetLogStatus(lastSaveSucceeded ? "Logs Saved" : "Logs not saved");
            }
            else
            {
                UpdateGetLogStatus("Logs not generated");
                MessageBox.Show("Logs.tgz was not created.  Try again, if error continues contact your Contoso representative","Error");
                InitializeGetLogsEnd();
                return;
            }

            // Copied now because the cores save below overwrites lastSaveSucceeded; the final
            // status depends on this value.
            bool logsSaved = lastSaveSucceeded;
            // cores.tgz is optional, so its absence is not an error, but a cancelled or failed
            // cores save stops with "Cores not saved" even when logs were saved.
            if (File.Exists("\\\\" + IPEntry.Text + "\\TAShare" + "\\cores.tgz"))
            {
                SaveFile("\\\\" + IPEntry.Text + "\\TAShare" + "\\cores.tgz", "Log Files|*.tgz", DateTime.Today.Month.ToString() + "-" + DateTime.Today.Day.ToString() + "-" + DateTime.Today.Year.ToString() + "cores.tgz");
                if (!lastSaveSucceeded)
                {
                    UpdateGetLogStatus("Cores not saved");
                    InitializeGetLogsEnd();
                    return;
                }
                UpdateGetLogStatus("Logs Saved");
            }
            InitializeGetLogsEnd();
            UpdateGetLogStatus(logsSaved ? "Complete" : "Logs not saved");
            /////////////////////////////////////////////////////////////////
        }

        /// <summary>
        /// Builds a new SshClient on every call, replacing any earlier one in the ssh field that
        /// the script step later uses. Any exception from construction or connect returns false.
        /// </summary>
        private bool Connect()
        {
            try
            {
                ssh = new SshClient(IPEntry.Text, "labuser", "<password>");
                ssh.Connect();
            }
            catch
            {
                return false;
            }
            isConnected = true;
            UpdateGetLogStatus("Connected");
            return true;
        }

        /// <summary>
        /// Prompts for a destination with the given filter and suggested name, with the overwrite
        /// prompt on; the outcome is reported only through lastSaveSucceeded.
        /// </summary>
        private void SaveFile(string SourceFilePath, string Filter, string SaveFileName)
        {
            lastSaveSucceeded = false;
            this.saveFileDialog1.Title = "Specify Destination Filename";
            this.saveFileDialog1.Filter = Filter;
            this.saveFileDialog1.FilterIndex = 1;
            this.saveFileDialog1.OverwritePrompt = true;
            this.saveFileDialog1.FileName = SaveFileName;
            if (this.saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                string DestFilePath = saveFileDialog1.FileName;

                try
                {
                    // Creating then deleting the destination tests that it can be written, and
                    // removes a file the user agreed to overwrite, since File.Copy without the
                    // overwrite flag throws when the destination exists.
                    using (File.Create(DestFilePath))
                    { };

                    File.Delete(DestFilePath);

                    File.Copy(SourceFilePath, DestFilePath);
                    lastSaveSucceeded = true;
                }
                catch
                {
                    MessageBox.Show("Could not save the file. Try again","Error");
                }

            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// The handler blocks the UI thread between stages, so Refresh is needed to repaint the
        /// label immediately instead of after the click returns.
        /// </summary>
        private void UpdateGetLogStatus(string status)
        {
            Status.Text = status;
            Status.Refresh();
        }

        private void InitializeGetLogsStart()
        {
            GetLogsButton.Enabled = false;
            IPEntry.Enabled = false;
        }

        /// <summary>
        /// Leaves Status untouched; callers set the status text themselves.
        /// </summary>
        private void InitializeGetLogsEnd()
        {
            GetLogsButton.Enabled = true;
            IPEntry.Enabled = true;
            this.Cursor = Cursors.Arrow;
        }

        private bool SendGetLogsSHFile()
        {
            sftp = new SFTP();

            // CodeBase is a file URI whose AbsolutePath keeps spaces escaped as %20;
            // SendLinuxFiles turns them back into spaces.
            var uri = new Uri(Assembly.GetEntryAssembly().GetName().CodeBase);
            string LocalFilePath  = new FileInfo(uri.AbsolutePath).Directory.FullName;

            UpdateGetLogStatus("Sending GetLogs Script");
            try
            {
                // SendLinuxFiles returns true or throws, so success here means no exception was
                // raised.
                sftp.SendLinuxFiles(IPEntry.Text, LocalFilePath,"getlogs.sh", "/TAShare");
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("Failed to send the getlogs.sh file to the instrument: " + err.ToString(), "Error");
                return false;
            }
            
        } 

    }
    
    /// <summary>
    /// Uploads one local file into a remote directory over SFTP with a fixed root login, opening
    /// and closing its own connection on each call.
    /// </summary>
    internal class SFTP
    {
        public bool SendLinuxFiles(string InstrumentIP,string LocalFilePath, string LocalFileName, string LinuxFilePath)
        {
            using (var sftp = new SftpClient(InstrumentIP, "root", "<password>"))
            {
                sftp.Connect();
                // The upload then lands in LinuxFilePath under the bare file name.
                sftp.ChangeDirectory(LinuxFilePath);

                string fullFilePath = LocalFilePath + "\\" + LocalFileName;
                
                // For example, a folder path containing My%20Tools is read as My Tools.
                fullFilePath = fullFilePath.Replace("%20", " "); //Files will called %20 instead of spaces.  So if a %20 is there it will not find the file!
                using (var fileStream = System.IO.File.OpenRead(fullFilePath))
                {
                    sftp.UploadFile(fileStream, LocalFileName);
                }
                sftp.Disconnect();
                return true;
            }
        }
    }


}
