/*
 * Builds and maintains the application's status bar for the instrument and covers several
 * shutdown, stop and menu duties. StatusBarAdditions creates labels for procedure run and end
 * status, one label per node, a clock and a Ready label. It then subscribes to instrument and
 * cortex events that keep those labels current, set a camera caption and post notifications.
 * AddStatusBarItem fills _nodeStatusBarItemMap, and the event handlers later look labels up in it
 * by node role. The rest of the file saves the tray and firmware logs before disconnecting, sends
 * stop commands, creates result files and sets the state of known menu commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.General
{
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument,
        INavigationProvider,
        IInstrumentDocumentSupport,
        IExecutionServiceErrorDelegate,
        IExecutionServiceInstrumentDelegate,
        ITestServiceTriosPluginDelegate,
        IApplicationServiceTriosPluginDelegate,
        IService,
        INotifyPropertyChanged,
        IDisposable,
        ICmdConsumer,
        ICalibrationSummaryManagement,
        IVeryFastSerializableObjectFactory,
        ISupportsInstrumentCalibration,
        IInstrumentDataSupport,
        IFileTokens,
        ICalibrationServiceTriosPluginDelegate,
        IInstrumentActivity,
        IInstrumentAutomation,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        ISupportEndOfResultFileAction,
        IInstrumentInitialization,
        IImageProvider
    {
        /// <summary>
        /// Add status bar items
        /// </summary>
        protected virtual void StatusBarAdditions()
        {
            //See if the host for the status bar exists
            IStatusBarHost host = MainApp.App as IStatusBarHost;
            // Labels, the timer and the event handlers are created only while no node label has
            // been recorded. A later call with a host present takes the else branch instead. With
            // no IStatusBarHost neither branch runs and nothing is shown.
            if (host != null && _nodeStatusBarItemMap.Count == 0)
            {
                //Create a label for procedural status
                IStatusBarLabel Procedurelabel = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                // The initial text uses a literal prefix and the raw status value. The cortex
                // handler below later replaces it with Resources.RunStatus and the mapped string
                // from _procedureRunStatusToString.
                Procedurelabel.Text = "Run Status:" + TheMercuryInstrument.Cortex.ProcedureRunStatus;
                // Add places the label on the bar; right-side labels are added in order: run
                // status, end status, nodes, clock.
                Procedurelabel.Add(StatusBarPosition.right);
                //Add the labe to collection
                _propertyStatusBarItemMap.Add("ProcedureRunStatus", Procedurelabel);

                //Create a label for procedural ending status
                IStatusBarLabel ProcedureEndingLabel = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                // As with the run label, this text is replaced on the first ProcedureEndStatus
                // change with the localized prefix and mapped string.
                ProcedureEndingLabel.Text = "End Status:" + TheMercuryInstrument.Cortex.ProcedureEndStatus;
                ProcedureEndingLabel.Add(StatusBarPosition.right);
                //Add the labe to collection
                _propertyStatusBarItemMap.Add("ProcedureEndStatus", ProcedureEndingLabel);

                //Get the nodes. Make sure Environment is node[0], Sample is node[1]
                var mercuryInstrumentNodeBases = TheMercuryInstrument.Nodes.ToList();
                // The nodes are copied into a list so they can be reordered here without touching
                // TheMercuryInstrument.Nodes.
                if (mercuryInstrumentNodeBases.Any(x => x.Role == MercuryNodeRole.Environment))
                {
                    // Any has just confirmed a match, so this is not null. Only the first
                    // Environment node moves; any others keep their relative place.
                    var mercuryInstrumentNodeBase = mercuryInstrumentNodeBases.FirstOrDefault(x => x.Role == MercuryNodeRole.Environment);
                    mercuryInstrumentNodeBases.Remove(mercuryInstrumentNodeBase);
                    mercuryInstrumentNodeBases.Insert(0, mercuryInstrumentNodeBase);

                }

                // Sample goes to index 1 whether or not an Environment node exists, or to index 0
                // when it is the only node. Without one, Sample lands after whatever node is first.
                if (mercuryInstrumentNodeBases.Any(x => x.Role == MercuryNodeRole.Sample))
                {
                    // For example, [Environment, A, Sample] loses Sample, leaving 2 items.
                    // Math.Min(1, 2) is 1, giving [Environment, Sample, A].
                    var mercuryInstrumentNodeBase = mercuryInstrumentNodeBases.FirstOrDefault(x => x.Role == MercuryNodeRole.Sample);
                    mercuryInstrumentNodeBases.Remove(mercuryInstrumentNodeBase);
                    mercuryInstrumentNodeBases.Insert(Math.Min(1, mercuryInstrumentNodeBases.Count), mercuryInstrumentNodeBase);

                }
                //Loop through the nodes, add an item to the status bar for each node
                foreach (IMercuryNode node in mercuryInstrumentNodeBases)
                {
                    // Each call records a label in _nodeStatusBarItemMap, so once any node is
                    // added, later calls of this method take the else branch.
                    AddStatusBarItem(node);
                }

                #region Status bar clock

                //Always display the time
                IStatusBarLabel clock = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                // The "T" format is the current culture's long time pattern. Setting it here means
                // the label shows a time before the first Elapsed event one second later.
                clock.Text = DateTime.Now.ToString("T");
                // The clock icon is set once and is not changed by the timer.
                clock.Image = Resources.clock;
                clock.Add(StatusBarPosition.right);

                #endregion

                //Ready:
                IStatusBarLabel lbl = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                // This is the only label placed on the left side.
                lbl.Text = "Ready:";
                lbl.Add(StatusBarPosition.left);

                // An Interval of 1000 milliseconds gives one Elapsed event per second once Start
                // is called.
                var timer = new System.Timers.Timer
                {
                    Interval = 1000,
                };

                //Once per second, update the clock in the status bar
                timer.Elapsed += (sender, args) =>
                {
                    // The closure captures the clock label, so only the text is rewritten; no new
                    // item is created per tick.
                    clock.Text = DateTime.Now.ToString("T");
                };

                timer.Start();

                #region Double line status bar events

                //Subscribe to mercury instrument node online/offline status
                TheMercuryInstrument.NodeOnlineStatusChanged += (sender, node) =>
                {
                    // Labels are found by Role, not by node instance. First needs a label for this
                    // role in the map. Online and ready gives green, online and not ready gives
                    // red, and offline gives the inactive blue icon.
                    if (node.IsOnline && node.IsReadyForExperiment)
                        _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role).Value.Image = Resources.nav_plain_green;

                    else if (node.IsOnline && !node.IsReadyForExperiment)
                        _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role).Value.Image = Resources.nav_plain_red;

                    else
                        _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role)
                            .Value.Image = Resources.nav_plain_blue_inactive;

                    // This reduces to: a non-optional node's label is shown in every case, and an
                    // optional node's label is shown only while the node is online.
                    _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role).Value.Visible = (!node.Optional) || (node.Optional && node.IsOnline);

                };

                //Subscribe to active error changes
                TheMercuryInstrument.NodeActiveErrorsChanged += (sender, node) =>
                {
                    //If node offline, we dont want to change image
                    //as it interferes with the offline image
                    if (!node.IsOnline)
                        return;

                    //If the node has active errors
                    if (node.IsOnline)
                    {
                        // An online node with active errors or not ready for an experiment turns
                        // red. The return skips the green assignment below, so after this check
                        // green is set only for an online, error-free, ready node.
                        if (node.HasActiveErrors || !node.IsReadyForExperiment)
                        {
                            _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role).Value.Image = Resources.nav_plain_red;
                            return;
                        }
                    }
                    
                    //Lastly if the node is online,but  ready for experiment (no active errors)
                    if (node.IsReadyForExperiment)
                        _nodeStatusBarItemMap.First(x => x.Key.Role == node.Role).Value.Image = Resources.nav_plain_green;

                };


                //Subscribe to changes in the cortex
                TheMercuryInstrument.Cortex.PropertyChanged += (sender, args) =>
                   {
                       // One try covers every property branch, so a failed lookup or cast in any
                       // branch is logged by the catch below and goes no further than this
                       // handler.
                       try
                       {
                           //End status
                           if (args.PropertyName == "ProcedureEndStatus")
                           {
                               // A ProcedureEndStatus with no entry in _procedureEndStatusToString
                               // throws KeyNotFoundException, which the catch below logs; the
                               // label then keeps its previous text.
                               _propertyStatusBarItemMap["ProcedureEndStatus"].Text =
                                   String.Format("{0}:{1}",
                                                 Resources.EndStatus,
                                                 _procedureEndStatusToString[TheMercuryInstrument.Cortex.ProcedureEndStatus.Value]);

                           }//ENd Status

                           //Procedure Status
                           if (args.PropertyName == "ProcedureRunStatus")
                           {
                               // Same pattern as the end status: the localized prefix, a colon,
                               // then the mapped run-status string.
                               _propertyStatusBarItemMap["ProcedureRunStatus"].Text = String.Format("{0}:{1}", Resources.RunStatus, _procedureRunStatusToString[TheMercuryInstrument.Cortex.ProcedureRunStatus.Value]);

                           }//Procedure status


                           //RTSS 
                           if (args.PropertyName == "RealTimeSignalsStatus")
                           {
                               // The caption is built only while a results file is set and the
                               // instrument type is DSC; other instruments and idle states leave
                               // the caption alone.
                               if (_resultsFile != null && TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DSC)
                               {
                                   // The as cast yields null for any other status type, and
                                   // reading SignalList from null throws NullReferenceException,
                                   // which the catch below logs.
                                   var status = TheMercuryInstrument.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus;
                                   // The caption joins the sample name, the signal at index 75
                                   // with two decimals and a °C suffix, and the signal at index
                                   // 223 with an "s" suffix.
                                   var caption = string.Format("{0} {1:F2} °C {2}s", _resultsFile.Sample.Name,
                                                               status.SignalList[75],
                                                               status.SignalList[223]);
                                   // The caption goes to the VideoCaptureControl of _cameraForm; a
                                   // null form also ends in the catch.
                                   _cameraForm.VideoCaptureControl.Caption = caption;
                               }



                           }//RTSS Scrubber


                           //Current Temperature
                           if (args.PropertyName == "CurrentTemperature")
                           {
                               // The temperature is read from the real-time signal list, not from
                               // a separate property. The index comes from
                               // GetControlTemperatureEnum.
                               var status = TheMercuryInstrument.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus;

                               //Broadcast a signal out with 1 arg ( current temp)
                               TANotificationCenter.NotificationCenter.Manager.post("II_CURRENTTEMPERATURE", new TANotificationCenter.Notification
                               {
                                   name = "II_CURRENTTEMPERATURE",
                                   sender = this,
                                   info = new Dictionary<string, string>()  {
                                          { 
                                            "current_temperature", 
                                             status.SignalList[TheMercuryInstrument.GetControlTemperatureEnum()].ToString()
                                          }
                                   }

                               }

                               );


                               //Broadcast a signal out for  realtimesignals
                               TANotificationCenter.NotificationCenter.Manager.post("II_REALTIMESIGNALS", new TANotificationCenter.Notification
                               {
                                   name = "II_REALTIMESIGNALS",
                                   sender = this,
                                   infoEx = new Dictionary<string, object>()  {
                                          { 
                                            "realtimesignals", 
                                             status.SignalList 
                                          }
                                   }

                               }

                               );

                           }

                       }
                       catch (Exception ex)
                       {
                           // The exception is logged at debug level and swallowed, so the handler
                           // returns normally to whatever raised PropertyChanged.
                           _logger.Debug("EXCEPTION CAUGHT IN PLUGIN CORTEX PROPERTY CHANGED EVENT HANDLER: ", false, ex);
                       }
                   };





                #endregion


            }
            else if (host != null && _nodeStatusBarItemMap.Count != 0)
            {
                // On later calls only optional nodes that are now online are made visible. Nothing
                // is hidden here, and no new labels or handlers are added.
                foreach (var item in _nodeStatusBarItemMap.Where(x => x.Key.Optional))
                {
                    if (item.Key.IsOnline)
                        item.Value.Visible = true;
                }
            }
        }

        /// <summary>
        /// Add a single node/surface to the status bar
        /// </summary>
        /// <param name="node"></param>
        private void AddStatusBarItem(IMercuryNode node)
        {
            //See if the host for the status bar exists
            IStatusBarHost host = MainApp.App as IStatusBarHost;
            // With no status bar host there is nowhere to add the label, and the map is left
            // unchanged.
            if (host == null)
                return;

            // Only one label is kept per role; a second node with an already mapped role gets no
            // label. The role-based lookups in the handlers rely on this.
            if (_nodeStatusBarItemMap.Any(x => x.Key.Role == node.Role))
                return;

            //Create a label for the node
            IStatusBarLabel nodeLabel = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
            // The label shows the node's LocalizedName with no prefix.
            nodeLabel.Text = node.LocalizedName;

            //Set icons in case of error or not connected (also done by the observer later)
            if (!node.IsOnline)
                nodeLabel.Image = Resources.nav_plain_blue_inactive;
            else if (node.IsOnline && node.IsReadyForExperiment)
                nodeLabel.Image = Resources.nav_plain_green;
            else if (node.IsOnline)
                if (!node.IsReadyForExperiment || node.HasActiveErrors)
                    nodeLabel.Image = Resources.nav_plain_red;

            //Hide optional surfaces that are not online yet
            nodeLabel.Visible = (!node.Optional) || (node.Optional && node.IsOnline);
            // The label is added to the bar even when hidden, so a later Visible change can show
            // it without re-adding it.
            nodeLabel.Add(StatusBarPosition.right);

            // Every node's item shares OnMenuClick, and its Tag stores the node the item was
            // created for.
            var ErrorCodesMenuItem = new MenuItem($"{Resources.ShowErrors}...");
            ErrorCodesMenuItem.Tag = node;
            ErrorCodesMenuItem.Click += OnMenuClick;

            // For non-developers this item stays empty, and the ternary below leaves it out of the
            // menu.
            MenuItem ToggleOnlineOffline = new MenuItem();

            if (UserLevel == UserLevels.Developer)
            {
                // The developer item replaces the placeholder and gets its own Tag and Click
                // handler.
                ToggleOnlineOffline = new MenuItem("Toggle Online/Offline");
                ToggleOnlineOffline.Tag = node;
                ToggleOnlineOffline.Click += ToggleOnlineOnClick;

            }

            // Developers get two entries, Show Errors and Toggle Online/Offline, while every other
            // user level gets only Show Errors.
            var contextMenu = (UserLevel == UserLevels.Developer) ? new ContextMenu(new MenuItem[] { ErrorCodesMenuItem, ToggleOnlineOffline }) : new ContextMenu(new MenuItem[] { ErrorCodesMenuItem });

            nodeLabel.ContextMenu = contextMenu;

            //Add an observer for this sensor
            _nodeStatusBarItemMap.Add(new KeyValuePair<IMercuryNode, IStatusBarLabel>(node, nodeLabel));

        }

        /// <summary>
        /// Handles context menu events to toggle the online/offline status
        /// </summary>
        /// <param name="sender">event src</param>
        /// <param name="eventArgs"></param>
        private void ToggleOnlineOnClick(object sender, EventArgs eventArgs)
        {

        }

        public override IResultsFile CreateExperiment()
        {
            // Each call returns a new ResultsFile; nothing is reused between calls.
            return new ResultsFile();
        }

        public override void CloseConnection()
        {
            // The execution service is notified before the tray save, the log transfer and
            // Disconnect below.
            TheExecutionService.AboutToCloseApp();

            //Transfer FW log files to local PC directory
            if (!InstAccess.offline)
            {
                // The tray is saved only when InstAccess is not offline, before any log transfer.
                SaveTray(TheTestService.Tray, "");

                // Log files are fetched only while the instrument is connected; otherwise the code
                // goes straight to Disconnect.
                if (TheMercuryInstrument.IsConnected)
                {
                    //Get AppCommonPublicInterfaces to find where to set firmware log path
                    var path = TheApplicationService.FirmwareLogPath;

                    // The destination path is logged before any transfer starts.
                    TheNotificationService.LogDebugMessage("Saving Instrument Log files to: " + path, false, null);

                    // The && chain short-circuits: each file is fetched only if every file before
                    // it returned true. If LogFile3 returns false, LogFile4 through
                    // VoltageActivity2 are skipped.
                    if (SaveFirmwareLogFile(MercuryKnownFileType.LogFile, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.LogFile2, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.LogFile3, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.LogFile4, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.LogFile5, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.LogFile6, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.StatsFile, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.StatsFile2, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.VoltageActivity, path))
                        SaveFirmwareLogFile(MercuryKnownFileType.VoltageActivity2, path);

                    // The humidity chain runs whatever the result of the chain above, and it stops
                    // at the first file whose save returns false.
                    if (SaveFirmwareLogFile(MercuryKnownFileType.HumidityLog, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.HumidityLog2, path)
                        && SaveFirmwareLogFile(MercuryKnownFileType.HumidityLog3, path))
                        SaveFirmwareLogFile(MercuryKnownFileType.HumidityLog4, path);

                }
            }

            // Disconnect runs after the transfers above and is reached on both the offline and
            // connected paths.
            if (TheMercuryInstrument != null)
            {
                TheMercuryInstrument.Disconnect();
            }
        }

        public override bool RunTest(IAppDoc runDoc)
        {
            // Every call throws, so callers get an exception rather than a bool.
            throw new Exception("MercuryInstrument.RunTest not implemented!");
        }

        public override bool StopTest(bool stopOnError = false)
        {
            // The stopOnError flag selects between two commands and also decides the return value.
            if (!stopOnError)
            {
                TheNotificationService.LogDebugMessage("STOP test sent to instrument via the TRIOS instrument interface", false, null);

                // Stop is executed as a command with a null parameter, and the method then returns
                // true.
                TheExecutionService.Stop.Execute(null);

                return true;
            }
            else
            {
                TheNotificationService.LogDebugMessage(
                    "STOP sequence sent to instrument via the TRIOS instrument interface", false, null);
                // StopSequence is called with true, and the method returns false in this path.
                TheExecutionService.StopSequence(true);
                return false;
            }

        }

        #region IMenu

        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            // The method reports true only for the commands in the switch. Any other MenuCmd
            // returns false and leaves mi unchanged.
            bool wasHandled = false;

            IDocViewApp app = MainApp.App as IDocViewApp;
            var activedoc = app != null ? app.ActiveDoc : null;


            switch (mi.MenuCmd)
            {

                // This item is both disabled and hidden whatever the instrument state is.
                case "GeometryChunk":
                    mi.Enabled = false;
                    mi.Visible = false;
                    wasHandled = true;
                    break;
                case "ViewParameters":
                    // Visible and Enabled both follow IsConnected, so the item appears and works
                    // only while connected.
                    mi.Visible = TheMercuryInstrument.IsConnected;
                    mi.Enabled = TheMercuryInstrument.IsConnected;
                    wasHandled = true;
                    break;
                case "ControlStart":
                    mi.Enabled = CanRun;
                    wasHandled = true;
                    break;
                case "ControlStop":
                    mi.Enabled = IsRunning;
                    wasHandled = true;
                    break;
                case "DebugViewMode":
                    mi.Enabled = true;
                    wasHandled = true;
                    break;
                case "TrayConfigButton":
                    // The button's Enabled follows IsAvailable, while the chunk below takes its
                    // visibility from IsOnline; the two are set independently.
                    mi.Enabled = TheMercuryInstrument.AutoSampler.IsAvailable;
                    wasHandled = true;
                    break;
                case "TrayConfigChunk":
                    mi.Visible = TheMercuryInstrument.AutoSampler.IsOnline;
                    wasHandled = true;
                    break;
                case "AutoCalTestButton":
                    // The item is shown only at the Developer user level; its Enabled state is not
                    // touched.
                    mi.Visible = UserLevel == UserLevels.Developer;
                    wasHandled = true;
                    break;
                case "InstrumentShutdown":
                    // Shutdown is enabled only while the run status equals Standby, and is
                    // disabled for every other status.
                    mi.Enabled = TheMercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Standby ? true : false;
                    wasHandled = true;
                    break;
                case "ConnectInstrumentChunk":
                    wasHandled = true;
                    // The text shows the localized Online or Offline string according to
                    // IsConnected; Enabled and Visible are left as they were.
                    mi.Text = TheMercuryInstrument.IsConnected ? Resources.Online : Resources.Offline;
                    break;
            }
            return wasHandled;
        }
        #endregion
    }
}
