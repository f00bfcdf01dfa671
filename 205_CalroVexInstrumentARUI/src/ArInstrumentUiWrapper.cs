/*
 * Connects an AR rheometer model to the desktop UI and, when present, to the instrument's
 * touchscreen. The constructor builds the instrument through a factory and sets up the Prism
 * rheology bootstrapper. For an online, non-simulated instrument with a touchscreen, it also
 * creates an ArTouchscreen and a one-second idle tick. Request-center messages enter through
 * HandleRequest and are mostly forwarded to the touchscreen. Menu commands go through
 * TweakMenuItem and HandleCmd, and tool windows are either built here or passed to the
 * bootstrapper plugin. OnIdleTick pushes sample, geometry, method and status to the touchscreen,
 * using the _prev fields as the last-sent state so unchanged values are not resent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Divelements.SandRibbon;
using RequestCenter;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.AR.InstrumentARUI.Options;
using CalroVex.Rheology.AR.InstrumentARUI.OWCh;
using CalroVex.VelroLio.Controls;
using CalroVex.Utils;

using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.InstrumentARUI.Panels.Microscope;
using CalroVex.InstrumentARUI.ControlPanels;
using CalroVex.InstrumentARUI.GeometrySupport;
using CalroVex.InstrumentARUI.Options;
using CalroVex.InstrumentARUI.WPFProcedureViews;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.RheoCommonContainer;
using CalroVex.AppCommonContainer;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;
using CalroVex.InstrumentARUI.StatusBar;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using StoreEventLogForm = CalroVex.InstrumentARUI.Forms.StoreEventLogForm;
using CalroVex.CommonComponents.General;
using CalroVex.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.InstrumentARUI.OWCh;
using CalroVex.Thermal.Mercury.InstrumentSupport; 
using Oscillation = CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation;
using Flow = CalroVex.InstrumentARUI.WPFProcedureViews.Flow;
using Step = CalroVex.InstrumentARUI.WPFProcedureViews.Step;
using Other = CalroVex.InstrumentARUI.WPFProcedureViews.Other;
using Conditioning = CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning;
using Orthogonal = CalroVex.InstrumentARUI.WPFProcedureViews.Orthogonal;
using Powder = CalroVex.InstrumentARUI.WPFProcedureViews.Powder;
using Dielectric = CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Dielectric;
namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Implements many host interfaces for one instrument. Several members depend on _touchscreen,
    /// which stays null unless the constructor created it, so every touchscreen-facing entry point
    /// either checks it or runs only after HandleRequest's own guard.
    /// </summary>
    internal class ArInstrumentUiWrapper : IInstrumentArUserInterface, ICmdConsumer, IArInstrumentRealTimeUi, IToolWindowProvider, IImageProviderExtended,
        IRheoGuideLocalController, IOnlineKeysProvider, IRequestHandler, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Assigned only in the constructor, and only when the instrument is online, has a
        /// touchscreen and is not the HR TCP simulator. In every other case it stays null for the
        /// life of the wrapper.
        /// </summary>
        private ArTouchscreen _touchscreen;
        /// <summary>
        /// Fixed at construction from the connection serial number. When true, it stops the
        /// touchscreen from being created and makes TouchscreenAppVersion report the instrument's
        /// desired touchscreen version instead.
        /// </summary>
        private readonly bool _hrTcpSimulator;
 
        /// <summary>
        /// Static, so one camera panel is shared by every wrapper instance. CameraPanelDisposed
        /// resets it to null, and the next read of ImageControlPanel then builds a replacement.
        /// </summary>
        private static ArCameraPanel _cameraPanel;
        /// <summary>
        /// Static and shared in the same way as the camera panel. StoredImageControlDisposed clears
        /// it, so the next read of StoredImageControl creates a new control bound to the current
        /// instrument.
        /// </summary>
        private static MicroscopeStoredDisplayControl _storedImageControl;
        /// <summary>
        /// The ArOptionsItems currently registered with the options host. AddOptionsDialogItems
        /// removes it before registering a fresh one, so the host never holds two copies from this
        /// wrapper.
        /// </summary>
        private ArOptionsItems _optionsItems;

        /// <summary>
        /// Backing field for the lazily created RealTimePanelProvider. OnRealTimePanelClosed sets
        /// it back to null so a later access builds a new panel.
        /// </summary>
        private ArRealTimePanel _realTimePanelProvider;

        /// <summary>
        /// Hidden form that hosts the ribbon returned by RibbonAdditions. GetUiRequest closes and
        /// disposes it once the UI request queue is empty, and Dispose disposes whatever instance
        /// is still held.
        /// </summary>
        private RibbonForm _dialogWithRibbonInst;
        /// <summary>
        /// Created on the first GetUiRequest call and seeded with the ribbon. Each later call
        /// removes one entry from the front.
        /// </summary>
        private List<object> _uiRequestQueue;
        private bool _alreadyDisposed;
        /// <summary>
        /// Together with _prevHeadAlignmentPosition and the _prev fields below, this holds the
        /// geometry values last sent to the touchscreen by OnIdleTick. Both numeric fields start at
        /// 0.
        /// </summary>
        private double _prevGap;
        private int _prevHeadAlignmentPosition;
        /// <summary>
        /// When set, a "CloseWarningWindow" request closes this form on its own UI thread.
        /// </summary>
        private Form _warningForm = null;

        /// <summary>
        /// Becomes true after the SmartSwap menu image and tooltip are built for the first time.
        /// After that, TweakSmartSwapEnabled rebuilds them only when the enabled state changes.
        /// </summary>
        private bool SmartSwapTweaked { get; set; }

        /// <summary>
        /// The SmartSwap state last used to build the menu image and tooltip. TweakSmartSwapEnabled
        /// compares the live state against it to detect a change.
        /// </summary>
        private bool LastIsSmartSwapEnabled { get; set; }

        // Track the state of the ModifyRheoGuide permission of the last logged-in user so that we can decide whether to update the options window
        private bool _previousModifyRheoGuidePermissionState = false;

        /// <summary>
        /// The last method sent to the touchscreen. It starts with empty step lists and is compared
        /// with IsSameAs on each idle tick.
        /// </summary>
        private DHRMethod _prevMethod = new DHRMethod(new List<string>(), new List<Guid>());
        /// <summary>
        /// Starts as an empty string, like _prevOperator. When there is no document, OnIdleTick
        /// builds a sample with an empty name and operator, so nothing is sent until a real sample
        /// appears.
        /// </summary>
        private string _prevSampleName = "";
        private string _prevOperator = "";
        private string _prevGeomName = "";
        /// <summary>
        /// Holds the geometry type last sent by OnIdleTick. It starts at -1 cast to the enum, the
        /// same marker that FastTrackMethodChanged sends for an unknown geometry type.
        /// </summary>
        private GeometryType _prevGeomType = (GeometryType)(-1);

        #endregion Private Fields

        #region Substructures

        /// <summary>
        /// Carries the password back out of PromptInstrumentPasswordMethod, which runs through a
        /// void delegate and so cannot return it directly.
        /// </summary>
        private class PromptPasswordParameters
        {
            public string Password { get; set; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The instrument is created first because the touchscreen check that follows reads its
        /// IsOnline and HasTouchscreen. The factory also receives this wrapper, so the model can
        /// call back into the UI.
        /// </summary>
        public ArInstrumentUiWrapper(InstrumentType type, string ipAddress, IPreferences prefs, string connectionSerialNo = null)
        {
            _hrTcpSimulator = HrTcpSimulatorConnection.IsSimulatorSerial(connectionSerialNo);

            // model
            Instrument = ArInstrumentFactory.CreateArInstrument(type, ipAddress, prefs, this);
          
            // Create the mercury instrument service for the Prism module
            IMercuryInstrument instrumentService = new RheoMercuryInstrument(
                MercuryInstrumentTypes.RheologyAccessoryChamber);
            // The common instrument is given the inverse of IsOnline as its offline flag, plus the
            // model's UI handler. This cast requires the factory-built instrument to implement
            // IUIHandlerProvider.
            var rheoCommonInstrument = new RheoCommonInstrument(type, !Instrument.IsOnline,
                ((IUIHandlerProvider)Instrument).UIHandler, instrumentService);

            // prism modularity - when running in Euphyllia, use the rheology bootstrapper
            if ( MainApp.App.GetType().Name == "EuphylliaAppWrap" )
                BootstrapperSingleton.TheBootstrapper = new RheoCommonBootstrapper.Bootstrapper( rheoCommonInstrument );

            // When this test fails, no idle client is registered either, so OnIdleTick never runs
            // for offline or simulated instruments. That is why OnIdleTick can use _touchscreen
            // without a null check.
            if (Instrument.IsOnline && Instrument.HasTouchscreen && (!_hrTcpSimulator))
            {
                _touchscreen = new ArTouchscreen(this, ipAddress,new DHRInstrument());
                // The interval and the busy threshold are both one second. Disconnect removes the
                // same OnIdleTick handler.
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(TIME_HANDLER_IDLE_INTERVAL_SEC,
                                                                     TimeSpan.FromSeconds(TIME_HANDLER_BUSY_THRESHOLD_SEC), OnIdleTick);
            }
        }

        /// <summary>
        /// Returns false only for requests whose facility is not "ExternalDisplay", which this
        /// wrapper leaves to others. Once the facility matches, the request counts as consumed.
        /// Most cases forward the InfoEx dictionary fields to the touchscreen, and each such case
        /// requires its keys to be present and of the type it casts to.
        /// </summary>
        public bool HandleRequest( IRequest request )
        {
            if ( request.Facility != "ExternalDisplay" )
                return false;
            // Each recognised command sets retFlag to true. The ControlCommand case and the
            // not-permitted GetState reply return true early. The default case returns the
            // touchscreen mailbox's own answer instead.
            bool retFlag = false;
            // do not accept any request when instrument is offline or touchscreen is not valid
            if (!Instrument.IsOnline || !Instrument.HasTouchscreen || _touchscreen == null)
                return true;
            switch (request.Command)
            {
                case "RealtimeSignalsChanged":
                    // Real-time signals are forwarded only while the desktop holds control (Trios
                    // mode). In RheoGuide mode they are still consumed but not sent.
                    if (CurrentRheoGuideControlMode == RheoGuideControlMode.Trios)
                    {
                        var scalars = ((Dictionary<string, object>)request.InfoEx)["signals"] as List<Scalar>;
                        _touchscreen.SendTriosRealtimeSignals(ToSignals(scalars));
                    }

                    retFlag = true;
                    break;
                

                // BeginInvoke queues the close on the form's own thread and returns at once, so
                // this handler never blocks on that form.
                case "CloseWarningWindow":
                    if (_warningForm != null)
                    {
                        _warningForm.BeginInvoke((MethodInvoker) (() => {
                                                                     _warningForm.Close();
                                                                 }));
                    }
                    retFlag = true;
                    break;

                case "RealtimeStatusChanged":
                    {
                        // The status can arrive either as the enum itself or as a boxed int. Any
                        // other value leaves it at None.
                        var realTimeStatus = ArRealTimeStatus.None;
                        if (((Dictionary<string, object>)request.InfoEx)["status"] is ArRealTimeStatus)
                        {
                            realTimeStatus = (ArRealTimeStatus)((Dictionary<string, object>)request.InfoEx)["status"];
                        }
                        else if (((Dictionary<string, object>)request.InfoEx)["status"] is int)
                        {
                            int rts = (int)((Dictionary<string, object>)request.InfoEx)["status"];
                            // An int status is accepted only in the range from 0 up to, but not
                            // including, the value of None. For example, -1 or any value at or
                            // above None stays None and nothing is sent.
                            if (rts >= 0 && rts < (int)ArRealTimeStatus.None)
                            {
                                realTimeStatus = (ArRealTimeStatus)rts;
                            }
                        }

                        // None acts as the "nothing valid" marker. The status sent also carries
                        // the LCR meter state and the temperature range, which are read fresh each
                        // time.
                        if (realTimeStatus != ArRealTimeStatus.None)
                            _touchscreen.DHRRealTimeStatus = new DHRStatus(realTimeStatus, GetLCRMeterState(), GetTemperatureLimits());
                    }

                    retFlag = true;
                    break;

                case "FastTrackMethodChanged":
                    {
                        var fastTrackMethodName = ((Dictionary<string, object>)request.InfoEx)["MethodName"] as string;
                        var fastTracksampleName = ((Dictionary<string, object>)request.InfoEx)["SampleName"] as string;
                        var fastTrackOperator = ((Dictionary<string, object>)request.InfoEx)["OperatorName"] as string;
                        var fastTrackGeometryName = ((Dictionary<string, object>)request.InfoEx)["GeometryName"] as string;
                        // The gap must be a boxed double, because unboxing it as any other type
                        // throws. The fast-track method is sent as a single step named by
                        // MethodName with an empty Guid. Geometry type -1 and Int32.MinValue mark
                        // an unknown type and a missing head alignment position.
                        var fastTrackGeometryGap = (double)((Dictionary<string, object>)request.InfoEx)["GeometryGap"];
                        _touchscreen.Method = new DHRMethod(new List<string> { fastTrackMethodName }, new List<Guid> { Guid.Empty });
                        _touchscreen.SendSampleInfo(fastTracksampleName, fastTrackOperator);
                        _touchscreen.SendGeomtryInfo(fastTrackGeometryName, fastTrackGeometryGap, 0, (GeometryType)(-1),Int32.MinValue);
                    }
                    retFlag = true; break;

                case "DisplayMessageBox":
                    {
                        var messageBoxDetail = ((Dictionary<string, object>)request.InfoEx)["MessageBoxDetail"] as object[];

                        // A null or empty detail array is ignored. The first element, an int
                        // state, picks the form. A non-negative state is sent with zero and empty
                        // strings for the other fields. A negative state is sent only when the
                        // array has exactly five elements: state, an int, and three strings.
                        if (messageBoxDetail != null && messageBoxDetail.Length > 0)
                        {
                            var messageBoxState = (int)messageBoxDetail[0];
                            if (messageBoxState >= 0)
                            {
                                _touchscreen.SendShowMessageBox(messageBoxState, 0, string.Empty, string.Empty, string.Empty);
                            }
                            else
                            {
                                if (messageBoxDetail.Length == 5)
                                {
                                    _touchscreen.SendShowMessageBox(messageBoxState, (int)messageBoxDetail[1],
                                        (string)messageBoxDetail[2], (string)messageBoxDetail[3], (string)messageBoxDetail[4]);
                                }
                            }
                        }

                        retFlag = true; break;
                    }

                case "DisplayNotification":
                    {
                        var notificationDetail = ((Dictionary<string, object>)request.InfoEx)["NotificationDetail"] as object[];

                        // The notification is forwarded only when the array has exactly five
                        // elements in a fixed order: close timer in milliseconds, MessageBoxIcon,
                        // icon string, message and caption. Any other length is silently consumed.
                        if (notificationDetail != null && notificationDetail.Length == 5)
                        {
                            var windowCloseTimerIntervalMilliSec = (int) notificationDetail[0];
                            var notificationIcon = (MessageBoxIcon) notificationDetail[1];
                            var notificationMessageBoxIcon = (string) notificationDetail[2];
                            var notificationMessage = (string) notificationDetail[3];
                            var notificationMessageCaption = (string) notificationDetail[4];

                            _touchscreen.SendNotification(windowCloseTimerIntervalMilliSec, notificationIcon, notificationMessageBoxIcon, notificationMessage, notificationMessageCaption);
                        }

                        retFlag = true; break;
                    }

                case "DisplayGapSettingForm":
                    {
                        // Same pattern as the other display-form cases: a required int "State" is
                        // forwarded unchanged and the touchscreen decides what to draw.
                        var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                        _touchscreen.SendGapSettingStatusForm(state);
                    }

                    retFlag = true; break;

                case "DisplayYesNoForm":
                    {
                        var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                        var doNotShowAgain = (bool)((Dictionary<string, object>)request.InfoEx)["DoNotShowAgain"];
                        var title = (string)((Dictionary<string, object>)request.InfoEx)["Title"];
                        var message = (string)((Dictionary<string, object>)request.InfoEx)["Message"];

                        _touchscreen.SendYesNoForm(state, doNotShowAgain, title, message);
                    }

                    retFlag = true; break;

                case "RunningStepId":
                {
                    // The running step id is forwarded only in Trios mode, matching the rule used
                    // for real-time signals.
                    if (CurrentRheoGuideControlMode == RheoGuideControlMode.Trios)
                    {
                        _touchscreen.RunningStepId = (Guid) ((Dictionary<string, object>) request.InfoEx)["RunningStepId"];
                    }
                    
                    retFlag = true; break;
                }
                case "CalInstructionChanged":

                    // The first three fields are each type-checked as int before anything is sent.
                    // "TareGap" is cast as int without that check.
                    if (((Dictionary<string,object>)request.InfoEx)["CalInstruction"] is int 
                    && ((Dictionary<string,object>)request.InfoEx)["GeometryTypeCode"] is int  
                    && ((Dictionary<string,object>)request.InfoEx)["CalTime"] is int )
                    {
                        _touchscreen.SendCalInstruction((int) ((Dictionary<string,object>)request.InfoEx)["CalInstruction"],
                            (int) ((Dictionary<string,object>)request.InfoEx)["GeometryTypeCode"],
                            (int) ((Dictionary<string,object>)request.InfoEx)["CalTime"],
                            (int) ((Dictionary<string,object>)request.InfoEx)["TareGap"]);
                    }

                    retFlag = true; 
                    break;

                case "InstValuesSetByTrios":
                {

                    // "ValuesSet" must be an InstrumentValueItem array, which is passed straight
                    // to the touchscreen.
                    _touchscreen.SendInstValueSetBySender((InstrumentValueItem[])((Dictionary<string,object>)request.InfoEx)["ValuesSet"]);
                    retFlag = true;

                    break;
                }
                case "DisplayBlockyInputFormSingle":
                {
                    // The Blockly cases below read fixed keys from InfoEx and pass them to the
                    // matching touchscreen call. A missing key makes the dictionary indexer throw
                    // KeyNotFoundException.
                    var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                    var returnString = (string)((Dictionary<string, object>)request.InfoEx)["ReturnString"];
                    var inputMode = (int)((Dictionary<string, object>)request.InfoEx)["InputMode"];
                    var title = (string) ((Dictionary<string, object>)request.InfoEx)["Title"];
                    var prompt = (string)((Dictionary<string, object>)request.InfoEx)["Prompt"];

                    _touchscreen.SendBlocklyInputFromSingle(state, returnString, inputMode, title, prompt);
                    retFlag = true;
                   
                    break;
                }
                case "DisplayBlockyInputButtonPair":
                {
                    var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                    var returnSelection = (int)((Dictionary<string, object>)request.InfoEx)["ReturnSelection"];
                    var title = (string)((Dictionary<string, object>)request.InfoEx)["Title"];
                    var prompt = (string)((Dictionary<string, object>)request.InfoEx)["Prompt"];
                    var button1Text = (string)((Dictionary<string, object>)request.InfoEx)["Button1Text"];
                    var button2Text = (string)((Dictionary<string, object>)request.InfoEx)["Button2Text"];

                    _touchscreen.SendBlocklyInputButtonPair(state, returnSelection, title, prompt, button1Text, button2Text);
                    retFlag = true;
                    
                    break;
                }
                case "DisplayBlockyInputSampleInfo":
                {
                    var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                    var sampleName = (string)((Dictionary<string, object>)request.InfoEx)["SampleName"];
                    var myOperator = (string)((Dictionary<string, object>)request.InfoEx)["Operator"];
                    var project = (string)((Dictionary<string, object>)request.InfoEx)["Project"];
                    var notes= (string)((Dictionary<string, object>)request.InfoEx)["Notes"];

                    _touchscreen.SendBlocklyInputSampleInfo(state, sampleName, myOperator,project,notes);
                    retFlag = true;

                    break;
                }
                case "DisplayBlockyActionRequired":
                {
                    var state = (int)((Dictionary<string, object>)request.InfoEx)["State"];
                    var title = (string)((Dictionary<string, object>)request.InfoEx)["Title"];
                    var message = (string)((Dictionary<string, object>)request.InfoEx)["Message"];

                    _touchscreen.SendBlocklyActionRequired(state,title,message);
                    retFlag = true;

                    break;
                }
                case "FastTrackLoadPageDisplay":
                {
                    var title = (string)((Dictionary<string, object>)request.InfoEx)["Title"];
                    var text = (string)((Dictionary<string, object>)request.InfoEx)["Text"];
                    // The visible and enabled flags are passed as bool arrays, with one entry per
                    // button on the load page as the touchscreen defines it.
                    var buttonsVisible = (bool[])((Dictionary<string, object>)request.InfoEx)["ButtonsVisible"];
                    var buttonsEnabled = (bool[])((Dictionary<string, object>)request.InfoEx)["ButtonsEnabled"];
                    var showTemperaturePrompt = (bool) ((Dictionary<string, object>) request.InfoEx)["ShowTemperaturePrompt"];
                    var temperature = (double) ((Dictionary<string, object>) request.InfoEx)["Temperature"];
                    _touchscreen.SendFastTrackLoadPage(title, text, buttonsVisible, buttonsEnabled, showTemperaturePrompt, temperature);
                    retFlag = true;

                    break;
                }
                case "ControlCommand":
                {
                    // Motor commands from the touchscreen run only when the instrument is online,
                    // idle and not running. Otherwise the request is still consumed by returning
                    // true, without acting on it.
                    var canExecuteControlCommands = !Instrument.IsBusy 
                                                          && !Instrument.IsRunning 
                                                          && Instrument.IsOnline;

                    if ( !canExecuteControlCommands)
                        return true;

                    var command = (ArGetTriosCtrlCmdResponse.ArControlCommand)((Dictionary<string, object>)request.InfoEx)["ControlCommand"];

                    var motorControl = Instrument.GetInstrumentControllers().MotorControl;

                    // HeadGoToPrefAlign moves the head only when the current geometry has a stored
                    // alignment position. Int32.MinValue is the value this code treats as "no
                    // position". Every other control command is consumed without action.
                    if ( command == ArGetTriosCtrlCmdResponse.ArControlCommand.HeadGoToPrefAlign &&
                         (Instrument.GetCurrentGeometry() as RheologyGeometry).HeadAlignmentPosition != Int32.MinValue )
                            motorControl.DoCommand(MotorControlCommand.HeadGoToPref);
                    retFlag = true;
                    break;
                }
                case "TouchscreenAck":
                {
                    // Records the touchscreen's acknowledgement code, which the touchscreen object
                    // uses as its upgrade status.
                    _touchscreen.UpgradeStatus = (ArGetTouchscreenAckResponse.AckStatusCode) ((Dictionary<string, object>) request.InfoEx)["StatusCode"];
                    retFlag = true;
                  
                    break;
                }
                case "ArSetSwitchModeReplierCommand":
                {
                    // The replier side of a mode switch has only to tell the touchscreen that the
                    // switch-mode response can now be fetched.
                    _touchscreen.NotifyReadyToRetrieveSwitchModeResponse();
                    retFlag = true;
                    break;
                }
                case "ArSetSwitchModeInitiatorCommand":
                {
                    var response = (ArGetSwitchModeInitiatorResultResponse)((Dictionary<string, object>)request.InfoEx)["Response"];

                    // The request is acted on when there is no Guardian or when the current user
                    // may execute experiments. A GetState query only notifies the touchscreen; a
                    // real switch request is handled with a dialog.
                    if ( MainApp.App?.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled( SettingConstants.ExecuteExperimentsSetting ))
                    {
                        if (response.CommandType == RheoGuideModeSwitchCommandType.GetState)
                        {
                            _touchscreen.NotifyReceiveCheckModeRequest();
                        }
                        else
                        {
                            // HandleRheoGuideSwitchModeRequest shows a modal form, so it is posted
                            // to the UI thread when this request arrives on another thread.
                            if ( MainApp.App.InvokeRequiredForUI )
                                MainApp.App.BeginInvokeForUI( new HandleRheoGuideSwitchModeRequestDelegate( HandleRheoGuideSwitchModeRequest ), response.Mode, response.InstanceId );
                            else
                                HandleRheoGuideSwitchModeRequest( response.Mode, response.InstanceId );
                        }

                    }
                    else
                    {
                        // Without permission, a state query is answered directly with the current
                        // mode, and the method returns at once.
                        if (response.CommandType == RheoGuideModeSwitchCommandType.GetState)
                        {
                            _touchscreen.ReplyToCheckModeRequest(CurrentRheoGuideControlMode, response.InstanceId);
                            return true;
                        }

                        // Reject requests to switch to local control if Guardian does not permit executing experiments
                        if(response.Mode == RheoGuideControlMode.RheoGuide)
                        {
                            _touchscreen.ReplyToSwitchModeRequest(RheoGuideControlMode.RheoGuide, response.InstanceId, RheoGuideModeSwitchResponseType.Rejected).RunSynchronously();
                        }
                        else
                        {
                            //Switch mode to Trios
                            SwitchToMode(RheoGuideControlMode.Trios);
                            // Local control is set to Trios before the acceptance reply goes out,
                            // so the instrument is already in that mode when the remote side
                            // learns the switch was accepted.
                            _touchscreen.ReplyToSwitchModeRequest(RheoGuideControlMode.Trios, response.InstanceId, RheoGuideModeSwitchResponseType.Accepted).RunSynchronously();
                        }
                    }
                    retFlag = true;
                    break;

                }
                default:
                    // Commands not listed above are passed to the touchscreen mailbox, and its
                    // result decides whether the request counts as handled.
                    return _touchscreen.SendRheoGuideMailboxInstrument(request);
            }

            return retFlag;
        }

        /// <summary>
        /// Matches HandleRheoGuideSwitchModeRequest so it can be passed to BeginInvokeForUI.
        /// </summary>
        private delegate void HandleRheoGuideSwitchModeRequestDelegate(RheoGuideControlMode targetMode, Guid requestId);

        /// <summary>
        /// Runs on the UI thread. It returns only after the local user answers the reply form or
        /// the form's wait period runs out.
        /// </summary>
        private void HandleRheoGuideSwitchModeRequest(RheoGuideControlMode targetMode, Guid requestId)
        {
            var prefs = MainApp.App?.Prefs;
            // The local-decision wait comes from the user setting, with a default of 45 when there
            // are no preferences or the setting is missing. The value is used in the units the
            // reply form expects.
            var waitForLocalUserDecision = prefs == null
                                               ? 45
                                               : (int)prefs.GetUserSetting("RheoGuideModeSwitchRequestWaitForLocalUserDecision",
                                                                           45);

            // The mode is read before SwitchToMode runs, so the handler receives the mode that was
            // in force when the request arrived.
            var currentMode = CurrentRheoGuideControlMode;

            SwitchToMode(RheoGuideControlMode.Trios);

            // The default-result lambda supplies the dialog's answer when modal dialogs are
            // suppressed, as in automated runs. The remote-action timeout comes from the handler's
            // own static setting.
            using ( var wrapper = DialogWrapper.CreateFromForm( new RheoGuideReplySwitchModeRequestForm(
                                                                    new RheoGuideModeSwitchRequestHandler(
                                                                        _touchscreen, this, targetMode, requestId,
                                                                        currentMode,
                                                                        RheoGuideModeSwitchRequestHandler
                                                                            .GetRheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec()),
                                                                    waitForLocalUserDecision )) )
                wrapper.ShowDialog( MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode() );
        }
        #endregion

        /// <summary>
        /// Wraps each scalar in a SignalScalarWrapper bound to the application's variables handler
        /// and its preferences. This needs MainApp.App to implement IVariablesApp. An empty list
        /// yields an empty collection.
        /// </summary>
        private Collection<ISignal> ToSignals(List<Scalar> scalars)
        {
            var vh = ((MainApp.App as IVariablesApp).VariablesHandler);
            var signals = new Collection<ISignal>();
            foreach (var scalar in scalars)
            {
                signals.Add(new SignalScalarWrapper(scalar, vh.VariablePreferences, vh, 0));
            }
            return signals;
        }

        #region IInstrumentArUserInterface Members

        /// <summary>
        /// Set once in the constructor and set to null by Dispose. Most members read it without a
        /// null check, so they are only valid before disposal.
        /// </summary>
        public IInstrumentAr Instrument { get; private set; }

        /// <summary>
        /// Each read returns a new factory instance.
        /// </summary>
        public IAppViewFactory AppViewFactory
        {
            get { return new ArAppViewFactory(); }
        }

        /// <summary>
        /// Each read builds a new hidden ribbon form and replaces _dialogWithRibbonInst with it.
        /// GetUiRequest reads this property only once, when it creates its queue.
        /// </summary>
        public object RibbonAdditions
        {
            get
            {
                // The form is shown at zero opacity and then hidden. Showing it makes WinForms
                // create its window and child controls before the ribbon is read, and the user
                // never sees it.
                _dialogWithRibbonInst = new RibbonForm() { Opacity = 0 };
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();

                bool showEngineeringTab = true;
                Ribbon ribbon = _dialogWithRibbonInst.Ribbon;
                if (ribbon != null)
                {
                    RibbonTab engineeringTab = RibbonSupport.SandRibbonUtilities.FindTab(ribbon, "ribbonTabEngineering");
                    if (engineeringTab != null)
                    {
                        // Basic and Advanced users keep the engineering tab. Instrument-level
                        // users and any other level lose it.
                        switch (Instrument.UserLevel)
                        {
                            case UserLevels.Basic:
                            case UserLevels.Advanced:
                                break;

                            case UserLevels.Instrument:
                                showEngineeringTab = false;
                                break;

                            default:
                                showEngineeringTab = false;
                                break;
                        }

                        // The tab is removed or added only when its presence differs from what the
                        // user level requires, so repeating the check makes no change.
                        if (!showEngineeringTab && ribbon.Tabs.Contains(engineeringTab))
                        {
                            ribbon.Tabs.Remove(engineeringTab);
                        }
                        else if (showEngineeringTab && !ribbon.Tabs.Contains(engineeringTab))
                        {
                            ribbon.Tabs.Add(engineeringTab);
                        }
                    }

                }
                return ribbon;
            }
        }

        public bool CaptureEnabled
        {
            get
            {
                // Capture is reported as on only while the "CameraPanel" tool window is present
                // and a camera panel exists. Otherwise the getter reports false, whatever was last
                // set.
                bool fCaptureEnabled = false;

                IToolWindowHost plugin = MainApp.App as IToolWindowHost;
                if (plugin != null)
                {
                    if (plugin.ToolWindowPresent("CameraPanel") && _cameraPanel != null)
                    {
                        fCaptureEnabled = _cameraPanel.CaptureEnabled;
                    }
                }

                return fCaptureEnabled;
            }
            set
            {
                IToolWindowHost plugin = MainApp.App as IToolWindowHost;
                if (plugin != null)
                {
                    // Turning capture on opens the camera tool window if needed. Turning it off
                    // never closes that window.
                    if (value && !plugin.ToolWindowPresent("CameraPanel"))
                    {
                        plugin.ShowToolWindow("CameraPanel");
                    }
                }

                // The value is stored even when no camera panel exists yet. ImageControlPanel
                // applies it to the next panel it creates.
                DelayCaptureEnabled = value;

                if (plugin != null && plugin.ToolWindowPresent("CameraPanel") && _cameraPanel != null)
                {
                    _cameraPanel.CaptureEnabled = value;
                }
            }
        }

        public bool DelayCaptureEnabled { get; set; }

        /// <summary>
        /// Reading this builds the real-time panel if it does not exist yet.
        /// </summary>
        public ToolStrip RealTimeRunningToolStrip
        {
            get { return RealTimePanelProvider.AdditionalRunningToolStrip; }
        }

        public Version TouchscreenAppVersion
        {
            // A simulated connection reports the version the instrument wants on its touchscreen.
            // Otherwise the live touchscreen's version is used, or an empty Version when there is
            // no touchscreen.
            get { return _hrTcpSimulator && Instrument is ArInstrument arInstrument ? arInstrument.DesiredTouchscreenVersion : ( _touchscreen?.TouchscreenAppVersion ?? new Version() ); }
        }

        #endregion

        #region IImageProvider Members

        public Panel ImageControlPanel
        {
            get
            {
                Panel panel = null;

                // A panel is built only when none exists or its display panel was disposed. Only
                // that creating call returns the display panel; while the cached panel is alive,
                // the getter returns null.
                if (_cameraPanel == null || _cameraPanel.DisplayPanel.IsDisposed)
                {
                    // The oven camera control is passed only for an online instrument, so an
                    // offline panel is built without one.
                    _cameraPanel = new ArCameraPanel(Instrument.IsOnline ? Instrument.GetInstrumentControllers().TemperatureControl as IArOvenCameraControl : null,
                        Instrument);

                    if (_cameraPanel != null)
                    {
                        panel = _cameraPanel.DisplayPanel;
                        if (DelayCaptureEnabled)
                        {
                            _cameraPanel.CaptureEnabled = true;
                        }
                        // The handler clears the static field when the panel is disposed, so the
                        // next access rebuilds it.
                        _cameraPanel.Disposed += CameraPanelDisposed;
                    }
                }

                return panel;
            }
        }

        public Image CreateCopyOfLastCapturedImage()
        {
            Image image = null;

            IToolWindowHost plugin = MainApp.App as IToolWindowHost;
            if (plugin != null)
            {
                // Returns null unless capture is on, the camera tool window is present and a
                // camera panel exists. When all three hold, the panel makes the copy.
                if (CaptureEnabled && plugin.ToolWindowPresent("CameraPanel") && _cameraPanel != null)
                {
                    image = _cameraPanel.CreateCopyOfLastCapturedImage();
                }
            }

            return image;
        }

        public IPointImageDisplayControl StoredImageControl
        {
            get
            {
                Control control = null;

                // The control is rebuilt when it is missing or disposed. As with
                // ImageControlPanel, only the call that creates it returns it, and later calls get
                // null while it is alive.
                if (_storedImageControl == null || _storedImageControl.IsDisposed)
                {
                    _storedImageControl = new MicroscopeStoredDisplayControl { Instrument = Instrument };

                    IArInstrumentAccessories accessoriesInstrument   =  Instrument as IArInstrumentAccessories;
                    if (accessoriesInstrument != null)
                    {
                        IArAccessories accessories  = accessoriesInstrument.Accessories;
                        if (accessories != null)
                        {
                            // The microscope is attached only when the instrument supports
                            // accessories and one is selected as the microscope accessory.
                            // Otherwise the control has no microscope.
                            IMicroscopeAccessory accessory =
                                accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as IMicroscopeAccessory;

                            if (accessory != null)
                                _storedImageControl.Microscope = accessory; 
                        }
                    }

                    if (_storedImageControl != null)
                    {
                        control = _storedImageControl;
                        _storedImageControl.Disposed += StoredImageControlDisposed;
                    }
                }

                return control as IPointImageDisplayControl;
            }
        }

        /// <summary>
        /// Both titles are null, leaving any title choice to the caller.
        /// </summary>
        public string LiveViewTitle
        {
            get { return null; }
        }

        public string StoredViewTitle
        {
            get { return null; }
        }

        #endregion

        #region Private Properties

        private ArStatusBar StatusBarHandler { get; set; }

        private ActivityStatusForm StatusForm { get; set; }

        private ArRealTimePanel RealTimePanelProvider
        {
            // Created on first use from the current Instrument. OnRealTimePanelClosed and Dispose
            // release it.
            get { return _realTimePanelProvider ?? (_realTimePanelProvider = new ArRealTimePanel( Instrument )); }
        }

        #endregion

        #region ICmdConsumer Members

        /// <summary>
        /// Returns true when this wrapper set the item's state and false for commands it does not
        /// recognise. For "SmartSwapEnabled", the result comes from TweakSmartSwapEnabled.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool tweakedMenuItem = true;

            switch (mi.MenuCmd)
            {
                case "DEMO":
                    mi.Enabled = true;
                    break;
                case "ARViewComms":
                    mi.Enabled = Instrument.IsOnline;
                    break;

                case "OWChChunk":
                    mi.Visible = false;
                    break;

                case "AROscillatoryMapping":
                case "ARGoToReferencePosition":
                    // Oscillatory mapping and go-to-reference need the instrument to allow the
                    // command and, when a Guardian exists, the calibrate-instrument permission.
                    mi.Enabled = Instrument.CanPerformCommand(mi.MenuCmd) && (MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting));
                    break;

                case "ARStoreEventLog":
                    mi.Enabled = Instrument.CanPerformCommand(mi.MenuCmd);
                    break;
                case "SmartSwapEnabled":
                    tweakedMenuItem = TweakSmartSwapEnabled(mi);
                    break;
                case "RheoGuideMode":
                    // "RheoGuideMode", "RheoGuideModeChecked" and "RheoGuideModeGray" are set up
                    // so exactly one is visible in any state. Checked shows when the instrument is
                    // not master. The active item shows when it is master, idle and the BQR root
                    // directory exists. Gray covers master and either busy, running or no
                    // directory.
                    mi.Visible = Instrument.IsMaster &&
                                 !Instrument.IsRunning &&
                                 !Instrument.IsBusy &&
                                 Directory.Exists(BqrSettings.GetRootDirectory(MainApp.App.Prefs));

                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting);
                    break;
                case "RheoGuideModeChecked":
                    mi.Visible = !Instrument.IsMaster;
                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting);
                    break;
                case "RheoGuideModeGray":
                    mi.Visible = Instrument.IsMaster &&
                                 (Instrument.IsRunning ||
                                  Instrument.IsBusy ||
                                  !Directory.Exists(BqrSettings.GetRootDirectory(MainApp.App.Prefs)));
                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting);
                    break;
                case "TriosMode":
                    // The three Trios items follow the same one-visible rule. Checked shows when
                    // the instrument is master. The active item shows when it is not master and
                    // idle, and Gray shows when it is not master and busy or running.
                    mi.Visible = !Instrument.IsMaster &&
                                 !Instrument.IsRunning &&
                                 !Instrument.IsBusy;
                    mi.Enabled = true;
                    break;
                case "TriosModeChecked":
                    mi.Visible = Instrument.IsMaster;
                    mi.Enabled = true;
                    break;
                case "TriosModeGray":
                    mi.Visible = !Instrument.IsMaster &&
                                 ( Instrument.IsRunning ||
                                   Instrument.IsBusy );
                    mi.Enabled = true;
                    break;
                case "RheoGuideRibbonChunk":
                    // The RheoGuide ribbon group appears only for an online instrument that
                    // reports RheoGuide compatibility.
                    mi.Visible = Instrument.IsOnline && Instrument.RheoGuideCompatible;
                    break;
                case "GeometryChunk":
                    // Geometry commands are enabled only when a user geometry directory is
                    // configured. The cast requires the instrument to implement
                    // IInstrumentGeometry.
                    mi.Enabled = !String.IsNullOrEmpty(((IInstrumentGeometry)Instrument).GeometryManager.UserGeometryDirectory);
                    mi.Visible = true; 
                    break;
                case "OWChDesignAndLoad":
                case "OWChPlay":
                case "OWChConfigureAnalysis":
                    mi.Enabled = true;
                    mi.Visible = true;
                    break;
                default:
                    tweakedMenuItem = false;
                    break;
            }

            return tweakedMenuItem;
        }

        /// <summary>
        /// Returns false, leaving the item untouched, when the instrument has no AR geometry
        /// manager. Otherwise it sets visibility, the image and tooltip, and the enabled state,
        /// then returns true.
        /// </summary>
        private bool TweakSmartSwapEnabled(MenuItemWrapper mi)
        {
            var geometryInstrument = Instrument as IInstrumentGeometry;
            if (geometryInstrument != null)
            {
                var arGeometryManager = geometryInstrument.GeometryManager as IArGeometryManager;

                if (arGeometryManager != null)
                {
                    mi.Visible = arGeometryManager.SupportsSmartSwap && Instrument.IsOnline;

                    var isSmartSwapEnabled = arGeometryManager.SmartSwapEnabled;

                    // The image and tooltip are rebuilt on the first call and whenever the
                    // SmartSwap state differs from the last one drawn. For example, repeated calls
                    // while SmartSwap stays on redraw nothing; turning it off redraws once.
                    if (!SmartSwapTweaked || isSmartSwapEnabled != LastIsSmartSwapEnabled)
                    {
                        mi.Image = isSmartSwapEnabled
                                       ? Resources.SmartSwapOn
                                       : Resources.SmartSwapOff;

                        // The tooltip can be set only when the wrapped class is a SandRibbon
                        // button. For other item types, just the image changes.
                        var button = mi.ContainedClass as Divelements.SandRibbon.Button;
                        if (button != null)
                        {
                            button.ToolTip = new SuperToolTip(Resources.ToggleSmartSwapTitle,
                                                              isSmartSwapEnabled
                                                                  ? Resources.SmartSwapIsEnabled
                                                                  : Resources.SmartSwapIsDisabled,
                                                              null,
                                                              false);
                        }

                        SmartSwapTweaked = true;
                        LastIsSmartSwapEnabled = isSmartSwapEnabled;
                    } 

                    // Enabled needs the item to be visible, which requires an online instrument
                    // with SmartSwap support, and the instrument to be idle and master.
                    mi.Enabled = mi.Visible &&
                                 !Instrument.IsBusy &&
                                 !Instrument.IsRunning &&
                                 Instrument.IsMaster;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for every command and parameter, so no string-form command is handled
        /// here.
        /// </summary>
        public bool HandleCmd(string command, string parameter)
        {
            bool handledCommand = false;
            return handledCommand;
        }

        /// <summary>
        /// Returns true for every command listed below, even when a guard inside the case prevents
        /// any action. Unlisted commands return false.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                case "ARViewComms":
                    ToggleToolWindowViewState(MenuCommandToToolWindow(mi.MenuCmd));
                    break;
                case "ARStoreEventLog":
                    ShowStoreEventLogForm();
                    break;
                case "ArStoreEventLogShutDown":
                    StoreEventLog();
                    break;
                case "AROscillatoryMapping":
                    if (Instrument.SupportsOscillatoryMapping)
                    {
                        ToggleToolWindowViewState(MenuCommandToToolWindow(mi.MenuCmd));
                    }
                    break;
                case "ARGoToReferencePosition":
                    if (Instrument.SupportsOscillatoryMapping)
                    {
                        Instrument.OscillatoryMapHandler.GoToReferencePosition();
                    }
                    break;
                case "ARIncludeAllSteps":
                    // Flips the include-all-steps flag. This cast assumes the instrument
                    // implements IInstrumentProcedureAr.
                    var procedureInstrument = Instrument as IInstrumentProcedureAr;
                    procedureInstrument.IncludeAllSteps = !procedureInstrument.IncludeAllSteps;
                    break;
                case "RheoGuideMode":
                    // The local mode is set to Trios before the dialog opens. The handler is given
                    // RheoGuide as the target and Trios as the mode to fall back to.
                    SwitchToMode(RheoGuideControlMode.Trios);
                    using (var wrapper = DialogWrapper.CreateFromForm(new RheoGuideSwitchModeForm(new RheoGuideModeSwitchHandler(
            _touchscreen, this, RheoGuideControlMode.RheoGuide, RheoGuideControlMode.Trios))))
                        wrapper.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode());
                    break;
                case "TriosMode":
                    // The mirror of the RheoGuide case: the handler targets Trios with RheoGuide
                    // as the other mode.
                    SwitchToMode(RheoGuideControlMode.Trios);
                    using (var wrapper = DialogWrapper.CreateFromForm(new RheoGuideSwitchModeForm(new RheoGuideModeSwitchHandler(
                _touchscreen, this, RheoGuideControlMode.Trios, RheoGuideControlMode.RheoGuide))))
                        wrapper.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode());
                    break;

                case "ForceTriosMode":
                    var forceSwitchModeHandler = new RheoGuideModeSwitchHandler(_touchscreen, this, RheoGuideControlMode.Trios,
                        RheoGuideControlMode.RheoGuide);
                    // Reading Result blocks the calling thread until the forced switch of the
                    // remote controller finishes. Any outcome other than success shows a warning.
                    var result = forceSwitchModeHandler.ForceSwitchRemoteControllerModeAsync().Result;
                    if (result != RheoGuideSwitchModeState.ModeSwitchSucceeded)
                    {
                        TAMessageBox.Show(Resources.RheoGuideForceSwitchToTriosModeFailedNotifyUserMessage,
                            "CalroVex TRIOS",
                            MessageBoxIcon.Warning,
                            string.Empty);
                    }

                    // The local mode becomes Trios whether or not the forced remote switch
                    // succeeded.
                    SwitchToMode(RheoGuideControlMode.Trios);
                    break;
                case "OWChDesignAndLoad":
                    // The design form is given the instrument's IP address as a string, and the
                    // design is loaded only if the dialog returns OK.
                    using (var designForm = new DesignForm(((IInstrumentArComms)Instrument).Comms.IPAddress.ToString()))
                    {
                        if (designForm.ShowDialog() == DialogResult.OK)
                        {
                            OWChExecuteCommand.Load(Instrument, designForm);
                        }
                    }
                    break;
                case "OWChPlay":
                    var oIpAddress = ((IInstrumentArComms)Instrument).Comms.IPAddress.ToString();
                    // Play uses a play form and a design form built on the same address. The
                    // design form is never shown here; it is only passed to Play.
                    using (var playForm = new PlayForm(oIpAddress))
                    using (var designForm = new DesignForm(oIpAddress))
                    {
                        if (playForm.ShowDialog() == DialogResult.OK)
                        {
                            OWChExecuteCommand.Play(Instrument, playForm, designForm);
                        }
                    }
                    break;

                case "OWChConfigureAnalysis":
                    using (var analyseForm = new AnalyseForm())
                    {
                        // The dialog result is ignored. Analysis runs whenever the form reports
                        // that an existing file should be analysed.
                        analyseForm.ShowDialog();
                        if (analyseForm.AnalyseExistingFile)
                        {
                            OWChExecuteCommand.Analyse(Instrument, analyseForm); 
                        }
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }
        #endregion

        #region IToolWindowProvider Members

        /// <summary>
        /// Only the comms panel and the manual oscillation panel are built here. Every other key
        /// goes to the tool-window provider of the rheology bootstrapper's plugin, which requires
        /// that bootstrapper to be the one in BootstrapperSingleton.
        /// </summary>
        public IDockCntrl CreateToolWindow(string key)
        {
            switch (key)
            {
                case "CommsDisplayPanel":
                    return new CommsDisplayPanel(Instrument);
               
                case "OscillationManualPanel":
                    return new OscillationManualPanel(Instrument);
                default:
                    // delegate to prism
                    return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).CreateToolWindow( key );
            };
        }

        public bool ShouldRestoreToolWindow(string key)
        {
            // The comms panel is always restored. For every other key, including the manual
            // oscillation panel, the bootstrapper plugin decides.
            if (key == "CommsDisplayPanel")
            {
                return true;
            }
            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).ShouldRestoreToolWindow( key );
        }

        public bool HandlesToolWindow(string key)
        {
            // Must report the same keys that CreateToolWindow builds locally, so the host sends
            // those keys back to this wrapper.
            switch (key)
            {
                case "CommsDisplayPanel":
                case "OscillationManualPanel":
                    return true;
                default:
                    return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).HandlesToolWindow(key);
            }
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            // canClose starts as true. handledWindowClosing records whether this wrapper made the
            // decision, and if not, the bootstrapper plugin makes it.
            var canClose = true;
            var handledWindowClosing = false;

            var manualPanel = control as OscillationManualPanel;
            if (manualPanel != null)
            {
                // Once the manual panel's step has ended, nothing is decided here and the close
                // request goes to the bootstrapper plugin.
                if (!manualPanel.HasStepEnded)
                {
                    if (manualPanel.PerformingPoint)
                    {
                        // During automation, either through the REST API context or the app's own
                        // flag, the refusal is recorded as an error notification with code 10490
                        // instead of a message box, so no modal dialog blocks the run.
                        var isAutomated = RestApiAutomatedContext.IsActive ||
                                          ((MainApp.App as IAppAutomation)?.IsAutomated ?? false);
                        if (isAutomated)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                                         10490,
                                                         Resources.
                                                             ArInstrumentUiWrapper_CanCloseToolWindow_The_window_cannot_be_closed_while_a_point_is_being_performed_,
                                                         null,
                                                         false);
                        }
                        else
                        {
                            TAMessageBox.Show(
                                MainApp.App.MainForm,
                                manualPanel.Title,
                                Resources.ArInstrumentUiWrapper_CanCloseToolWindow_The_window_cannot_be_closed_while_a_point_is_being_performed_,
                                MessageBoxIcon.Warning);
                        }
                        canClose = false;
                    }
                    else
                    {
                        // When no point is being measured, the user confirms with Yes or No. The
                        // default-result lambda supplies the answer when modal dialogs are
                        // suppressed.
                        canClose =
                            TAMessageBox.Show(
                                MainApp.App.MainForm,
                                manualPanel.Title,
                                Resources.ArInstrumentUiWrapper_CanCloseToolWindow_Closing_the_window_will_end_the_step__Do_you_want_to_continue_,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_ArInstrumentUiWrapper_PromptCanCloseToolWindow() ) ==
                            DialogResult.Yes;
                    }
                    handledWindowClosing = true;
                }
            }
            else
            {
                // The key is compared case-insensitively. Closing the real-time panel is refused
                // only while the instrument's activity is running an experiment.
                if (String.Compare(control.Key, "RealTimePanel", StringComparison.OrdinalIgnoreCase) == 0 &&
                    Instrument != null)
                {
                    // the real-time panel cannot be closed while an experiment is running
                    canClose = ArInstrumentHelper.GetActivity(Instrument) !=
                               RheologyInstrumentActivity.RunningExperiment;
                    handledWindowClosing = true;
                }
            }

            // if none of the windows specific to this plugin are being closed 
            // defer to prism
            if (!handledWindowClosing)
            {
                // Reached for any window this wrapper does not manage, and for a manual panel
                // whose step has ended.
                canClose = ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).CanCloseToolWindow(control);
            }

            return canClose;
        }

        #endregion

        #region IArInstrumentRealTimeUi Members

        /// <summary>
        /// Every call refreshes the options items and the status bar. The first call creates the
        /// queue with the ribbon. For example, call one returns the ribbon and empties the queue;
        /// call two finds it empty, closes and disposes the hidden ribbon form, and returns null.
        /// </summary>
        public object GetUiRequest()
        {
            object request = null;

            // Run before anything else so that a change in the RheoGuide permission since the last
            // call is picked up on this call.
            AddOptionsDialogItems();

            if (_uiRequestQueue == null)
            {
                _uiRequestQueue = new List<object>();
                _uiRequestQueue.Add(RibbonAdditions);
            }

            if (StatusBarHandler == null)
            {
                // The status bar handler is created once and kept; only its items are recreated
                // and updated on each call.
                StatusBarHandler = new ArStatusBar(Instrument);
            }
            StatusBarHandler.CreateStatusBarItems();
            StatusBarHandler.UpdateStatusBarItems();

            // The host form is released only after the ribbon has been taken off the queue, which
            // happens on an earlier call.
            if (_uiRequestQueue.Count == 0 && _dialogWithRibbonInst != null)
            {
                _dialogWithRibbonInst.Close();
                _dialogWithRibbonInst.Dispose();
                _dialogWithRibbonInst = null;
            }

            if (_uiRequestQueue.Count > 0)
            {
                request = _uiRequestQueue[0];
                _uiRequestQueue.RemoveAt(0);
            }

            return request;
        }

        public IGeometryPage GetGeometryDimensionsPage(IGeometry geometry)
        {
            // Both geometry pages come from GeometryArUiHelper without using any state of this
            // wrapper.
            return GeometryArUiHelper.GetDimensionsPage(geometry);
        }

        public IGeometryPage GetGeometryConstantsPage()
        {
            return GeometryArUiHelper.GetConstantsPage();
        }

        public void ShowStatusForm(IActivityStatus activityHandler)
        {
            // Closing the earlier form first means at most one status form is open at a time. The
            // new one is owned by the main form.
            CloseStatusForm();

            var statusForm = new ActivityStatusForm { ActivityStatus = activityHandler };
            statusForm.Show(MainApp.App.MainForm);
            StatusForm = statusForm;
        }

        public void CloseStatusForm()
        {
            if (StatusForm != null)
            {
                // Close and Dispose are both called, and the property is cleared, so a second call
                // does nothing.
                StatusForm.Close();
                StatusForm.Dispose();
                StatusForm = null;
            }
        }

        public void ShowActivityForm(CalroVex.CommonComponents.InstrumentAR.IActivityHandler activityHandler)
        {
            // The zero-gap handler type is tested first. A handler that is neither a zero-gap nor
            // a sample-load handler shows nothing.
            var clampsZeroGapHandler = activityHandler as ISubmersionClampsZeroGapHandler;
            if (clampsZeroGapHandler != null)
            {
                using (var wizardForm = new SubmersionClampsZeroGapWizardForm(Instrument, activityHandler) { Text = Resources.SubmersionClampZeroGapTitle })
                {
                    wizardForm.ShowDialog(MainApp.App.MainForm);
                }
            }
            else
            {
                var clampsLoadHandler = activityHandler as ISubmersionClampsSampleLoadHandler;
                if (clampsLoadHandler != null)
                {
                    using (var wizardForm = new SubmersionClampsSampleLoadWizardForm(Instrument, clampsLoadHandler) { Text = Resources.SubmersionClampSampleLoadTitle })
                    {
                        wizardForm.ShowDialog(MainApp.App.MainForm);
                    }
                }
            }
        }

        public void ShowToolWindow(string menuCommand)
        {
            IToolWindowHost plugin = MainApp.App as IToolWindowHost;
            if (plugin != null)
            {
                // The menu command is mapped to a tool window key first. A command with no mapping
                // becomes an empty key.
                plugin.ShowToolWindow(MenuCommandToToolWindow(menuCommand));
            }
        }

        public void HideToolWindow(string menuCommand)
        {
            IToolWindowHost plugin = MainApp.App as IToolWindowHost;
            if (plugin != null)
            {
                plugin.HideToolWindow(MenuCommandToToolWindow(menuCommand));
            }
        }

        public ReadOnlyCollection<PaneContents> GetRealTimePanes()
        {
            // This and the next three members pass straight to the lazily created real-time panel,
            // creating it if needed.
            return RealTimePanelProvider.GetPanes();
        }

        public RealTimePanes GetVisibleRealTimePanes()
        {
            return RealTimePanelProvider.GetVisiblePanes();
        }

        public void SetVisibleRealTimePanes(List<string> panes)
        {
            RealTimePanelProvider.SetVisiblePanes(panes);
        }

        public void SetActiveRealTimePane(string activePaneId)
        {
            RealTimePanelProvider.SetActivePane(activePaneId);
        }

        /// <summary>
        /// Intentionally does nothing: the panel is built on demand instead of when it is
        /// displayed.
        /// </summary>
        public void OnRealTimePanelDisplayed()
        {

        }

        public void OnRealTimePanelClosed()
        {
            // Disposes the current panel, then clears the backing field so the next access builds
            // a new one from the instrument.
            RealTimePanelProvider?.Dispose();
            _realTimePanelProvider = null;
        }

        public void UpdatePointPanels(IRealTimeHost host)
        {
            // Point panels must be updated on the UI thread, so the call is posted there when it
            // comes from another thread.
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.BeginInvokeForUI(new UpdatePointPanelsDelegate(UpdatePointPanelsThreadSafe),
                                             new object[] {host});
            else
                UpdatePointPanelsThreadSafe(host);
        }

        /// <summary>
        /// Also used by ShowLastPointPanel, since both take a single IRealTimeHost.
        /// </summary>
        private delegate void UpdatePointPanelsDelegate(IRealTimeHost host);

        public Panel GetCalibrationsPanel(ICalibrationDocuments documentManager)
        {
            // Each call returns a new calibrations list panel for the given document manager.
            return new CalroVex.InstrumentGeneralUI.CalibrationsListPanel(documentManager);
        }

        private delegate void PromptPasswordDelegate(PromptPasswordParameters parameters);

        /// <summary>
        /// Returns true when mapping is considered good to go. Non-bending geometries use the
        /// rotational mapping dialog. Bending geometries check the stored axial mapping time and
        /// may ask up to two questions.
        /// </summary>
        public bool ShowPromptMapForm(string title)
        {
            var successfulMap = false;

            // Check if geometry is bending
            var isBendingGeom = false;
            var instrumentGeom = Instrument as IArInstrumentGeometry;
            if (instrumentGeom != null)
            {
                // IsBendingGeometry is read only when the instrument exposes AR geometry.
                // Otherwise the geometry is treated as not bending.
                isBendingGeom = instrumentGeom.CurrentGeometry.IsBendingGeometry();
            }

            if (!isBendingGeom)
            {
                using (var promptMapForm = new PromptRotationalMappingForm(Instrument) { Text = title })
                using (var wrapper = DialogWrapper.CreateFromForm(promptMapForm))
                successfulMap = wrapper.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_ShowPromptMapForm_PromptRotationalMappingForm() ) == DialogResult.Yes;

                return successfulMap;
            }

            // The geometry is bending, so check for axial mapping data
            DateTime axialMappingTime = GetLastAxialMappingTime(instrumentGeom.CurrentGeometry);

            // DateTime.MinValue comes from GetLastAxialMappingTime when there is no axial mapping
            // data. The user is then asked to recalibrate, and Yes counts as success.
            if (axialMappingTime == DateTime.MinValue) //no axial mapping data
            {
                successfulMap = TAMessageBox.Show(MainApp.App.MainForm,
                                                  title,
                                                  Resources.AxialMappingPromptRecalibrate,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Exclamation,
                                                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_ArInstrumentUiWrapper_PromptAxialMappingPromptRecalibrate() ) ==
                                DialogResult.Yes;
            }
            else
            {
                // The stored mapping time is shown in the alignment prompt. Answering No skips the
                // alignment check and counts as success.
                var displayWarning = TAMessageBox.Show(MainApp.App.MainForm,
                                                       title,
                                                       String.Format(Resources.AxialMappingPromptCheckAlignment1,
                                                                    axialMappingTime),
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Exclamation,
                                                       () =>
                                                       ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptCheckAlignment())
                                     ==
                                     DialogResult.Yes;
                if (displayWarning)
                {
                    var motorControl = Instrument.GetInstrumentControllers().MotorControl;

                    // The head moves to its preferred alignment only when the geometry stores one,
                    // with Int32.MinValue meaning none. This cast requires the current geometry to
                    // be a RheologyGeometry.
                    if (((RheologyGeometry)Instrument.GetCurrentGeometry()).HeadAlignmentPosition != Int32.MinValue)
                        motorControl.DoCommand(MotorControlCommand.HeadGoToPref);

                    // In the second prompt the logic is reversed: No counts as success, Yes as
                    // failure.
                    successfulMap = TAMessageBox.Show(MainApp.App.MainForm,
                                                    title,
                                                    Resources.AxialMappingPromptCheckAlignment2,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Exclamation,
                                                    () =>
                                                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptToVerifyCheckAlignment()) ==
                                    DialogResult.No;
                }
                else
                {
                    successfulMap = true;
                }
            }

            return successfulMap;
        }

        /// <summary>
        /// Returns DateTime.MinValue when the geometry is not bending, is not a DHR geometry or has
        /// no DHR data. Otherwise it returns the mapping time stored with that data.
        /// </summary>
        private static DateTime GetLastAxialMappingTime(RheologyGeometry geometry)

        {
            var isBendingGeom = geometry.IsBendingGeometry();
            DateTime mapTime = DateTime.MinValue;

            if (!isBendingGeom)
                return mapTime;

            var dhrGeom = geometry as IDhrGeometry;
            if (dhrGeom != null)
            {
                if (dhrGeom.HasDhrData)
                {
                    mapTime = dhrGeom.DhrData.TimeOfMapping;
                }
            }

            return mapTime;
        }

        public string PromptInstrumentPassword()
        {
            var parameters = new PromptPasswordParameters();

            // InvokeForUI waits for the dialog to finish, unlike the BeginInvoke calls used
            // elsewhere. The password must already be in the parameters object when it is read on
            // the next line.
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.InvokeForUI(new PromptPasswordDelegate(PromptInstrumentPasswordMethod), parameters);
            else
                PromptInstrumentPasswordMethod(parameters);

            return parameters.Password;
        }

        private static void PromptInstrumentPasswordMethod(PromptPasswordParameters parameters)
        {
            using (var passwordForm = new PromptPasswordForm())
            {
                // A cancelled or closed dialog gives an empty string, not null.
                parameters.Password = passwordForm.ShowDialog(MainApp.App.MainForm) == DialogResult.OK ? passwordForm.Password : String.Empty;
            }
        }

        public bool ShowFirmwareUpdateForm()
        {
            var firmwareUpdated = false;

            // The firmware form opens only for an online, idle instrument that is not running.
            // Otherwise it returns false without showing anything.
            if (!Instrument.IsRunning && !Instrument.IsBusy && Instrument.IsOnline)
            {
                var firmwareHandler = Instrument.GetFirmwareUpdateHandler();
                // The touchscreen is attached only when the instrument reports one. On a simulator
                // connection it is null even then.
                if(Instrument.HasTouchscreen)
                    firmwareHandler.Touchscreen = _touchscreen;

                using (var transferForm = new FirmwareUpdateForm(firmwareHandler))
                {
                    // Any result other than Cancel counts as updated.
                    firmwareUpdated = transferForm.ShowDialog(MainApp.App.MainForm) != DialogResult.Cancel;
                }
            }

            return firmwareUpdated;
        }

        public object GetScalarListView( ISignalViewModel model ) =>
            new SignalsView {DataContext = model};

        public void ShowLastPointPanel(IRealTimeHost host)
        {
            // The delegate type from UpdatePointPanels is reused, since the signature is the same.
            if ( MainApp.App.InvokeRequiredForUI )
                MainApp.App.BeginInvokeForUI( new UpdatePointPanelsDelegate( ShowLastPointPanelThreadSafe ), host );
            else
                ShowLastPointPanelThreadSafe( host );
        }

        #endregion

        #region Disposable Resources

        public void Dispose()
        {
            // SuppressFinalize is called because cleanup is done here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls do nothing after the first one.
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                // Only the status bar handler, the hidden ribbon form and the real-time panel are
                // disposed here, and each one only if it exists.
                if (StatusBarHandler != null)
                {
                    StatusBarHandler.Dispose();
                }

                if (_dialogWithRibbonInst != null)
                {
                    _dialogWithRibbonInst.Dispose();
                }

                _realTimePanelProvider?.Dispose();

                // After this, members that read Instrument cannot be used.
                Instrument = null;
            }

            _alreadyDisposed = true;
        }

        #endregion

        #region Private Methods

        private static void ToggleToolWindowViewState(string key)
        {
            IToolWindowHost provider = MainApp.App as IToolWindowHost;
            if (provider != null)
            {
                // Toggles the window through the host when the app implements IToolWindowHost, and
                // does nothing otherwise.
                provider.ToggleToolWindowViewState(key);
            }
        }

        // map an instrument command to a tool window key
        private static string MenuCommandToToolWindow(string command)
        {
            // Only two commands have a mapping. Any other command, including
            // "AROscillatoryMapping", returns an empty string.
            var tw = string.Empty;
            switch (command)
            {
                case "ARViewComms":
                    tw = "CommsDisplayPanel";
                    break;
            
                case "ARShowManualOscillationPanel":
                    tw = "OscillationManualPanel";
                    break;
            }

            return tw;
        }

        private void AddOptionsDialogItems()
        {
            // Reads the live permission on every call. The options are rebuilt only on the first
            // call or when this permission changed since the last rebuild.
            var modifyRheoGuideAccess = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRheoguideSetting);
            if (_optionsItems == null || _previousModifyRheoGuidePermissionState != modifyRheoGuideAccess)
            {
                if (Instrument.RheoGuideCompatible)
                {
                    // The BQR workflow group is always removed before it is added back, and it is
                    // added back only for users allowed to modify RheoGuide. This happens only for
                    // RheoGuide-compatible instruments.
                    ApplicationHelper.OptionsHost.RemoveOptionItem(new BqrWorkflowOptionsItemGroup());

                    if (modifyRheoGuideAccess)
                    {
                        ApplicationHelper.OptionsHost.AddOptionItem(new BqrWorkflowOptionsItemGroup());
                    }
                }

                // Saved before the items are rebuilt, so the next call compares against the
                // permission used for this rebuild.
                _previousModifyRheoGuidePermissionState = modifyRheoGuideAccess;

                // A new options item replaces the previous one on each rebuild.
                if (_optionsItems != null)
                    ApplicationHelper.OptionsHost.RemoveOptionItem(_optionsItems);
                // The new item is built from the current instrument and replaces any earlier one.
                _optionsItems = new ArOptionsItems(Instrument);
                ApplicationHelper.OptionsHost.AddOptionItem(_optionsItems);
            }
        }

        public void SwitchToMode(RheoGuideControlMode mode)
        {
            // Only RheoGuide counts as local control; any other mode is treated as Trios.
            var modeSwitchToLocalControlMode = mode == RheoGuideControlMode.RheoGuide;
            // Modal dialogs are allowed in Trios mode and suppressed in RheoGuide mode.
            ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(!modeSwitchToLocalControlMode);
            Instrument.IsInRheoGuideMode = modeSwitchToLocalControlMode;
            if (mode == RheoGuideControlMode.RheoGuide)
            {
                // Entering RheoGuide mode always turns SmartSwap on. The casts require an AR
                // geometry instrument with an AR geometry manager. Leaving RheoGuide mode does not
                // change SmartSwap.
                var armgr = ((IArInstrumentGeometry) Instrument).GeometryManager as IArGeometryManager;
                armgr.SmartSwapEnabled = true;
            }
        }   

        /// <summary>
        /// Derived from Instrument.IsMaster: a master instrument is in Trios mode, and any other
        /// instrument is in RheoGuide mode.
        /// </summary>
        public RheoGuideControlMode CurrentRheoGuideControlMode => Instrument.IsMaster
                                                                       ? RheoGuideControlMode.Trios
                                                                       : RheoGuideControlMode.RheoGuide;

        private void ShowStoreEventLogForm()
        {
            // The form receives the handler registered as "ARStoreEventLog" cast to
            // IStoreEventLog, which is null if the handler does not implement it.
            using (var storeEventLogForm =
                new StoreEventLogForm((Instrument.GetHandler("ARStoreEventLog") as IStoreEventLog)))
            {
                storeEventLogForm.ShowDialog(MainApp.App.MainForm);
            }
        }

        private void StoreEventLog()
        {
            var storeEventLogHandler = Instrument.GetHandler("ArStoreEventLogShutDown") as IStoreEventLog;
            if (storeEventLogHandler != null)
            {
                // Appends a time stamp to the handler's FileName before saving. It uses the
                // invariant culture: abbreviated month, day, four-digit year, 12-hour hour,
                // minutes and AM or PM, separated by underscores and ending in ".txt".
                storeEventLogHandler.FileName += DateTime.Now.ToString("_MMM_dd_yyyy_hh_mm_tt", CultureInfo.InvariantCulture) + ".txt";
                storeEventLogHandler.Perform();
            }
        }

        private static void UpdatePointPanelsThreadSafe(IRealTimeHost host)
        {
            // Static because the update goes through ArRealTimePanel's static method and uses no
            // state of this wrapper.
            ArRealTimePanel.UpdatePointPanels(host);
        }

        private static void ShowLastPointPanelThreadSafe(IRealTimeHost host)
        {
            Trace.WriteLine("ShowLastPointPanelThreadSafe");
            // Switching the host's active panel to the last-point pane brings that pane forward.
            host.ActivePanel = RealTimePanelHelper.LastPointPaneId;
        }

        private static void CameraPanelDisposed(object sender, EventArgs e)
        {
            // Clears the shared static reference so the next access builds a new panel instead of
            // using a disposed one.
            _cameraPanel = null;
        }

        private static void StoredImageControlDisposed(object sender, EventArgs e)
        {
            _storedImageControl = null;
        }

        public void Disconnect()
        {
            // The touchscreen is told to disconnect first. The idle client is removed afterwards,
            // whether or not a touchscreen existed.
            if (_touchscreen != null)
            {
                _touchscreen.OnDisconnect();
            }
            
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);

        }

        #endregion

        #region Form Generation

        /// <summary>
        /// Picks a WPF procedure view from the procedure type and its ramp type. Any combination
        /// not listed returns null. Every view receives the document, the procedure's main scalar
        /// bucket, the limits and the instrument.
        /// </summary>
        public object LoadXAMLFormFromStep(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            switch (procedure.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    // These two capability flags are read once and passed to the oscillation
                    // views. The temperature ramp, fast ramp and manual views take only the
                    // continuous-oscillation flag.
                    bool IsContinuousOscillationEnabled = Instrument.ContinuousOscillationEnabled;
                    bool diffSrsFeatureAvailable = Instrument.Supports(InstrumentCapability.DifferentialStorageRelaxationStress);

                    switch ((OscillationRampType)procedure.RampType)
                    {
                        case OscillationRampType.Frequency:
                            return
                                new Oscillation.DHROscillationFrequencyView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled, diffSrsFeatureAvailable);

                        case OscillationRampType.Amplitude:
                            return
                                new Oscillation.DHROscillationAmplitudeView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled, diffSrsFeatureAvailable);

                        case OscillationRampType.TemperatureRamp:
                            return
                                new Oscillation.DHROscillationTemperatureRampView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled);

                        case OscillationRampType.TemperatureSweep:
                            return
                                new Oscillation.DHROscillationTemperatureSweepView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled, diffSrsFeatureAvailable);

                        case OscillationRampType.Time:
                            return
                                new Oscillation.DHROscillationTimeView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled, diffSrsFeatureAvailable);

                        case OscillationRampType.FastRamp:
                            return
                                new Oscillation.DHROscillationFastRampView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled);

                        case OscillationRampType.Manual:
                            return
                                new Oscillation.DHROscillationManualView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, IsContinuousOscillationEnabled);

                        case OscillationRampType.FrequencyChirp:
                            // A frequency chirp under oscillation uses the OWCh view, not an
                            // oscillation view.
                            return
                                new Rheology.AR.InstrumentARUI.WPFProcedureViews.Other.DHROtherOwch(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument);

                    }
                    break;

                case ProcedureType.Flow:
                    switch ((FlowRampType)procedure.RampType)
                    {
                        case FlowRampType.Ramp:
                            // A ramp and a ramp loop share one view. The flag selects the
                            // thixotropic loop.
                            return new DHRFlowRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);
                        case FlowRampType.RampLoop:
                            return new DHRFlowRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);
                        case FlowRampType.Sweep:
                            return new Flow.DHRFlowSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case FlowRampType.PeakHold:
                            return new Flow.DHRFlowPeakHoldView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case FlowRampType.TemperatureRamp:
                            return new Flow.DHRFlowTemperatureRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                    }
                    break;

                case ProcedureType.Step:
                    switch ((StepRampType)procedure.RampType)
                    {
                        // Creep and creep recovery share one view; the final flag is true only for
                        // creep recovery.
                        case StepRampType.Creep:
                            return new Step.DHRStepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);
                        case StepRampType.StressGrowth:
                            return new Step.DHRStepStressGrowthView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case StepRampType.StressRelaxation:
                            return new Step.DHRStepStressRelaxationView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case StepRampType.RepeatedCreep:
                            return new Step.DHRStepRepeatedCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                        case StepRampType.CreepRecovery:
                            return new Step.DHRStepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);
                    }
                    break;

                case ProcedureType.Other:
                    switch ((OtherRampType)procedure.RampType)
                    {
                        case OtherRampType.ArbitraryWave:
                            return new Other.DHROtherArbitraryWave(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OtherRampType.Axial:
                            return new Other.DHROtherAxial(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        // DETA and DETA-DMA share one view; the flag is true for DetaDma.
                        case OtherRampType.DETA:
                            return new Other.DHROtherDETA(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);
                        case OtherRampType.DetaDma:
                            return new Other.DHROtherDETA(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);
                        case OtherRampType.Event:
                            return new Other.DHROtherEvent(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OtherRampType.Extensional:
                            return new Other.DHROtherExtensional(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OtherRampType.TemperatureRampIsoForce:
                            // The iso temperature-ramp view gets true for iso-force and false for
                            // iso-strain.
                            return new Other.DHROtherTemperatureRampIso(doc, procedure.ScalarPool.MainBucket, limits,
                                Instrument, true);
                        case OtherRampType.TemperatureRampIsoStrain:
                            return new Other.DHROtherTemperatureRampIso(doc, procedure.ScalarPool.MainBucket, limits,
                                Instrument, false);
                    }
                    break;
                case ProcedureType.EndOfTest:
                    switch ((EndOfTestType)procedure.RampType)
                    {
                        // Only the last-instrument end-of-test type has a view.
                        case EndOfTestType.LastInstrument:
                            return new Conditioning.DHRConditioningEndOfTest(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                    }
                    break;
                case ProcedureType.Conditioning:
                    switch ((ConditioningCntrlType)procedure.RampType)
                    {
                        case ConditioningCntrlType.Repeat:
                            return new Conditioning.DHRConditioningStepRepeat(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Dielectric:
                            return new Conditioning.DHRConditioningDielectric(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.HighVoltage:
                            return new Conditioning.DHRConditioningHighVoltage(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Humidity:
                            return new Conditioning.DHRConditioningHumidity(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.InterfacialPump:
                            return new Conditioning.DHRConditioningInterfacialPump(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Loading:
                            return new Conditioning.DHRConditioningLoading(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Magneto:
                            return new Conditioning.DHRConditioningMagneto(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Microscope:
                            return new Conditioning.DHRConditioningMicroscope(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Options:
                            return new Conditioning.DHRConditioningOptions(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Raman:
                            return new Conditioning.DHRConditioningRaman(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.Sample:
                            return new Conditioning.DHRConditioningSample(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                        case ConditioningCntrlType.AutoTrim:
                            return new Conditioning.DHRConditioningAutoTrim(doc, procedure.ScalarPool.MainBucket,
                                limits, Instrument);
                    }
                    break;

                case ProcedureType.OrthogonalOsc:
                    switch ((OrthogonalOscRampType)procedure.RampType)
                    {
                        case OrthogonalOscRampType.OSPTempRamp:
                            return new Orthogonal.DHROrthoTempRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OrthogonalOscRampType.OSPTempSwp:
                            return new Orthogonal.DHROrthoTempSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OrthogonalOscRampType.OSPTimeSwp:
                            return new Orthogonal.DHROrthoTimeSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OrthogonalOscRampType.OSPFreqSwp:
                            return new Orthogonal.DHROrthoFrequencySweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case OrthogonalOscRampType.OSPStrnSwp:
                            // The amplitude sweep view takes two extra true flags that the other
                            // orthogonal views do not.
                            return new Orthogonal.DHROrthoAmplitudeSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                    }
                    break;

                case ProcedureType.Powder:
                    switch ((PowderRampType)procedure.RampType)
                    {
                        case PowderRampType.Flowability:
                            return new Powder.DHRPowderFlowabilityView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case PowderRampType.FlowConditioning:
                            return new Powder.DHRPowderFlowConditioningView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case PowderRampType.Shear:
                            return new Powder.DHRPowderShearView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case PowderRampType.Consolidation:
                            return new Powder.DHRPowderConsolidationView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case PowderRampType.WallFriction:
                            return new Rheology.AR.InstrumentARUI.WPFProcedureViews.Powder.DHRPowderWallFrictionView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case PowderRampType.Compressibility:
                            return new Rheology.AR.InstrumentARUI.WPFProcedureViews.Powder.DHRPowderCompressibilityView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                    }
                    break;
                case ProcedureType.Dielectric:
                    switch ((DielectricRampType)procedure.RampType)
                    {
                        case DielectricRampType.PeakHold:
                            return new Dielectric.DHRDielectricFlowPeakHoldView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case DielectricRampType.TimeSweep:
                            return new Dielectric.DHRDielectricFlowTransientView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case DielectricRampType.FrequencySweep:
                            return new Dielectric.DHRDielectricFlowSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        case DielectricRampType.Ramp:
                            return new Dielectric.DHRDielectricFlowRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                    }
                    break;
            }


            // Reached when no listed type matches, so callers must be ready for a null view.
            return null;
        }

        #endregion

        public void PushLimitsIntoNewForms(List<ILimitsPool> limits, System.Windows.Controls.UserControl view)
        {
            // Limits are pushed only into views derived from BaseView; any other control is left
            // unchanged.
            if (view is BaseView)
                ((BaseView) view).ViewModel.Limits = limits;
        }

        private DoubleRange GetTemperatureLimits()
        {
            bool useMetricCombine;
            // The metric-combine flag returned by GetRange is ignored, and only the temperature
            // range is used.
            return ((IInstrumentDataSupport)Instrument).Limits.GetRange(GeneralLimitID.Temperature, out useMetricCombine);
        }

        /// <summary>
        /// Merges the instrument's share of the given keys into the touchscreen's key list. A key
        /// is added when the list has none with the same options, and its expiration is extended
        /// when the incoming one is later. Keys are sent to the instrument only if something
        /// changed.
        /// </summary>
        public void StoreKeysOnline( List<TAKey> keys )
        {
            if ( _touchscreen == null )
                return;

            var needToRcvTouchscreenAck = false;
            
            foreach ( var instKey in ExtractInstKeys( keys ) )
            {
                var key = _touchscreen.InstKeys.Find( x => x.Options == instKey.Options );
                // An existing key with the same or a later expiration is left as it is. For
                // example, keeping an expiry two months later over one a month later causes no
                // send.
                if ( key != null && key.ExpirationDate < instKey.ExpirationDate )
                {
                    key.ExpirationDate = instKey.ExpirationDate;
                    needToRcvTouchscreenAck = true;
                }
                else if ( key == null )
                {
                    _touchscreen.InstKeys.Add( instKey );
                    needToRcvTouchscreenAck = true;
                }
            }

            if ( needToRcvTouchscreenAck )
            {
                _touchscreen.SendKeysToInstrument();
            }
        }

        public List<TAKey> GetOnlineKeys()
        {
            // Without a touchscreen this returns a new empty list; otherwise it returns the
            // touchscreen's InstKeys.
            return _touchscreen == null
                       ? new List<TAKey>()
                       : _touchscreen.InstKeys;
        }

        public void DeleteAllKeysOnline()
        {
            // Both delete calls do nothing when there is no touchscreen.
            _touchscreen?.DeleteKeysOnInstrument();
        }


        public void DeleteKeyOnline( TAKey keyToDelete )
        {
            _touchscreen?.DeleteKeyOnInstrument( keyToDelete );
        }

        /// <summary>
        /// The option masks that may be stored on the instrument. ExtractInstKeys produces at most
        /// one key per entry, and CheckOptionsAllowedToStoreOnline tests against all of them
        /// combined.
        /// </summary>
        private static readonly IReadOnlyCollection<long> _instStoredKeyedOptions = new List<long>
                                                                           {
                                                                               4194304L,
                                                                               8388608L,
                                                                               32768L,
                                                                               67108864L,
                                                                               134217728L,
                                                                               268435456L
                                                                           };

        public bool CheckOptionsAllowedToStoreOnline( long options )
        {
            // All entries are OR-ed into one mask, and the result is true if options shares any
            // bit with it. For example, options of 0 gives false, and any value containing a bit
            // of any listed entry gives true, even with other bits set.
            return ( _instStoredKeyedOptions.Aggregate( 0L, ( cummulate, x ) => cummulate | x ) & options ) != 0;
        }

        /// <summary>
        /// Builds one key per listed option entry from the keys that belong to this instrument,
        /// keeping the latest expiration found for each entry. The result contains only the entry's
        /// own bits, not the full options of the source key.
        /// </summary>
        private List<TAKey> ExtractInstKeys(List<TAKey> keys)
        {
            var dictAndResult = new Dictionary<long, DateTime>();
            var computedKeys = new List<TAKey>();
            
            // Only keys whose serial number matches this instrument and that have not expired yet
            // are considered.
            foreach (var ownedKey in keys.Where( x => x.InstSn == Instrument.SerialNumber && x.ExpirationDate > DateTime.Now))
            {
                foreach ( var andOption in _instStoredKeyedOptions )
                {
                    // A key counts toward an entry only if it contains every bit of that entry.
                    // For example, with an entry of 0b0110, options 0b0111 match but 0b0100 does
                    // not. One key can match several entries.
                    if ((andOption & ownedKey.Options) == andOption)
                    {
                        // For keys matching the same entry, the later expiration wins. For
                        // example, two matches expiring in one month and in six months leave the
                        // six-month date.
                        if (dictAndResult.ContainsKey(andOption) && dictAndResult[andOption] < ownedKey.ExpirationDate)
                        {
                            dictAndResult[andOption] = ownedKey.ExpirationDate;
                        }
                        else if (!dictAndResult.ContainsKey(andOption))
                        {
                            dictAndResult.Add(andOption, ownedKey.ExpirationDate);
                        }
                    }
                }
            }

            foreach (var kvp in dictAndResult)
            {
                // Each resulting key uses this instrument's serial number, the entry as its
                // options and the latest expiration found.
                computedKeys.Add(new TAKey(Instrument.SerialNumber, kvp.Key, kvp.Value));
            }
        
            return computedKeys;
        }
        #region Idle Timer Handling Methods

        /// <summary>
        /// Used only in the constructor's idle registration: ticks every second with a one-second
        /// busy threshold.
        /// </summary>
        private const int TIME_HANDLER_IDLE_INTERVAL_SEC = 1;
        private const int TIME_HANDLER_BUSY_THRESHOLD_SEC = 1;

        /// <summary>
        /// Called from the idle scheduler. It sends the touchscreen only what changed since the
        /// last tick, plus the real-time status, which is sent on every tick.
        /// </summary>
        private void OnIdleTick(object sender, EventArgs e)
        {
            if (!Instrument.IsOnline)
            {
                return;
            }

            // Nothing is sent in RheoGuide mode, which is when the instrument is not master.
            if (CurrentRheoGuideControlMode == RheoGuideControlMode.RheoGuide)
            {
                return;
            }

            var docViewApp = MainApp.App as IDocViewApp;

            // Without a document-view app there is no sample, geometry or procedure to read, so
            // only the status is sent.
            if (docViewApp == null)
            {
                // only status update 
                _touchscreen.DHRRealTimeStatus = new DHRStatus(Instrument.RealTimeStatusOnDisplay, GetLCRMeterState(), GetTemperatureLimits()); 
                return;
            }

            IProcedure procedure      = null;
            Sample     sample         = null;
            RheologyGeometry geometry = null;

            IResultsDoc descReadyDoc = docViewApp.RunningDoc as IResultsDoc;
            var documentManager      = docViewApp.DocumentManager;

            // The running document wins. When nothing is running, the first experiment not yet run
            // is used, if the document manager has one.
            if( descReadyDoc == null && documentManager != null )
                descReadyDoc = docViewApp.DocumentManager.GetNotRunExperiment() as IResultsDoc;

            if (descReadyDoc != null)
            {
                procedure = descReadyDoc.Procedure;
                sample    = descReadyDoc.Sample;
                geometry  = descReadyDoc.Geometry as RheologyGeometry;
            }
            else
            {
                // Without a document, an empty sample and an empty procedure stand in. Geometry
                // stays null, so no geometry info is sent on this tick.
                sample = new Sample {Name = "", Operator = ""};
                procedure = new Procedure();
            }

            // The sample name and operator are sent together when either one changes.
            if (sample.Name != _prevSampleName || sample.Operator != _prevOperator)
            {
                _touchscreen.SendSampleInfo(sample.Name, sample.Operator);
                _prevSampleName = sample.Name;
                _prevOperator = sample.Operator;
            }

            // The gap is compared approximately with EqualishTo, while name, type and alignment
            // are compared exactly. All four last-sent values are updated together after a send.
            if (geometry != null &&
                ( !geometry.Gap.EqualishTo(_prevGap) || geometry.Name != _prevGeomName || geometry.Type != _prevGeomType
                  || geometry.HeadAlignmentPosition != _prevHeadAlignmentPosition ))
            {
                _touchscreen.SendGeomtryInfo(geometry.Name, geometry.Gap, 0, geometry.Type, geometry.HeadAlignmentPosition);
                _prevGeomName = geometry.Name;
                _prevGap = geometry.Gap;
                _prevGeomType = geometry.Type;
                _prevHeadAlignmentPosition = geometry.HeadAlignmentPosition;
            }

            var stepImageStrings = new List<string>();
            var steps = new List<Guid>();
            // A thumbnail image name and a step id are collected for each step in order. Only the
            // first step's thumbnail is asked for with the first-step flag set.
            for (var stepIndex = 0; stepIndex < procedure.StepCount; stepIndex++)
            {
                ProcedureType procType;
                int rampType;
                Guid stepId;

                var stepSignalConfiguration = procedure.GetStepInfo(stepIndex, out procType, out rampType, out stepId);

                var imageFileName = ProcedureSummaryGenerator.GetThumbnail(procType, rampType, stepSignalConfiguration, descReadyDoc, stepIndex == 0);

                stepImageStrings.Add(imageFileName);
                steps.Add(stepId);
            }

            var dhrMethod = new DHRMethod(stepImageStrings, steps);
            // The method is resent only when it differs from the last one sent, as judged by
            // IsSameAs.
            if (!dhrMethod.IsSameAs(_prevMethod))
            {
                _touchscreen.Method = dhrMethod;
                _prevMethod = dhrMethod;
            }
                

            // The status carries the instrument's displayed real-time status, the LCR meter state
            // and the current temperature range.
            _touchscreen.DHRRealTimeStatus = new DHRStatus(Instrument.RealTimeStatusOnDisplay, GetLCRMeterState(), GetTemperatureLimits()); 
        }

        /// <summary>
        /// Returns the status of the first accessory of type LCR meter, or NotInstalled when the
        /// instrument has no accessories interface or no such accessory.
        /// </summary>
        private ArAccessoryState GetLCRMeterState()
        {
            if (Instrument is IArInstrumentAccessories)
            {
                var accessories = ((IArInstrumentAccessories)Instrument).GetAccessories();
                foreach (var arAccessory in accessories)
                {
                    if(arAccessory.AccessoryType == ArAccessoryType.LCRMeter)
                        return arAccessory.Status;
                }
            }
            return ArAccessoryState.NotInstalled;
        }
        #endregion

    }
}
