/*
 * Routes the script-related ribbon commands. TweakMenuItem sets each item's enabled, visible and
 * checked flags from the debug host state, the script document manager and the tool window host,
 * and HandleCmd carries out the matching action. Both rely on the script handler passed to the
 * constructor: the load commands replace its ScriptDebugHost, and every later state check reads
 * that host. The constructor registers observers that log script exceptions, forbidden calls and
 * error aborts, and an error abort also stops the script. Two nested consumers run around each
 * command, one before it and one after.
 */
using System;
using System.Linq;

using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using TANotificationCenter;
using CalroVex.Common.RenmeDor.PyThunk;
using PyNotifyMsg = CalroVex.Utils.PyThunk.NotifyMsg;
using System.Threading;


namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// Implements ICmdConsumer and also publishes two more consumers, one for before a command is
    /// processed and one for after.
    /// </summary>
    public class ScriptCmdConsumer : ICmdConsumer
    {
        #region ** Constructor **

        /// <summary>
        /// Supplies the debug host, event host, Enable flag and DisableUI flag that drive every
        /// state check in this class. It is set once, in the constructor.
        /// </summary>
        readonly IScriptHandler scriptHdlr;
        /// <summary>
        /// Static, so every instance shares this re-entry guard used by PreCmdHandler. It is true
        /// only while a forwarded GraphMergeByTime command is being handled.
        /// </summary>
        private static bool _handlingGraphMergeByTime;
        internal ScriptCmdConsumer(IScriptHandler scriptHandler)
        {
            scriptHdlr = scriptHandler;

            // Registers on the global NotificationCenter manager, once for each consumer
            // constructed.
            setupNotifications();

            // Both nested handlers receive this instance so they can reach its private stopScript,
            // IsScriptRunning and script handler.
            PreCmdConsumer = new PreCmdHandler(this);
            PostCmdConsumer = new PostCmdHandler(this);
        }



        #endregion

        #region ** Configure Command Implementations **

        /// <summary>
        /// Tweaks the menu item visibility 
        /// </summary>
        /// <param name="mi">MenuItemWrapper of the menu item to tweak</param>
        /// <returns>true if menu item is of interest, false otherwise</returns>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Viz only changed for menu items we care about
            var vizChange = true;

            // Any exception is swallowed. vizChange is already true at that point, so a failure
            // inside a known case still reports the item as of interest.
            try
            {
                string cmd = mi.MenuCmd;
                switch (cmd)
                {
                    case ScriptMenuCmd.ScriptFileNew:
                        mi.Enabled = true;
                        mi.Visible = mi.Enabled;
                        break;
                    case ScriptMenuCmd.ScriptFileOpen:
                        mi.Enabled = true;
                        mi.Visible = mi.Enabled;
                        break;
                    case ScriptMenuCmd.ScriptExampleOpen:
                        mi.Enabled = true;
                        mi.Visible = mi.Enabled;
                        break;
                    case ScriptMenuCmd.ScriptFileOpenPython:
                        // The Python open command appears only when the document manager's
                        // ShowPython flag is on. Visible follows Enabled.
                        mi.Enabled = ScriptDocMgr.ShowPython;
                        mi.Visible = mi.Enabled;
                        break;
                    case ScriptMenuCmd.ScriptFileSave:
                    case ScriptMenuCmd.ScriptFileClose:
                    case ScriptMenuCmd.ScriptFileSaveAs:
                        // Save, Close and Save As stay visible but are greyed out until a script
                        // document is selected.
                        mi.Enabled = ScriptDocMgr.SelectedScript != null;
                        mi.Visible = true;
                        break;
                    case ScriptMenuCmd.ScriptFileSaveAll:
                        // Save All needs at least one open document. With zero documents the item
                        // is disabled.
                        mi.Enabled = ScriptDocMgr.GetDocuments().Count > 0;
                        mi.Visible = true;
                        break;
                    case ScriptMenuCmd.ScriptFileCloseAll:
                        mi.Enabled = true;
                        mi.Visible = true;
                        break;
                    case ScriptMenuCmd.ScriptLoadRun:
                    case ScriptMenuCmd.ScriptLoadDebug:
                        // The load commands change only Enabled and leave Visible as it was. Both
                        // need CanRun and a debug state other than Run. With no debug host the
                        // state is Invalid, which is not Run, so loading is allowed.
                        mi.Enabled = (ScriptState != ScriptDebugState.Run) && (ScriptDocMgr.CanRun);
                        break;

                    case ScriptMenuCmd.ScriptRun:
                        // Run is enabled from Break, Done or Idle when CanRun holds. Invalid,
                        // meaning no debug host, and Run both disable it.
                        mi.Enabled = ((ScriptState == ScriptDebugState.Break) || (ScriptState == ScriptDebugState.Done) ||
                            (ScriptState == ScriptDebugState.Idle)) && (ScriptDocMgr.CanRun);
                        break;
                    case ScriptMenuCmd.ScriptBreak:
                        mi.Visible = mi.Enabled = false; // not supported, but left for completeness.
                        break;

                    case ScriptMenuCmd.ScriptStop:
                        // Stop follows the factory's list of running hosts rather than the debug
                        // host state. It is enabled for scripts however they were started, which
                        // matches the fallback in stopScript.
                        mi.Enabled = IsScriptRunning;
                        break;
                    case ScriptMenuCmd.ScriptStep:
                    case ScriptMenuCmd.ScriptResume:
                        mi.Visible = mi.Enabled = false;   // step handling no longer supported / used
                        break;

                    case ScriptMenuCmd.ScriptShowCodeView:
                        mi.Enabled = !(ScriptState == ScriptDebugState.Invalid);
                        // Checked shows whether the tool window is present. It uses the same key
                        // string that HandleCmd passes to toggleToolWindow, so the two must stay
                        // in step.
                        mi.Checked = toolWindowHost.ToolWindowPresent("PythonCodeViewControl");
                        break;

                    case ScriptMenuCmd.ScriptShowOutput:
                        mi.Enabled = true;                        
                        mi.Checked = toolWindowHost.ToolWindowPresent("ScriptOutputControl");
                        break;
                    case ScriptMenuCmd.ScriptShowVariables:
                        mi.Enabled = !(ScriptState == ScriptDebugState.Invalid);
                        mi.Checked = toolWindowHost.ToolWindowPresent("ScriptLocalControl");
                        break;
                    case ScriptMenuCmd.ScriptToggleEvents:
                        mi.Enabled = true;
                        // Checked mirrors the handler's Enable flag, which ScriptToggleEvents
                        // flips in HandleCmd.
                        mi.Checked = ScriptHdlr.Enable;
                        break;
                    case ScriptMenuCmd.ScriptPythonNew:
                        mi.Visible = ScriptDocMgr.ShowPython;
                        mi.Enabled = mi.Visible;
                        break;
                    case ScriptMenuCmd.ScriptPackageExtract:
                    case ScriptMenuCmd.ScriptShowPython:
                    case ScriptMenuCmd.ScriptExportPyFile:
                    case ScriptMenuCmd.ScriptCreatePackage:
                        // These four commands are forced hidden, disabled and unchecked whatever
                        // the state.
                        mi.Visible = false;
                        mi.Enabled = false;
                        mi.Checked = mi.Enabled;
                        break;
                    case ScriptMenuCmd.ScriptShowDevTools:
                        mi.Visible = ScriptDocMgr.ShowPython;
                        mi.Enabled = mi.Visible;
                        mi.Checked = ScriptDocMgr.ShowDevTools;
                        break;
                    case ScriptMenuCmd.ScriptEnableUI:
                        mi.Visible = false;
                        mi.Enabled = false;
                        break;
                    case ScriptMenuCmd.OpenScriptLocation:
                        // Both Visible and Enabled follow CanOpenScriptLocation.
                        mi.Visible = mi.Enabled = ScriptDocMgr.CanOpenScriptLocation();
                        break;
                    default:
                        // Commands not listed return false, so this consumer reports no interest
                        // in them.
                        vizChange = false;
                        break;
                }
            }
            catch(Exception)
            {
               // Eat it - only gets called for valid menus at time of Tab Click.
            }
            return vizChange;
        }


        /// <summary>
        /// Carries out the command named by mi.MenuCmd. Returns true for the cases below.
        /// ScriptFileNew, ScriptPythonNew and every other name fall to default and return false.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            var cmdHandled = true;
            // Cast on every call. Only the two load commands read BuildVariableDictionary from it.
            IScriptApp triosApp = MainApp.App as IScriptApp;

            switch (mi.MenuCmd)
            {
                case ScriptMenuCmd.ScriptFileOpen:
                    ScriptDocMgr.OpenBlocklyFile();
                    break;
                case ScriptMenuCmd.ScriptExampleOpen:
                    ScriptDocMgr.OpenExampleFile();
                    break;
                case ScriptMenuCmd.ScriptFileOpenPython:
                    ScriptDocMgr.OpenPythonFile();
                    break;
                case ScriptMenuCmd.ScriptLoadRun:
                    // Each load command builds a fresh variable dictionary and stores the new host
                    // as ScriptDebugHost, replacing any previous one. Later Run, Stop and state
                    // checks act on this host.
                    var dict = triosApp.BuildVariableDictionary(null);
                    ScriptHdlr.ScriptDebugHost = ScriptHostFactory.RunScript(MainApp.App, dict);
                    break;
                case ScriptMenuCmd.ScriptLoadDebug:
                    var dict2 = triosApp.BuildVariableDictionary(null);
                    ScriptHdlr.ScriptDebugHost = ScriptHostFactory.DebugScript(MainApp.App, dict2);
                    break;
                case ScriptMenuCmd.ScriptRun:
                    // Without CanRun, ShowNotLicensed is called and nothing runs. The command
                    // still counts as handled.
                    if (ScriptDocMgr.CanRun == false)
                    {
                        ScriptDocMgr.ShowNotLicensed();
                        break;
                    }
                    runScript();
                    break;
                case ScriptMenuCmd.ScriptResume:
                    // TweakMenuItem hides Resume, Step and Break, but they are still dispatched if
                    // the command arrives.
                    resumeScript();
                    break;
                case ScriptMenuCmd.ScriptStep:
                    stepScript();
                    break;
                case ScriptMenuCmd.ScriptBreak:
                    breakScript();
                    break;
                case ScriptMenuCmd.ScriptStop:
                    stopScript();
                    break;
                case ScriptMenuCmd.ScriptShowCodeView:
                    toggleToolWindow("PythonCodeViewControl");
                    break;
                case ScriptMenuCmd.ScriptShowOutput:
                    toggleToolWindow("ScriptOutputControl");
                    break;
                case ScriptMenuCmd.ScriptShowVariables:
                    toggleToolWindow("ScriptLocalControl");
                    break;
                case ScriptMenuCmd.ScriptToggleEvents:
                    // Flips the handler's Enable flag. In ScriptIdleHandler this flag gates all
                    // idle-tick processing of event scripts.
                    ScriptHdlr.Enable = !ScriptHdlr.Enable;
                    break;
                case ScriptMenuCmd.ScriptFileClose:
                    ScriptDocMgr.CloseSelectedFiles();
                    break;
                case ScriptMenuCmd.ScriptFileCloseAll:
                    ScriptDocMgr.CloseAllFiles();
                    break;
                case ScriptMenuCmd.ScriptFileSave:
                    ScriptDocMgr.SaveFile();
                    break;
                case ScriptMenuCmd.ScriptFileSaveAs:
                    ScriptDocMgr.SaveAsFile();
                    break;
                case ScriptMenuCmd.ScriptFileSaveAll:
                    ScriptDocMgr.SaveAll();
                    break;
                case ScriptMenuCmd.ScriptShowDevTools:
                    ScriptDocMgr.ShowDevTools = !ScriptDocMgr.ShowDevTools;
                    break;
                case ScriptMenuCmd.OpenScriptLocation:
                    ScriptDocMgr.OpenScriptLocation();
                    break;                
                default:
                    cmdHandled = false;
                    break;
            }
            return cmdHandled;
        }

        public ICmdConsumer PreCmdConsumer { get; private set; }

        public ICmdConsumer PostCmdConsumer { get; private set; }

        #endregion

        #region ** Helper Parameters/Properties **

        /// <summary>
        /// True when the script host factory reports at least one running host, whichever command
        /// started it.
        /// </summary>
        private bool IsScriptRunning
        {
            get { return ScriptHostFactory.Running().Count > 0; }
        }

        private IScriptHandler ScriptHdlr
        {
            get
            {
                return scriptHdlr;
            }
        }
        /// <summary>
        /// Static and read from MainApp.App on every access, so it returns the document manager the
        /// app holds at that moment.
        /// </summary>
        private static IScriptDocumentManager ScriptDocMgr
        {
            get
            {
                return (MainApp.App as IScriptApp).ScriptDocManager;
            }
        }
        /// <summary>
        /// Returns Invalid when there is no debug host, and the host's own DebugState otherwise. As
        /// a result, a check for Idle, Done, Run or Break implies the host is not null.
        /// </summary>
        private ScriptDebugState ScriptState
        {
            get
            {
                if (ScriptHdlr.ScriptDebugHost == null)
                    return ScriptDebugState.Invalid;
                else
                    return ScriptHdlr.ScriptDebugHost.DebugState;
            }
        }

        /// <summary>
        /// Reports the event host's state by the same rule: Invalid when the event host is null.
        /// </summary>
        private ScriptDebugState ScriptEventState
        {
            get
            {
                if (ScriptHdlr.ScriptEventHost == null)
                    return ScriptDebugState.Invalid;
                else
                    return ScriptHdlr.ScriptEventHost.DebugState;
            }
        }



        /// <summary>
        /// The main app object itself serves as the tool window host.
        /// </summary>
        private IToolWindowHost toolWindowHost
        {
            get { return (MainApp.App as IToolWindowHost); }
        }
        /// <summary>
        /// Hides the window if it is present and shows it otherwise, keyed by the control name
        /// string.
        /// </summary>
        private void toggleToolWindow(string keyStr)
        {
            if (toolWindowHost.ToolWindowPresent(keyStr))
                toolWindowHost.HideToolWindow(keyStr);
            else
                toolWindowHost.ShowToolWindow(keyStr);
        }


        #endregion

        #region ** Notification Handling **

        /// <summary>
        /// Maps three script-host notification names to the handlers below and registers onError as
        /// an error handler.
        /// </summary>
        private void setupNotifications()
        {
            NotificationCenter.Manager.addObserver(
                 "SH_EXCEPTION", sh_exception);

            NotificationCenter.Manager.addObserver(
                 "SH_ERRORABORT", sh_errorabort);

            NotificationCenter.Manager.addObserver(
                 "SH_FORBIDDEN", sh_forbidden);

            NotificationCenter.Manager.registerOnErrorHandler(0, onError);
        }
        /// <summary>
        /// Returns true for every note without looking at it.
        /// </summary>
        private bool onError(INotification note)
        {
            return true;
        }

        /// <summary>
        /// Exceptions are only logged at error level with the full notification contents. No user
        /// message and no dialog are produced.
        /// </summary>
        private void sh_exception(INotification note)
        {
            string msg;

             var notificationId = getTriosNotificationId(note, out msg);

            MainAppNotify.NotifyNoDialog(NotificationLevel.error, notificationId, 
                ProxyHelpers.BuildNotificationDictString(note));
        }

        /// <summary>
        /// Sends a user-level message with the looked-up text, then an error-level log of the full
        /// notification, then a synchronous display through the form handler.
        /// </summary>
        private void sh_forbidden(INotification note)
        {
            string msg;

            var notificationId = getTriosNotificationId(note, out msg);

            MainAppNotify.NotifyNoDialog(NotificationLevel.userMessage, notificationId, msg);
            MainAppNotify.NotifyNoDialog(NotificationLevel.error, notificationId, ProxyHelpers.BuildNotificationDictString(note));

            // Notify caller sync way.
            FormHelper.DisplayNotification(note);
        }

        private void sh_errorabort(INotification note)
        {
            string msg;

            var notificationId = getTriosNotificationId(note, out msg);

            // The resource template receives the looked-up message text as its first argument.
            msg = string.Format(Properties.Resources.ErrorAbortTemplate, msg);

            MainAppNotify.NotifyNoDialog(NotificationLevel.userMessage, notificationId, msg);
            MainAppNotify.NotifyNoDialog(NotificationLevel.error, notificationId, ProxyHelpers.BuildNotificationDictString(note));

            // The script is stopped before the synchronous display call, so the stop does not
            // depend on that call returning.
            stopScript();

            // Notify caller sync way.
            FormHelper.DisplayNotification(note);
        }

        /// <summary>
        /// Without a notificationCode entry, the ID comes from the notification name and the
        /// message is the UserCommandComplete text. With such an entry, the ID first becomes
        /// FirstException. Only a boxed ushort value replaces it. A code stored as int or any other
        /// type leaves the ID at FirstException with the default message.
        /// </summary>
        private ushort getTriosNotificationId(INotification note, out string message)
        {

            var notificationId = (ushort)PyNotifyMsg.FromNotifyMsg(note.name);

            message = NotificationMessageFactory.GetPyNotifyString((int)ExceptionId.UserCommandComplete);

            if (note.infoEx != null && note.infoEx.ContainsKey("notificationCode"))
            {
                notificationId = (ushort)ExceptionId.FirstException;
                object returnValue = note.infoEx["notificationCode"];

                // GetType is compared exactly, so a boxed int holding the same number does not
                // match.
                if (returnValue.GetType() == typeof(ushort))
                {
                    // Trios Notification are defined by numbers.  Script is numbering notification.
                    // We could also pass back string to Notification Message Factory.
                    notificationId = (ushort)returnValue;

                    // The message index is the offset from FirstException. For example, a code of
                    // FirstException plus 3 selects message 3, and a code equal to FirstException
                    // selects message 0.
                    int whichMessage = notificationId - (int)ExceptionId.FirstException;
                    message = NotificationMessageFactory.GetPyNotifyString(whichMessage);
                }
            }

            return notificationId;
        }
        #endregion

        #region ** Script Control Methods **
        /// <summary>
        /// Executes the debug host only from Idle or Done. That state check also guarantees the
        /// host is not null. Returns the host's result, or false when the state does not allow a
        /// run.
        /// </summary>
        private bool runScript()
        {
            bool status = false;
            if (ScriptState == ScriptDebugState.Idle || ScriptState == ScriptDebugState.Done)
                status = ScriptHdlr.ScriptDebugHost.Execute();
            return status;
        }
        /// <summary>
        /// Resume and Step require Break, and Break requires Run. Otherwise each of these methods
        /// returns false without touching the host.
        /// </summary>
        private bool resumeScript()
        {
            bool status = false;
            if (ScriptState == ScriptDebugState.Break)
                status = ScriptHdlr.ScriptDebugHost.Resume();
            return status;
        }
        private bool breakScript()
        {
            bool status = false;
            if (ScriptState == ScriptDebugState.Run)
                status = ScriptHdlr.ScriptDebugHost.Suspend();
            return status;
        }
        private bool stepScript()
        {
            bool status = false;
            if (ScriptState == ScriptDebugState.Break)
                status = ScriptHdlr.ScriptDebugHost.Step();
            return status;
        }
        /// <summary>
        /// Prefers the debug host: when it is in Run, it is stopped with Stop(false) and that
        /// result is returned. Otherwise it falls back to the factory's running list. An empty list
        /// returns true, a single host is stopped directly, and several hosts open a chooser. Both
        /// the single-host and chooser paths return false even though a stop is requested.
        /// </summary>
        private bool stopScript()
        {
            bool status = false;

            // If there's a debug script, great, let's stop it.
            if (ScriptHdlr.ScriptDebugHost != null && ScriptState == ScriptDebugState.Run)
            {
                if (ScriptState == ScriptDebugState.Run)
                {
                    status = ScriptHdlr.ScriptDebugHost.Stop(false);
                }
            }
            else
            {
                // No debug script, but still want to be able to stop a generically fired one.

                var running = ScriptHostFactory.Running();

                // Nothing running counts as success.
                if (running.Count == 0)
                    return true;

                if (running.Count == 1)
                {
                    ScriptHostFactory.Stop(running[0]);
                }
                else
                {
                    // A form lists the running host names in order, so the list box index equals
                    // the index into running.
                    Form f = new Form();
                    ListBox lb = new ListBox();

                    lb.Dock = DockStyle.Fill;

                    foreach (string s in running)
                    {
                        lb.Items.Add(s);
                    }
                    // Picking an entry stops that host and closes the form, so each chooser stops
                    // only one host.
                    lb.SelectedIndexChanged += delegate (object sender, EventArgs args)
                    {
                        ScriptHostFactory.Stop(running[lb.SelectedIndex]);
                        f.Close();
                    };

                    f.Controls.Add(lb);
                    // Show returns at once, so stopScript returns before the user makes a choice.
                    f.Show();
                }   
            }

            return status;
        }
        #endregion

        #region ** Notifications to Scripts\Event handling **
        /// <summary>
        /// Looked up on every access from the app's PyThunk interface factory. The notification
        /// handlers use it to display notifications synchronously.
        /// </summary>
        protected IFormHandler FormHelper
        {
            get
            {
                return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.FormHandler;
            }
        }

        #endregion


        #region ** Inner class definition **

        /// <summary>
        /// Handle pre-command, when menu is selected and before command is processed.
        /// </summary>
        internal class PreCmdHandler : ICmdConsumer
        {
            /// <summary>
            /// The parent is cast with as. HandleCmd depends on it being a ScriptCmdConsumer to
            /// reach stopScript and IsScriptRunning.
            /// </summary>
            internal PreCmdHandler(ICmdConsumer parentCmdConsumer)
            {
                ParentCmdConsumer = parentCmdConsumer as ScriptCmdConsumer;
            }
            private ScriptCmdConsumer ParentCmdConsumer { get; set; }
            #region ** Command Implementations **

            /// <summary>
            /// Returns true to cancel the command. Only the ControlStop path, when it finds an
            /// online rheology instrument, does so.
            /// </summary>
            public bool HandleCmd(MenuItemWrapper mi)
            {
                bool shouldCancelCmd = false;

                switch (mi.MenuCmd)
                {
                    case "ControlStop":
                        // Running scripts are stopped first, whether or not an instrument is
                        // attached.
                        if (ParentCmdConsumer.IsScriptRunning)
                        {
                            ParentCmdConsumer.stopScript();
                        }

                        // New Rheology Instruments should be online and prompt for Restart Required Scenario
                        //  Legacy Rheology Instruments will not be online and will have their own prompt
                        if (Instr != null && InstrumentHelper.IsRheology
                            && Instr.RunState != RunState.Closing
                            && Instr.IsOnline)
                        {
                            ((Instr as ICmdConsumer)).HandleCmd(new MenuItemWrapper("ScriptStopInstrument"));
                            // Requires an instrument that is rheology, not Closing and online.
                            // Such an instrument receives ScriptStopInstrument, and the original
                            // ControlStop is cancelled.
                            shouldCancelCmd = true;
                        }

                        break;
                    case "GraphMergeByTime":
                        // If forwarding the command leads back into this handler, the flag makes
                        // the nested call return at once instead of forwarding again.
                        if (ScriptCmdConsumer._handlingGraphMergeByTime)
                            break;

                        try
                        {
                            ScriptCmdConsumer._handlingGraphMergeByTime = true;
                            (MainApp.App as ICmdConsumer).HandleCmd(mi);
                        }
                        finally
                        {
                            // Reset in finally, so an exception in the forwarded command does not
                            // leave the guard set.
                            ScriptCmdConsumer._handlingGraphMergeByTime = false;
                        }

                        break;
                    default:
                        break;
                }

                // GraphMergeByTime and all other commands return false here, so they are not
                // cancelled.
                return shouldCancelCmd;
            }


            public bool TweakMenuItem(MenuItemWrapper mi)
            {
                // The pre handler never changes menu items.
                return false;
            }

            /// <summary>
            /// Null when the app does not implement IHasInstrument.
            /// </summary>
            private IInstrument Instr
            {
                get
                {
                    if (MainApp.App is IHasInstrument)
                        return (MainApp.App as IHasInstrument).Instrument;
                    else
                        return null;
                }
            }

            #endregion

        }

        /// <summary>
        /// Handle post-command, when menu is selected and after command is processed.
        /// </summary>
        internal class PostCmdHandler : ICmdConsumer
        {
            internal PostCmdHandler(ICmdConsumer parentCmdConsumer)
            {
                ParentCmdConsumer = parentCmdConsumer as ScriptCmdConsumer;
            }
            private ScriptCmdConsumer ParentCmdConsumer { get; set; }

            #region ** Command Implementations **

            public bool HandleCmd(MenuItemWrapper mi)
            {
                // Always reports the command as handled.
                return true;
            }

            // Patch mode : if Eventset disables User Interface, just disable everything.
            public bool TweakMenuItem(MenuItemWrapper mi)
            {
                // When DisableUI is false, nothing is changed and false is returned.
                bool vizChange = false;
                if (ParentCmdConsumer.scriptHdlr.DisableUI)
                {
                    // Callbacks from UI while debugging, just disable everything vs individually dithering.
                    switch (mi.MenuCmd)
                    {
                        case ScriptMenuCmd.ScriptEnableUI:
                            // Shown and enabled only while the document manager's ShowDevTools
                            // flag is on.
                            mi.Visible = mi.Enabled = ScriptCmdConsumer.ScriptDocMgr.ShowDevTools;	// DEV tools.
                            break;
                        case ScriptMenuCmd.ScriptStop:
                        case "ControlStop":
                        case "HelpHelp":
                        case "HomeTabExperimentChunk":
                            // These items are forced usable but do not set vizChange.
                            mi.Visible = mi.Enabled = true; // Want to be able to stop script, verify documentation
                            break;
                        default:
                            // Only items that were enabled get disabled and counted as a change,
                            // so the result is true only when something was actually turned off.
                            if (mi.Enabled)
                            {
                                mi.Enabled = false;
                                vizChange = true;
                            }
                            break;
                    }
                }
                return vizChange;
            }
            #endregion
        }


        #endregion
    }
}
