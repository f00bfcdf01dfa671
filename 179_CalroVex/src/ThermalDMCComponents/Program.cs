using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Deployment.Application;
using System.Web;
using CalroVex.XmlRpc;
using CalroVex.ThermalDMCComponents.Properties;
using System.Threading;

namespace CalroVex.ThermalDMCComponents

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
            

            //
            // handle thread exception for safe application exit.
            //
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(UIThreadException);

            // Set the unhandled exception mode to force all Windows Forms 
            // errors to go through our handler
            Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);

            // Add the event handler for handling non-UI thread exceptions to 
            // the event
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainUnhandledException);

            string ipAddress = "";
            string port = "";
            string instType = "";
            string[] arguments = GetArguments();
            // The loop stops one short of the end so that every recognised switch has a following
            // value; a switch given as the very last argument is ignored.
            for (int i = 0; i < arguments.Length - 1; i++)
            {
                string parameter = arguments[i];
                // Switch names match case-insensitively and ignore surrounding spaces, but their
                // values are taken exactly as written.
                switch (parameter.ToLower().Trim())
                {
                    case "-ip":
                        ipAddress = arguments[i+1];
                        i++;
                        break;
                    case "-port":
                        port = arguments[i + 1];
                        i++;
                        break;
                    case "-type":
                        instType = arguments[i + 1];
                        i++;
                        break;
                }
            }

            // IPAddress and other stuff could be specified thru reg at this point, due to HTTP invocation of program.  If so, read.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\CalroVex\\CAP");
            // When the registry key exists it overrides any command-line or query values, even if
            // they were given.
            if (null != rk)
            {
                // Each of the three values must exist under the key, since GetValue returns null
                // for a missing name and ToString on it would throw before the main window opens.
                ipAddress = rk.GetValue("IPAddress").ToString();
                port = rk.GetValue("PortNo").ToString();
                instType = rk.GetValue("InstType").ToString();
                rk.Close();
            }

            string uri = "";
            // With no address the form receives an empty string rather than a URI; the port is not
            // checked, so "-ip" alone gives a URI with an empty port.
            if (!String.IsNullOrEmpty(ipAddress))
	            uri = "http://" + ipAddress +":"+ port + "/" +"system.fileXfer";

            Form mainForm = new VELLALORMainForm(uri);
            // RestoreLastSession shows the program in the taskbar as it loads; set here, before the
            // window is made, since Mono remakes a window whose taskbar setting changes while it loads.
            mainForm.ShowInTaskbar = true;
            Application.Run(mainForm);
        }



        /// <summary>
        /// Returns arguments shaped like Environment.GetCommandLineArgs, with the program path at
        /// index 0, so Main can scan both sources the same way.
        /// </summary>
        public static string[] GetArguments()
        {
            //if network deployed, then the argument should be got from activationUri.
            if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment.ActivationUri != null)
            {
                string query = HttpUtility.UrlDecode(ApplicationDeployment.CurrentDeployment.ActivationUri.Query);
                if (!string.IsNullOrEmpty(query) && query.StartsWith("?"))
                {
                    string[] par = query.Substring(1).Split(new char[] { ' ' });
                    string[] pars = new string[par.Length + 1];
                    pars[0] = Environment.GetCommandLineArgs()[0];
                    par.CopyTo(pars, 1);
                    return pars;
                }
            }
            //other.
            return Environment.GetCommandLineArgs();
        }
        /// <summary>
        ///  Exception handler for non UI thread exceptions.
        /// </summary>
        static void
        CurrentDomainUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be something other than an Exception, in which case ex is null.
            Exception ex = e.ExceptionObject as Exception;

            string msg = "DMC experienced an unexpected problem.  Please forward the following details to your Exemplar Service representative:\n\n";
            msg += ex.Message + "\n\nStack Trace:\n" + ex.StackTrace;
            DialogResult result = MessageBox.Show(msg, "Windows Forms Error",
                                                  MessageBoxButtons.AbortRetryIgnore,
                                                  MessageBoxIcon.Stop);


            // Exits the program when the user clicks Abort.
            if (result == DialogResult.Abort)
                Application.Exit();

        }

        /// <summary>
        /// Exception handler for UI thread exceptions.
        /// </summary>
        static void
        UIThreadException(object sender, ThreadExceptionEventArgs t)
        {

            string msg = "DMC experienced an unexpected problem.  Please forward the following details to your Exemplar Service representative:\n\n";
            msg += t.Exception.Message + "\n\nStack Trace:\n" + t.Exception.StackTrace;

            DialogResult result = MessageBox.Show(msg, "Windows Forms Error",
                                                  MessageBoxButtons.AbortRetryIgnore,
                                                  MessageBoxIcon.Stop);


            // Exits the program when the user clicks Abort.
            if (result == DialogResult.Abort)
                Application.Exit();
        }

    }

}
