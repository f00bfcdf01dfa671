/*
 * Builds, once per process, the layered link between this software and the touchscreen, and
 * attaches every touchscreen request handler to it. InitializeAsync first waits for the
 * instrument, then builds the layers bottom up: one mailbox protocol, two multi-mailbox protocols
 * on separate channels that share it, a guaranteed-delivery channel over each, a
 * guaranteed-delivery protocol that pairs the two channels, a command protocol, and finally the
 * touchscreen link. It then creates the file-backed providers and instrument wrappers, registers
 * the handlers that use them, creates the start-method object and subscribes to geometry changes
 * so the touchscreen is notified. Each layer is kept in a static field behind a read-only
 * property, and a non-null link marks the stack as built. A failed build clears only the link, so
 * a later call rebuilds every layer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Channels;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CmdProxy;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Utils;
using Communication = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication;
using GuaranteedDeliveryProtocolNew = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew;
using BqrGeometry = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry;
using IGuaranteedDeliveryProtocol = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces.IGuaranteedDeliveryProtocol;

namespace Trios.Bqr.TouchscreenLink
{
    /// <summary>
    /// Creates the touchscreenlink
    /// </summary>
    public sealed class TouchscreenLinkFactory
    {
        /// <summary>
        /// 120 * 1000 = 120000 ms, two minutes, which is the same value the DTO bundle handler
        /// receives as a literal timeout below.
        /// </summary>
        public static readonly int DEFAULT_TOUCHSCREEN_LINK_TIMEOUT_MS = 120 * 1000;

        /// <summary>
        /// 60 * 1000 = 60000 ms. It is used as the link's own timeout, the timeout of almost every
        /// handler, the timeout for sending analysis results and the timeout for each
        /// geometry-change notification.
        /// </summary>
        public static readonly int DEFAULT_REQUEST_HANDLER_TIMEOUT_MS = 60 * 1000;

        /// <summary>
        /// These static fields are written only by InitializeAsync and read through the matching
        /// properties. Each one stays null until the build reaches its assignment.
        /// </summary>
        private static IDcrLoggerFactory _dcrLoggerFactory;

        private static IMailboxProtocol _mailboxProtocol;

        private static IMultiMailboxProtocol _incomingMultiMailboxProtocol;

        private static IMultiMailboxProtocol _outgoingMultiMailboxProtocol;

        private static IGuaranteedDeliveryChannel _incomingGuaranteedDeliveryChannel;

        private static IGuaranteedDeliveryChannel _outgoingGuaranteedDeliveryChannel;

        private static IGuaranteedDeliveryProtocol _guaranteedDeliveryProtocol;

        private static ICommandProtocol<SendCommands, RequestCommands> _commandProtocol;

        private static ITouchscreenLink _touchscreenLink;

        //keeping the static notation. Note that it is better to have it as an object instead of a static method
        private static volatile Shared.IStartMethod _startMethod;

        /// <summary>
        /// Returns null until InitializeAsync has reached the start-method step.
        /// </summary>
        public static Shared.IStartMethod StartMethod => _startMethod;

        public static IDcrLoggerFactory DcrLoggerFactory => _dcrLoggerFactory;

        public static IMailboxProtocol MailboxProtocol => _mailboxProtocol;

        public static IMultiMailboxProtocol IncomingMultiMailboxProtocol => _incomingMultiMailboxProtocol;

        public static IMultiMailboxProtocol OutgoingMultiMailboxProtocol => _outgoingMultiMailboxProtocol;

        public static IGuaranteedDeliveryChannel IncomingGuaranteedDeliveryChannel => _incomingGuaranteedDeliveryChannel;

        public static IGuaranteedDeliveryChannel OutgoingGuaranteedDeliveryChannel => _outgoingGuaranteedDeliveryChannel;

        public static IGuaranteedDeliveryProtocol GuaranteedDeliveryProtocol => _guaranteedDeliveryProtocol;

        public static ICommandProtocol<SendCommands, RequestCommands> CommandProtocol => _commandProtocol;

        public static ITouchscreenLink TouchscreenLink => _touchscreenLink;

        /// <summary>
        /// Returns (true, "") after a full build, (true, "Already intialized") when the link
        /// already exists, and (false, exception text) when any step throws.
        /// waitForInstrumentTimeoutMs bounds only the initial wait for the instrument. The
        /// cancellationToken is used for that wait and is also captured by the geometry-change
        /// handler for every later notification.
        /// </summary>
        public static async Task<(bool,string)> InitializeAsync(int waitForInstrumentTimeoutMs, CancellationToken cancellationToken)
        {
            // Any exception from any step, including the instrument wait and the casts, ends up in
            // the single catch below instead of reaching the caller.
            try
            {
                //check if already initialized
                if (_touchscreenLink != null)
                {
                    return (true, "Already intialized");
                }

                // A single time provider is shared by the timeout helper factory and the
                // guaranteed-delivery protocol.
                ITimeProvider timeProvider = new TimeProvider();

                // This one factory is passed to every layer and to the instrument wrappers, so all
                // timeouts are measured against the same time provider.
                TimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);

                // This helper bounds only the wait for the instrument below. The later layers
                // create their own helpers from the factory.
                ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(waitForInstrumentTimeoutMs);

                Shared.InstrumentArFactory instrumentArFactory = new Shared.InstrumentArFactory();

                // Everything after this line needs the instrument object from instrumentArFactory,
                // so the build must not continue until this wait completes. If the wait throws,
                // the method returns false and nothing has been assigned.
                await instrumentArFactory.WaitForInstrumentArAsync(500, timeoutHelper, cancellationToken);

                IDcrLogger dcrLogger = new ConsoleAndFileLogger(timeProvider);

                // The type-to-logger map is empty, so every GetLogger call below falls back to the
                // same console-and-file logger.
                _dcrLoggerFactory = new DcrLoggerFactory(
                    typeLoggerExceptionMap: Immutable2.ImmutableDictionary<System.Type, IDcrLogger>.Empty,
                    defaultLogger: dcrLogger);

                var mailboxHandlerFactory = new IncomingRheoGuideMailboxHandlerFactory();

                // The single base mailbox protocol that both multi-mailbox protocols share.
                _mailboxProtocol = new Communication.MailboxProtocol.Classes.MailboxProtocol(
                    incomingRheoGuideMailboxHandlerFactory: mailboxHandlerFactory,
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Communication.MailboxProtocol.Classes.MailboxProtocol)));

                // Both multi-mailbox protocols share the single _mailboxProtocol and are told
                // apart only by their MultiMailboxChannel. The outgoing one uses Channel1 and the
                // incoming one uses Channel2. Swapping them would make each side listen on its
                // own send channel.
                _outgoingMultiMailboxProtocol = CreateMultiMailboxProtocol(
                    mailboxProtocol: _mailboxProtocol,
                    multiMailboxChannel: MultiMailboxChannel.Channel1, //send to rheoguide link
                    checksum: new ChecksumCrc32(),
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(
                        classType: typeof(Communication.MailboxProtocol.Classes.MailboxProtocol)));

                // Each multi-mailbox protocol gets its own ChecksumCrc32 instance. Both log
                // through the logger requested for the MailboxProtocol type.
                _incomingMultiMailboxProtocol = CreateMultiMailboxProtocol(
                    mailboxProtocol: _mailboxProtocol,
                    multiMailboxChannel: MultiMailboxChannel.Channel2, //receive from rheoguide link
                    checksum: new ChecksumCrc32(),
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(
                        classType: typeof(Communication.MailboxProtocol.Classes.MailboxProtocol)));

                // The outgoing guaranteed-delivery channel must wrap the outgoing (Channel1)
                // multi-mailbox protocol. The incoming channel below must wrap Channel2. Crossing
                // them would mismatch the direction assignment made above.
                _outgoingGuaranteedDeliveryChannel = CreateGuaranteedDeliveryChannel(
                    multiMailboxProtocol: _outgoingMultiMailboxProtocol,
                     checksum: new ChecksumCrc32(),
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(
                        classType: typeof(GuaranteedDeliveryChannel)));

                _incomingGuaranteedDeliveryChannel = CreateGuaranteedDeliveryChannel(
                      multiMailboxProtocol: _incomingMultiMailboxProtocol,
                      checksum: new ChecksumCrc32(),
                     timeoutHelperFactory: timeoutHelperFactory,
                     dcrLogger: _dcrLoggerFactory.GetLogger(
                         classType: typeof(GuaranteedDeliveryChannel)));

                // This protocol joins the two directional channels into a single two-way
                // guaranteed-delivery layer. The command protocol below is the only thing built on
                // it here.
                _guaranteedDeliveryProtocol = new GuaranteedDeliveryProtocolNew.GuaranteedDeliveryProtocol(
                    outgoingChannel: _outgoingGuaranteedDeliveryChannel,
                    incomingChannel: _incomingGuaranteedDeliveryChannel,
                    timeProvider: timeProvider,
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(
                        classType: typeof(GuaranteedDeliveryProtocolNew.GuaranteedDeliveryProtocol)));

                // Typed on SendCommands and RequestCommands. The touchscreen link receives only
                // this object and none of the lower layers.
                _commandProtocol = new CommandProtocol<SendCommands, RequestCommands>(
                    guaranteedDelivery: _guaranteedDeliveryProtocol,
                    timeoutHelperFactory: timeoutHelperFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(
                        classType: typeof(CommandProtocol<SendCommands, RequestCommands>)));

                // Takes the application-wide preferences from the static MainApp. The same
                // instance is handed to every file-backed provider below.
                IPreferences Prefs = MainApp.App.Prefs;

                // One file provider is shared by the operator, project, method,
                // calibration-schedule and warning-option providers.
                IFileProvider fileProvider = new FileProvider();

                //I do not recommend to use MainApp.Instance.InstrumentManager because it is static, instead use ApplicationHelper
                var procedureFactory = ((IInstrumentProcedure)ApplicationHelper.Instrument).ProcedureFactory;

                Shared.IOperatorProvider operatorProvider = new Shared.OperatorProvider(
                    fileProvider: fileProvider,
                    preferences: Prefs);

                Shared.IProjectProvider projectProvider = new Shared.ProjectProvider(
                    fileProvider: fileProvider,
                    preferences: Prefs);

                // methodProvider is shared by the method, details, workflow, calibration, DTO
                // bundle and start-method handlers and by the workflow screen provider, so they
                // all read methods through one instance.
                Shared.IMethodProvider methodProvider = new Shared.MethodProviderFromFiles(
                    fileProvider: fileProvider,
                    preferences: Prefs,
                    dcrLogger: _dcrLoggerFactory.GetLogger(classType: typeof(Shared.MethodProviderFromFiles)));

                // Wraps the procedure factory taken from the instrument above. That cast throws if
                // the instrument does not implement IInstrumentProcedure.
                Shared.IProcedureProvider procedureProvider = new Shared.ProcedureProvider(
                    preferences: Prefs,
                    procedureFactory: procedureFactory,
                    dcrLogger: _dcrLoggerFactory.GetLogger(classType: typeof(Shared.ProcedureProvider)));

                Shared.IGeometryCalibrationScheduleProvider geometryScheduleProvider = new Shared.GeometryCalibrationScheduleProviderFromFiles(
                    fileProvider: fileProvider,
                    preferences: Prefs,
                    dcrLogger: _dcrLoggerFactory.GetLogger(classType: typeof(Shared.GeometryCalibrationScheduleProviderFromFiles)));

                Shared.IWarningOptionsProviderFromFile warningOptionsProvider = new Shared.WarningOptionsProviderFromFile(
                    fileProvider: fileProvider,
                    preferences: Prefs);

                // Geometry and temperature wrappers built from the same instrumentArFactory and
                // timeout factory. In this method they are used only by startRequiredCalibration.
                Instrument.IBqrInstrument bqrInstrument = new Instrument.BqrInstrument(
                    geometry: new Instrument.Geometry.BqrGeometry(
                        instrumentArFactory: instrumentArFactory,
                        timeoutHelperFactory: timeoutHelperFactory),

                    temperature: new Instrument.Temperature.BqrTemperature(
                        instrumentArFactory: instrumentArFactory,
                        timeoutHelperFactory: timeoutHelperFactory)); 

                // The cast throws InvalidCastException if the instrument object is not an
                // ArInstrument, and the method then returns false.
                IRheoCalibrationProxy calibrationProxy = new ArCalibrationProxy((ArInstrument)instrumentArFactory.GetInstrumentAr());

                // One wrapper is shared by the workflow, required-calibration, start and resume
                // handlers.
                IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper = new GeometryCalibrationHandlerWrapper(
                    calibrationProxy: calibrationProxy,
                    dcrLogger: _dcrLoggerFactory.GetLogger(typeof(GeometryCalibrationHandlerWrapper)));

                // One channel instance is shared by the start, pause and resume calibration
                // handlers. Each item it carries is a function that returns a geometry calibration
                // status task, so the handlers exchange calibration work through it rather than
                // through each other.
                IChannel<Func<Task<BqrGeometry.Calibration.GeometryCalibrationStatus>>> cancelCurrentCalibrationChannel =
                    Channel.CreateUnbuffered<Func<Task<BqrGeometry.Calibration.GeometryCalibrationStatus>>>(true);

                // From this point on _touchscreenLink is non-null. If a later registration throws,
                // the catch clears it again.
                _touchscreenLink = new Communication.TouchscreenLink.Classes.TouchscreenLink(
                    timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                    commandProtocol: _commandProtocol,
                    dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Communication.TouchscreenLink.Classes.TouchscreenLink)));

                _touchscreenLink.RegisterGetMethodsRequestHandler(
                    new Handlers.GetMethods.GetMethodsRequestHandler(
                        methodProvider: methodProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(
                            classType: typeof(Handlers.GetMethods.GetMethodsRequestHandler))));

                // Unlike most handlers, this one and the operator, project and workflow-screen
                // handlers receive no logger.
                _touchscreenLink.RegisterGetMethodDetailsRequestHandler(
                    new Handlers.GetMethodDetails.GetMethodDetailsRequestHandler(
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterMethodWorkflowInformationRequestHandler(
                    new Handlers.MethodWorkflowInformation.MethodWorkflowInformationRequestHandler(
                        instrumentArFactory: instrumentArFactory,
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        calibrationScheduleProvider: geometryScheduleProvider,
                        warningOptionsProvider: warningOptionsProvider,
                        bqrGeometryCalibrationWrapper: bqrGeometryCalibrationWrapper,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(
                            classType: typeof(Handlers.MethodWorkflowInformation.MethodWorkflowInformationRequestHandler))));

                // Uses the same schedule provider and calibration wrapper as the workflow handler,
                // so both see the same calibration data.
                _touchscreenLink.RegisterGetRequiredGeometryCalibrationsRequestHandler(
                    new Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsRequestHandler(
                        instrumentArFactory: instrumentArFactory,
                        calibrationScheduleProvider: geometryScheduleProvider,
                        bqrGeometryCalibrationWrapper: bqrGeometryCalibrationWrapper,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsRequestHandler))));


                // Receives the link itself and the instrument's GapControl. The same object is
                // passed to both the start and resume calibration handlers.
                Shared.IStartRequiredCalibration startRequiredCalibration = new Shared.StartRequiredCalibration(
                    _touchscreenLink,
                    instrumentArFactory,
                    bqrInstrument,
                    geometryScheduleProvider,
                    instrumentArFactory.GetInstrumentAr().GapControl);

                // The start handler takes the link, so it can send to the touchscreen during a
                // calibration. It also takes the shared cancel channel.
                _touchscreenLink.RegisterStartCalibrationsRequestHandler(
                    new Handlers.StartCalibration.StartCalibrationRequestHandler(
                        instrumentArFactory: instrumentArFactory,
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        calibrationScheduleProvider: geometryScheduleProvider,
                        bqrGeometryCalibrationWrapper: bqrGeometryCalibrationWrapper,
                        startRequiredCalibration: startRequiredCalibration,
                        cancelCurrentCalibrationChannel: cancelCurrentCalibrationChannel,
                        touchscreenLink: _touchscreenLink,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Handlers.StartCalibration.StartCalibrationRequestHandler))));

                // Needs only the link and the shared channel, because it acts on the calibration
                // that start or resume began.
                _touchscreenLink.RegisterPauseCalibrationsRequestHandler(
                    new Handlers.PauseCalibration.PauseCalibrationRequestHandler(
                        touchscreenLink: _touchscreenLink,
                        cancelCurrentCalibrationChannel: cancelCurrentCalibrationChannel,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Handlers.PauseCalibration.PauseCalibrationRequestHandler))));

                // Has the same dependencies as the start handler, minus the calibration schedule
                // provider.
                _touchscreenLink.RegisterResumeCalibrationsRequestHandler(
                    new Handlers.ResumeCalibration.ResumeCalibrationRequestHandler(
                        instrumentArFactory: instrumentArFactory,
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        bqrGeometryCalibrationWrapper: bqrGeometryCalibrationWrapper,
                        startRequiredCalibration: startRequiredCalibration,
                        cancelCurrentCalibrationChannel: cancelCurrentCalibrationChannel,
                        touchscreenLink: _touchscreenLink,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS,
                        dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Handlers.ResumeCalibration.ResumeCalibrationRequestHandler))));

                _touchscreenLink.RegisterGetOperatorsRequestHandler(
                    new Handlers.GetOperators.GetOperatorsRequestHandler(
                        operatorProvider: operatorProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                // The add and get operator handlers share one operatorProvider instance.
                _touchscreenLink.RegisterAddOperatorRequestHandler(
                    new Handlers.AddOperator.AddOperatorRequestHandler(
                        operatorProvider: operatorProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetProjectsRequestHandler(
                    new Handlers.GetProjects.GetProjectsRequestHandler(
                        projectProvider: projectProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                // One provider serves all eight workflow-screen handlers registered below: load,
                // trim, verify load, clean 1 to 4 and reinstall geometry.
                Shared.IWorkflowScreenProvider workflowScreenProvider = new Shared.WorkflowScreenProvider(
                    instrumentArFactory,
                    methodProvider);

                _touchscreenLink.RegisterGetLoadSampleWorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetLoadSampleWorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetTrimSampleWorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetTrimSampleWorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetVerifyLoadWorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetVerifyLoadWorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetClean1WorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetClean1WorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetClean2WorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetClean2WorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetClean3WorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetClean3WorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetClean4WorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetClean4WorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                _touchscreenLink.RegisterGetReinstallGeometryWorkflowScreenRequestHandler(
                    new Handlers.SampleWorkflowScreenInformation.GetReinstallGeometryWorkflowScreenRequestHandler(
                        workflowScreenProvider: workflowScreenProvider,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                // Uses a literal 120000 ms, which is twice the default handler timeout, instead of
                // either named constant.
                _touchscreenLink.RegisterGetRheoGuideDtoBundlesRequestHandler(
                    new Handlers.GetRheoGuideDtoBundle.GetRheoGuideDtoBundleRequestHandler(
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        projectProvider: projectProvider,
                        timeoutMs: 120000,
                        dcrLogger: _dcrLoggerFactory.GetLogger(typeof(Handlers.GetRheoGuideDtoBundle.GetRheoGuideDtoBundleRequestHandler))));

                Shared.IValidateMethod validateMethod = new Shared.ValidateMethod();

                Shared.IMethodResultsDoc methodResults = new Shared.MethodResultsDoc();

                Shared.IMethodAnalysisReportsProvider methodAnalysisReportsProvider = new Shared.MethodAnalysisReportsProvider();

                // Stored in the volatile field so it is exposed through StartMethod, and the same
                // instance is passed to the handler below. Its results-send timeout is the default
                // 60000 ms.
                _startMethod = new Shared.StartMethod(
                    touchscreenLink: _touchscreenLink,
                    instrumentArFactory: instrumentArFactory,
                    validateMethod: validateMethod,
                    methodResultsDoc: methodResults,
                    methodAnalysisReportsProvider: methodAnalysisReportsProvider,
                    warningOptionsProvider: warningOptionsProvider,
                    sendAnalysisResultsToTouchscreenTimeOutInMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS);

                // Registered last among the handlers because it needs _startMethod, which is
                // created just above.
                _touchscreenLink.RegisterStartMethodRequestHandler(new Handlers.StartMethod.StartMethodRequestHandler(
                        instrumentArFactory: instrumentArFactory,
                        touchscreenLink: _touchscreenLink,
                        methodProvider: methodProvider,
                        procedureProvider: procedureProvider,
                        //pass the startMethod instance
                        startMethod: _startMethod,
                        timeoutMs: DEFAULT_REQUEST_HANDLER_TIMEOUT_MS));

                // The geometry manager comes from the instrument. Its SelectedGeometryChanged
                // event drives the touchscreen notification below.
                IGeometryManager geometryManager = instrumentArFactory.GetArGeometryManager();

                // The handler captures this call's cancellationToken, so cancelling it also stops
                // later notifications. Each notification discards its task, which means the event
                // handler never waits for it and its failures are not observed here.
                geometryManager.SelectedGeometryChanged += (sender, e) =>
                {
                    // When InvokeRequiredForUI is false, the notification is moved to the thread
                    // pool with Task.Run. Otherwise it is started directly on the thread that
                    // raised the event.
                    if (!MainApp.App.InvokeRequiredForUI)
                    {
                        _ = Task.Run(()=> _touchscreenLink.NotifyGeometryChangedAsync(DEFAULT_REQUEST_HANDLER_TIMEOUT_MS, cancellationToken));
                    }
                    else
                    {
                        _ = _touchscreenLink.NotifyGeometryChangedAsync(DEFAULT_REQUEST_HANDLER_TIMEOUT_MS, cancellationToken);
                    }
                };

                // An empty message means success. A repeat call returns the "Already intialized"
                // text instead.
                return (true, "");
            }
            catch (Exception ex)
            {
                // Only the link is reset. The other static fields keep whatever was assigned
                // before the failure until a retry overwrites them.
                _touchscreenLink = null;

                // ex.ToString() includes the exception type, message and stack trace, not just the
                // message.
                return (false, ex.ToString());
            }
        }

        /// <summary>
        /// Builds one multi-mailbox protocol on a chosen channel over the shared mailbox protocol.
        /// The caller supplies the checksum, timeout factory and logger.
        /// </summary>
        private static IMultiMailboxProtocol CreateMultiMailboxProtocol(
            IMailboxProtocol mailboxProtocol,
            MultiMailboxChannel multiMailboxChannel,
            IChecksum checksum,
            ITimeoutHelperFactory timeoutHelperFactory,
            IDcrLogger dcrLogger)
        {
            // A single calculator is shared by the validator and the header factory, so headers
            // are built and validated with the same checksum instance.
            IMultiMailboxChecksumCalculator multiMailboxChecksumCalculator = new MultiMailboxChecksumCalculator(
                checksum: checksum);

            IMultiMailboxValidator multiMailboxValidator = new MultiMailboxValidator(
                checksumCalculator: multiMailboxChecksumCalculator,
                dcrLogger: dcrLogger);

            IMultiMailboxHeaderFactory multiMailboxHeaderFactory = new MultiMailboxHeaderFactory(
                checksumCalculator: multiMailboxChecksumCalculator,
                dcrLogger: dcrLogger);

            // The channel argument is the only thing that tells apart the two protocols built from
            // the same mailbox protocol.
            IMultiMailboxProtocol output = new MultiMailboxProtocol(
                mailboxProtocol: mailboxProtocol,
                multiMailboxValidator: multiMailboxValidator,
                multiMailboxHeaderFactory: multiMailboxHeaderFactory,
                multiMailboxChannel: multiMailboxChannel,
                timeoutHelperFactory: timeoutHelperFactory,
                dcrLogger: dcrLogger);

            return output;
        }

        /// <summary>
        /// Builds one guaranteed-delivery channel over a given multi-mailbox protocol, using the
        /// same calculator, validator and header-factory pattern as CreateMultiMailboxProtocol.
        /// </summary>
        private static IGuaranteedDeliveryChannel CreateGuaranteedDeliveryChannel(
            IMultiMailboxProtocol multiMailboxProtocol,
            IChecksum checksum,
            ITimeoutHelperFactory timeoutHelperFactory,
            IDcrLogger dcrLogger)
        {
            // Shared by the validator and the header factory below, so both use the same checksum.
            IGuaranteedDeliveryChecksumCalculator guaranteedDeliveryChecksumCalculator = new GuaranteedDeliveryChecksumCalculator(
                checksum: checksum);

            IGuaranteedDeliveryValidator guaranteedDeliveryValidator = new GuaranteedDeliveryValidator(
                checksumCalculator: guaranteedDeliveryChecksumCalculator,
                dcrLogger: dcrLogger);

            IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory = new GuaranteedDeliveryHeaderFactory(
                checksumCalculator: guaranteedDeliveryChecksumCalculator,
                dcrLogger: dcrLogger);

            // The channel takes its direction from the multi-mailbox protocol it wraps. It has no
            // channel argument of its own.
            IGuaranteedDeliveryChannel output = new GuaranteedDeliveryChannel(
                multiMailboxProtocol: multiMailboxProtocol,
                guaranteedDeliveryValidator: guaranteedDeliveryValidator,
                guaranteedDeliveryHeaderFactory: guaranteedDeliveryHeaderFactory,
                timeoutHelperFactory: timeoutHelperFactory,
                dcrLogger: dcrLogger);

            return output;
        }
    }
}
