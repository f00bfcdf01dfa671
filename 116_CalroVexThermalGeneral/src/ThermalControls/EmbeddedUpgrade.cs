/*
 * Checks whether the connected instrument needs new embedded firmware and, if the user agrees,
 * installs it and then replaces the running process. UpgradeEmbeddedIfNecessary opens a session
 * through the lazily created firmware library instance and asks which modules can be upgraded. It
 * then disconnects and, when a module matches, queues PromptUpgrade on the UI thread through
 * PromptUpgradeBox. DoUpgrade reads the instrument's software version and closes the instrument
 * connection. It then runs the library upgrade on a background task while a modal restart dialog
 * waits on the UI thread. The static errorCode field is shared by the check, the task
 * continuations and NotifyErrors, and installComplete and userOffline are guarded by
 * upgradeStateLock so that whichever of the task or a dismissed dialog finishes second reports a
 * failed install.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using DiscoveryThermalFirmwareDLL;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral.ThermalControls
{
    public static class EmbeddedUpgrade
    {
        /// <summary>
        /// Embedded upgrade folder on the computer
        /// </summary>
        public static readonly string EmbeddedUpgradeDirectory = MainApp.App.Prefs.ExePath + "\\Firmware\\Discovery\\";

        /// <summary>
        /// Backing field for Instance, so Connect, CheckUpgrade, UpgradeFirmware, Disconnect, the
        /// StatusUpdated subscription and LogStatus's status read all act on the same library
        /// object.
        /// </summary>
        private static DiscoveryThermalFirmware _instance;

        public static DiscoveryThermalFirmware Instance
        {
            get
            {
                // Created on the first read and reused for every later call in this class.
                if (_instance == null)
                {
                    _instance = new DiscoveryThermalFirmware();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set by UpgradeEmbeddedIfNecessary when any listed module matches, and cleared by each
        /// successful check before matching.
        /// </summary>
        public static bool embeddedUpgradeAvailable = false;
        /// <summary>
        /// Set true only by the fault continuation in DoUpgrade when the upgrade task throws;
        /// nothing in this class reads it.
        /// </summary>
        public static bool dllException = false;

        /// <summary>
        /// installComplete is cleared before the upgrade task starts and set by its success
        /// continuation. userOffline is set when the restart dialog closes with anything but OK.
        /// Both are read and written under upgradeStateLock.
        /// </summary>
        public static bool installComplete = false;
        public static bool userOffline = false;

        /// <summary>
        /// Makes "set my flag, read the other flag" atomic for the task continuation and the UI
        /// thread, so exactly one of them sees both flags set and calls NotifyErrors.
        /// </summary>
        private static readonly object upgradeStateLock = new object();

        /// <summary>
        /// Last result from Connect, CheckUpgrade or UpgradeFirmware, or Error after an exception.
        /// NotifyErrors reads only this field, so it must be assigned before that call.
        /// </summary>
        public static DiscoveryThermalFirmware.InstallationErrors errorCode;

        /// <summary>
        /// Signature used to marshal PromptUpgrade onto the UI thread with its startup argument.
        /// </summary>
        private delegate void PromptUpgradeDelegate(InstStartupInfo startup);

        /// <summary>
        /// Since exiting could cause Trios to hang, notify user about the exit and manually exit TOXS
        /// </summary>
        public static void NotifyClearCacheAndShutdown()
        {
            // The message is shown first, and exit is requested only if the application implements
            // ICmdConsumer. Otherwise the method returns after the message.
            TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.InformationTitle, Properties.Resources.ChangeInstSerialNumberChangedInformation, MessageBoxIcon.Asterisk);
            //Exit program
            ICmdConsumer tempApp = MainApp.App as ICmdConsumer;
            if (tempApp != null)
                tempApp.HandleCmd(new MenuItemWrapper("Exit"));
        }

        /// <summary>
        /// Upgrade the instrument embedded firmware if necessary if the instrument requires it
        /// </summary>
        /// <param name="startup"></param>
        public static void UpgradeEmbeddedIfNecessary(InstStartupInfo startup)
        {
            // Users without the firmware-update setting skip the check entirely, including the
            // network connection.
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting))
            {
                return;
            }
            // Stays empty when the instrument is offline or CheckUpgrade fails.
            List<string> instrumentList = new List<string>();

            // An offline instrument is neither checked nor reported.
            if (!(startup.InstOffline))
            {
                //check for dll exceptions only here since nothing else should get touched??
                try
                {
                    // An exception here leaves errorCode at Error, which matches neither port nor
                    // host code, so execution still continues to CheckUpgrade below.
                    errorCode = Instance.Connect(startup.InstDotIP);
                }
                catch (Exception ex)
                {
                    errorCode = DiscoveryThermalFirmware.InstallationErrors.Error;
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 2009,
                        Properties.Resources.EmbeddedUpgrade_UpgradeEmbeddedIfNecessary_Trios_failed_to_check_for_firmware_updates_due_to_an_exception, ex);
                }

                // The codes are compared by the text of their enum names with Contains, not by
                // equality. Either code returns early with a warning, and Disconnect is not called
                // on this path.
                if (errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Cannot_find_Port.ToString())
                    || errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Destination_Host_not_reachable.ToString()))
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 2009,
                        Properties.Resources.EmbeddedUpgrade_UpgradeEmbeddedIfNecessary_Trios_failed_to_check_for_firmware_updates___Port_22_must_be_open_for_ssh_communication);
                    return;
                }

                //ssh session was established and begin to check for updates
                else
                {
                    try
                    {
                        // CheckUpgrade overwrites the code from Connect (out parameter). Only NONE
                        // afterwards lets the prompt appear.
                        instrumentList = Instance.CheckUpgrade(EmbeddedUpgradeDirectory, out errorCode);
                    }
                    catch (Exception ex)
                    {
                        errorCode = DiscoveryThermalFirmware.InstallationErrors.Error;
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                           2009,
                           Properties.Resources.EmbeddedUpgrade_UpgradeEmbeddedIfNecessary_Trios_failed_to_check_for_firmware_updates___Exception_Occured, ex);
                        // The session is closed on the exception path here and on the normal path
                        // below, so it is always released before any prompt is shown.
                        Instance.Disconnect();
                        return;
                    }

                    Instance.Disconnect();

                    if (errorCode == DiscoveryThermalFirmware.InstallationErrors.NONE)
                    {
                        // Reset before matching so a true left from an earlier check cannot
                        // trigger a prompt for this instrument.
                        embeddedUpgradeAvailable = false;
                        foreach (string s in instrumentList)
                        {
                            // Only the instrument type is lowercased, so the module name is
                            // matched case-sensitively. A module also matches whenever its name
                            // contains flash, boot, rtp or usb, whatever the type. For example,
                            // type "ABC" with list {"xyz", "bootloader"} sets the flag through
                            // "boot".
                            if (startup.InstType.ToLower().Contains(s) || s.Contains("flash") || s.Contains("boot") || s.Contains("rtp") || s.Contains("usb"))
                            {
                                embeddedUpgradeAvailable = true;
                            }
                        }

                        if (embeddedUpgradeAvailable)
                        {
                            // The firmware-update setting is checked again right before the prompt
                            // is queued.
                            if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting))
                                PromptUpgradeBox(startup);
                        }
                    }
                    else
                    {
                        // Any code other than NONE after CheckUpgrade is reported with the same
                        // message, with the firmware directory path appended.
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                           2009,
                           Properties.Resources.EmbeddedUpgrade_UpgradeEmbeddedIfNecessary_Trios_failed_to_check_for_firmware_updates__Failed_to_find_the_Firmware_folder_at_ + EmbeddedUpgradeDirectory);
                    }
                }
            }
        }

        public static void PromptUpgradeBox(InstStartupInfo startup)
        {
            // The prompt is posted only when the caller is off the UI thread. A call made on the
            // UI thread shows nothing.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new PromptUpgradeDelegate(PromptUpgrade), new object[] { startup });
            }
        }

        public static void PromptUpgrade(InstStartupInfo startup)
        {
            // Logs the availability notice, then shows a Yes/No box. The lambda supplies the
            // default answer from the registered modal-dialog result provider.
            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 2003,
                Properties.Resources.NotificationOfUpdateAvailable);

            if (TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.EmbeddedUpdateDialogTitle,
                Properties.Resources.EmbeddedUpdateDialogDescription,
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question,
                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                             .ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptEmbeddedUpdateDialog()) == DialogResult.Yes)
            {
                // Only Yes starts the upgrade. No returns with the instrument connection
                // untouched.
                DoUpgrade(startup);
            }
            //else is no, do nothing proceed as normal
        }

        public static void DoUpgrade(InstStartupInfo startup)
        {
            DiscoveryThermalFirmware.InstallationErrors connectResult;

            try
            {
                // A new session is opened because UpgradeEmbeddedIfNecessary disconnected after
                // its check.
                connectResult = Instance.Connect(startup.InstDotIP);
            }
            catch (Exception ex)
            {
                // Only the exception case produces Error here, and only Error stops the upgrade.
                // Port or host codes returned by Connect still proceed.
                connectResult = DiscoveryThermalFirmware.InstallationErrors.Error;
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                    2009,
                    Properties.Resources.EmbeddedUpgrade_DoUpgrade_Trios_failed_to_upgrade_Firmware___SFTP_Connection_failed, ex);
            }

            if (connectResult != DiscoveryThermalFirmware.InstallationErrors.Error)
            {
                bool criticalError = false;
                // Template for the arguments of the relaunched process, filled from the current
                // startup parameters after the restart dialog returns OK.
                string args = "--IP {0} --TYPE {1} --LAN {2} --MASTER {3} --USERLEVEL {4} --HIDECONNFORM true";

                // Must run before InstOffline is set below, because GetVersionNumberFromString
                // queries the instrument only while it is online.
                Version versionNumber = GetVersionNumberFromString(startup, "Instrument.SoftwareVersionNumber");

                // Also runs before InstOffline is set, because CloseConnection saves the RPC cache
                // only for an online instrument.
                CloseConnection(startup);

                // From here the startup info reports the instrument as offline for every later
                // caller.
                startup.InstOffline = true;
                //check if record stream from p5l class is ongoing and stop with isFlashing flag
                TAXmlRpcProxyBase.ImplementCallback(false, string.Empty, 0);

                // If the real-time signals form is open, its timer is disabled so it stops firing
                // while the instrument is being flashed.
                RealTimeSignalsForm openForm = Application.OpenForms["RealTimeSignalsForm"] as RealTimeSignalsForm;
                if (openForm != null)
                {
                    openForm.timer1.Enabled = false;
                }

                // Cleared before the task starts so that a true value can only come from this
                // run's success continuation.
                installComplete = false;
                //It would be safer to also queue this on the UI thread but i felt it would be unthreadsafe to do so twice
                Task<DiscoveryThermalFirmware.InstallationErrors> newthread = Task.Factory.StartNew(() => Instance.UpgradeFirmware(EmbeddedUpgradeDirectory));

                // Runs only when the task faulted, because both completion and cancellation are
                // excluded. Wait rethrows the fault as AggregateException. The catch unsubscribes
                // LogStatus, sets Error and notifies the user. It also sets the captured
                // criticalError, which the OK branch reads to skip NotifyErrors and the relaunch.
                newthread.ContinueWith((result) =>
                        {
                            //check if any dll exceptions threw
                            try
                            {
                                newthread.Wait();
                            }
                            catch (AggregateException ex)
                            {
                                Instance.StatusUpdated -= LogStatus;
                                errorCode = DiscoveryThermalFirmware.InstallationErrors.Error;

                                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                    2011,
                                    Properties.Resources.EmbeddedUpgrade_DoUpgrade_Firmware_encountered_an_error__please_reboot_the_common_cabinet_and_attempt_again___If_continual_failures_occur_contact_a_CalroVex_representative);

                                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                    2011,
                                    Properties.Resources.EmbeddedUpgrade_DoUpgrade_Firmware_Exception_Occured, ex);

                                criticalError = true;
                                dllException = true;
                            }
                        }, TaskContinuationOptions.AttachedToParent | TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled);

                // Runs only on successful completion and stores the code returned by
                // UpgradeFirmware. Under the lock it marks the install done and reads userOffline.
                // If the dialog was already dismissed without OK, that path saw installComplete
                // false, so this side reports any code other than NONE.
                newthread.ContinueWith((result) =>
                        {
                            bool offlineAlready;
                            lock (upgradeStateLock)
                            {
                                errorCode = newthread.Result;

                                installComplete = true;
                                offlineAlready = userOffline;
                            }

                            if (offlineAlready)
                            {
                                if (errorCode != DiscoveryThermalFirmware.InstallationErrors.NONE)
                                {
                                    NotifyErrors();
                                }
                            }
                        }, TaskContinuationOptions.OnlyOnRanToCompletion
                        );

                // Removing before adding keeps LogStatus subscribed once across repeated upgrades.
                // The subscription happens after the task starts, so status raised earlier is not
                // logged.
                Instance.StatusUpdated -= LogStatus;
                Instance.StatusUpdated += LogStatus; //delegate and shd be used only for status update, cannot accompany any results

                // The modal dialog blocks this thread until the restart wait ends. Its default
                // result comes from the provider for this startup.
                using (DialogWrapper<WaitForInstrumentRestart> dialog = DialogWrapper.CreateFromForm(new WaitForInstrumentRestart(startup, true)))
                {
                    DialogResult dialogReturn = dialog.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                                                                                                                                  .ElsaFen_ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptWaitForInstrumentRestart(startup));
                    // OK reports errors unless the task faulted, relaunches if no critical error
                    // was found, and then kills the current process in every case.
                    if (dialogReturn == DialogResult.OK)
                    {
                        if (!criticalError)
                        {
                            // NotifyErrors returns true only for the connection, mismatch and
                            // boot-module codes, and those suppress the relaunch below.
                            criticalError = NotifyErrors();
                        }

                        if (!criticalError)
                        {
                            // Empty unless the application exposes instrument startup parameters.
                            string connection = String.Empty;

                            IAppInstruments appInstruments = MainApp.App as IAppInstruments;

                            if (appInstruments != null)
                            {
                                StartupParametersBase instStartup = appInstruments.StartupParametersBase;

                                if (instStartup != null)
                                {
                                    connection = instStartup.InstDotIP
                                        + ((instStartup.InstPortNo == 0) ? string.Empty : (":" + Convert.ToString(instStartup.InstPortNo)));

                                    // UseShellExecute is false, so the named executable is started
                                    // directly with the formatted argument string.
                                    ProcessStartInfo processHandle = new ProcessStartInfo("trios.exe");
                                    processHandle.UseShellExecute = false;
                                    processHandle.Arguments = String.Format(args, connection,
                                        instStartup.InstrumentType, instStartup.Language, instStartup.BeMaster, instStartup.UserLevel, versionNumber);
                                    Process toaGo = Process.Start(processHandle);
                                    // Waits until the new process's message loop is idle before
                                    // this process is killed.
                                    toaGo.WaitForInputIdle();
                                }
                            }
                        }

                        Process currentToa = Process.GetCurrentProcess();
                        // Kill ends this process without normal shutdown. It is reached on every
                        // OK result, whether or not a new process was started.
                        currentToa.Kill();
                    }
                    else
                    {
                        //drop the user offline
                        bool installDone;
                        // Marking userOffline and reading installComplete under the same lock
                        // pairs with the success continuation, so a finished install is reported
                        // here and an unfinished one is reported there.
                        lock (upgradeStateLock)
                        {
                            userOffline = true;
                            installDone = installComplete;
                        }

                        // The task may already have finished before the dialog closed.
                        if (installDone && errorCode != DiscoveryThermalFirmware.InstallationErrors.NONE)
                        {
                            NotifyErrors();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true after an error dialog for the unreachable, mismatch and boot-module codes.
        /// Listed install failures show a dialog containing the code name and return false. NONE
        /// shows a success dialog. Any other code shows nothing and returns false.
        /// </summary>
        public static bool NotifyErrors()
        {
            //shut everything down if encountered too many errors.
            switch (errorCode)
            {
                // Both unreachable cases and an instrument mismatch share one error dialog and
                // count as critical.
                case DiscoveryThermalFirmware.InstallationErrors.Cannot_find_Port:
                case DiscoveryThermalFirmware.InstallationErrors.Destination_Host_not_reachable:
                case DiscoveryThermalFirmware.InstallationErrors.InstrumentMismatch:
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        2010,
                        Properties.Resources.EmbeddedUpgrade_NotifyErrors_Firmware_Failed_to_Boot__Check_the_Common_Cabinet_is_powered_and_connected_to_the_network___Reconnect_Trios_and_try_again___If_issue_continues_contact_a_CalroVex_representative);
                    return true;
                // A failed boot-module upgrade has its own message and is also critical.
                case DiscoveryThermalFirmware.InstallationErrors.Boot_module_upgrade_failed:
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        2012,
                        Properties.Resources.EmbeddedUpgrade_NotifyErrors_Firmware_module_failed_to_upgrade___Please_reboot_the_common_cabinet___If_cabinet_does_not_recover_call_a_CalroVex_representative);
                    return true;
            }

            //if any part of the update is not success
            if (errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.File_not_found.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.FWE_Failed.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.FWE_Incompat.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Header_not_found.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Installation_Failed.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Invalid_file.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Module_not_found.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Module_Version_Incompat.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.RTM_Failed.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.RTM_Incompat.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.StartApp_Failed.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.TAVersion_Incompat.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Transfer_Failed.ToString()) ||
                errorCode.ToString().Contains(DiscoveryThermalFirmware.InstallationErrors.Verification_Failed.ToString()))
            {
                // The code's enum name is inserted between two resource strings in the dialog
                // text.
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    2013,
                    Properties.Resources.EmbeddedUpgrade_NotifyErrors_Firmware_upgrade_was_unsuccessful__Error__ + errorCode.ToString() + Properties.Resources.EmbeddedUpgrade_NotifyErrors____Click_OK_to_reconnect_Trios___Contact_a_TA_representative_if_multiple_attempts_fail);
            }

            // Reached only for non-critical codes, so the success dialog is shown only when the
            // install returned NONE.
            if (errorCode == DiscoveryThermalFirmware.InstallationErrors.NONE)
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 2014, Properties.Resources.EmbeddedUpgrade_NotifyErrors_Firmware_installed_successfully__click_OK_to_reconnect_Trios_to_the_instrument);
            }

            // Every non-critical path returns false, including unlisted codes that showed no
            // dialog.
            return false;
        }

        /// <summary>
        /// Closes the current connection. The XmlRpcStream
        /// will stop sending for streamers and the logout wont be sent
        /// for regular commands. The program will be unusable after cutting the connection
        /// therefore it is recommended to close or warn the user after closing the connection
        /// </summary>
        /// <param name="startup"></param>
        public static void CloseConnection(InstStartupInfo startup)
        {
            // Any failure while saving the cache is swallowed so the receiver shutdown and logout
            // below still run.
            try
            {
                // The cache is saved only when RPC recording is on and the instrument is still
                // online.
                if (TAXmlRpcProxyBase.RecordXmlRpcMethodCalls && !startup.InstOffline)
                {
                    TAXmlRpcProxyBase.SaveRpcObjectsCache(startup);
                }
            }
            catch
            {
            }

            // stop the data receiver from asking for more data
            if (NGDataFileInfo.DataReceiver != null)
                NGDataFileInfo.DataReceiver.StopThread = true;

            // the instrument wont stop sending data when the logout command is received
            // if the streamer is busy receiving data. Since the data receiver already puts a stop
            // in place, we need to wait for this ongoing receiving process to timeout. This is the only
            // way to avoid having the instrument send data after its been closed in certain cases (actsweeps with lots of data)
            if (NGDataFileInfo.LvThread != null && NGDataFileInfo.LvThread.IsAlive)
                NGDataFileInfo.LvThread.Join(1000);

            // Cleared even if Join timed out after 1000 ms with the thread still alive.
            NGDataFileInfo.LvThread = null;

            // Logout is sent last, after the receiver has been told to stop and the streaming
            // thread has been given time to finish.
            TAXmlRpcProxyBase.LogoutFromInstrument(startup.GetUrl());
        }

        public static void LogStatus(object source, EventArgs e)
        {
            // Logs the library's current status text. It is subscribed to StatusUpdated in
            // DoUpgrade and unsubscribed if the upgrade task faults.
            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 2014, Instance.status);
        }

        /// <summary>
        /// Gets the version being installed from the instrument.
        /// </summary>
        /// <param name="dmcString">The string being requested from the instrument for e.g "Instrument.SoftwareVersionNumber"</param>
        /// <returns>The Software version of the instrument</returns>
        private static Version GetVersionNumberFromString(InstStartupInfo startup, string dmcString)
        {
            // Returned unchanged when startup is null, the instrument is offline, or the reply is
            // not a TAStringSet with a non-blank value.
            Version result = new Version("999.0");

            if (startup != null && !(startup.InstOffline))
            {
                object ret = TAXmlRpcProxyBase.CallRemoteMethod(dmcString,
                    typeof(TAStringSet), startup, new object[] { TACommandType.Parameter, null });

                if (ret is TAStringSet && !string.IsNullOrWhiteSpace((ret as TAStringSet).value))
                {
                    string softwareVersion = (ret as TAStringSet).value;
                    // A value whose first character is not a digit has everything up to and
                    // including its first dot removed. A remainder beginning "10." is then
                    // replaced by "0.0.0". For example, "X.10.3" becomes "10.3" and then "0.0.0".
                    if (!string.IsNullOrWhiteSpace(softwareVersion) && !Char.IsDigit(softwareVersion[0]))
                    {
                        //this check exists for software versions
                        softwareVersion = softwareVersion.Substring(softwareVersion.IndexOf('.') + 1);

                        //because of improper software versions of pre 3.0
                        if (softwareVersion.StartsWith("10."))
                        {
                            softwareVersion = "0.0.0";
                        }
                    }

                    //here we check for firmware versions
                    if (!string.IsNullOrWhiteSpace(softwareVersion))
                    {
                        // Removes every character except digits and dots before parsing, so "2.5b"
                        // becomes "2.5" and yields version 2.5.
                        result = new Version(System.Text.RegularExpressions.Regex.Replace(softwareVersion, "[^.0-9]", ""));
                    }
                }
            }

            return result;
        }
    }
}
