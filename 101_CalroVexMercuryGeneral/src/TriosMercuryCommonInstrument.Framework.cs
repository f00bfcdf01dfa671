using System;
using INST_ACCESS = CalroVex.XmlRpc.INST_ACCESS;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Mercury.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.Mercury.General
{
	/// <summary>
	/// the Framework is a hub for communication between the app and its instrument.  For test execution, 
	/// calibration, and generic runtime signaling, the Framework listens for events, sets condition variables, and
	/// issues directives to the execution engine, allowing the running and stopping tests, and displaying experiment
	/// results in real time during procedure evaluation.
	/// </summary>
	public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument, INavigationProvider, IInstrumentDocumentSupport, IExecutionServiceErrorDelegate, IExecutionServiceInstrumentDelegate, ITestServiceTriosPluginDelegate, IApplicationServiceTriosPluginDelegate, CalroVex.Common.PublicInterfaces.PrismUtility.IService, INotifyPropertyChanged, IDisposable, ICmdConsumer, ICalibrationSummaryManagement, IVeryFastSerializableObjectFactory, ISupportsInstrumentCalibration, IInstrumentDataSupport, IFileTokens, ICalibrationServiceTriosPluginDelegate, IInstrumentActivity, IInstrumentAutomation, CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy, ISupportEndOfResultFileAction, IInstrumentInitialization, IImageProvider
	{
		#region INVALID MVVM RELATED


		#region The propertychanged event handler for node status objects, processing the 
		// status encapsulation command and routing it to the instrument for status handling.
		// The correct type of status command will be determined within the command.
		private void TheMercuryInstrumentOnPropertyChangedImpl(IInstrumentItem status)
		{
			// Process camera status objects in this pub-sub
			// status object pair.
			if (status is CameraStatus)
			{
				// abort on a null result file, implying no experiment is before user yet.
				if (_resultsFile == null || this._resuming)
					return;

				// The results file must exist and no resume may be in progress before any camera
				// state is acted on.
				var pStatus = status as CameraStatus;

				// capture the images being collected for pausing video streams and simply assigning the taken picture
				// to the recording data set.
				if(pStatus.CameraImageState)
					lock (this)
					{
						Image image = _cameraForm.CreateCopyOfLastCapturedImage();
						if (image == null)
							image = _cameraForm.CreateCopyOfLastCapturedImage();
						try
						{
							// Dictionary.Add throws on a duplicate CameraImageId. The copy is
							// disposed first so the bitmap does not leak, then the exception goes
							// on to the caller.
							this._images.Add(pStatus.CameraImageId, image);
						}
						catch (Exception)
						{
							image?.Dispose();
							throw;
						}					
					}

				// will saving be requested by upcoming ticks to the instrument, TRACK WHAT IS CURRENTLY HAPPENING IN THE APPLICATION
				// TO KNOW HOW TO SAVE.
				if (this._savingFrames)
				{
					// && binds tighter than ||. Saving stops when capture is off, or when neither
					// a video file nor dynamic video is active.
					if (!pStatus.VideoFileOpen && !pStatus.DynVideoOn || !pStatus.VideoCaptureOn)
					{
						this._cameraForm.VideoCaptureControl.PauseCapture();
						this._savingFrames = false;
					}
				}
				else
				// otherwise start it.
				{
					if (pStatus.DynVideoOn || pStatus.VideoFileOpen)
						if(pStatus.VideoCaptureOn)
						{
							this._savingFrames = true;
							// anything that causes the video to restart requires a buffer flush because it likely represents a new experiment
							// that should not contain previous frames.
							if (pStatus.VideoFileOpen || (this._previousVideoCaptureOn != pStatus.VideoCaptureOn && pStatus.VideoCaptureOn) )
							{
								// Turning buffering off and then on again discards frames left
								// over from an earlier recording before the new dynamic video
								// starts.
								this._cameraForm.VideoCaptureControl.BufferFrames = false;
								this._cameraForm.VideoCaptureControl.BufferFrames = true;
							}

							this._cameraForm.VideoCaptureControl.StartDynVideo(_resultsFile.FullFileName);
						}
				}
				// This must be updated on every camera status, including ones that change nothing,
				// or the off-to-on edge test above would fire wrongly.
				this._previousVideoCaptureOn = pStatus.VideoCaptureOn;
			}

			// process the system log messages.
			if (status is MercurySyslogNotificationStatus)
			{
				try
				{
					// don't perform any system log messages while upgrading.
					if ((TheApplicationService as CalroVex.InstrumentMercury.IUpgradeFirmware).Upgrading)
						return;

					var syslog = status as MercurySyslogNotificationStatus;

					// if the system log level is debug or info, only whisper the message in the console.
					var level = GetSysLogLevel(syslog);

					// Ignored messages are only logged at debug level, whatever their syslog
					// level.
					if (syslog.ErrIgnore)
						TheNotificationService.LogMessage(NotificationLevel.Debug, syslog.UserNumber, $"{Resources.IgnoreMessage}: {syslog.FormattedMessage}");

					// notify error cleared.
					else if (syslog.ErrClr)
					{
						// A clear notice for a debug or info message stays in the debug log.
						// Higher levels get a visible info notice saying the error state was
						// cleared.
						if (syslog.Level == SystemLogLevelEnum.Debug || syslog.Level == SystemLogLevelEnum.Info)
							this.TheNotificationService.LogMessage(NotificationLevel.Debug, syslog.UserNumber, "Clear Sent:  " + syslog.FormattedMessage);
						else
							this.TheNotificationService.LogInfoMessage(syslog.UserNumber, $"{syslog.FormattedMessage} {Resources.ErrorStateCleared}");

					}
					else
						// notify syslog.
						switch (level)
						{
							// notify it as an error.
							case NotificationLevel.Error:
								// The last argument controls whether a dialog is shown. It is
								// false during a firmware upgrade.
								TheNotificationService.LogErrorMessage(syslog.UserNumber, syslog.FormattedMessage, !(TheApplicationService as CalroVex.InstrumentMercury.IUpgradeFirmware).Upgrading);
								break;

							// notify it as a warning.
							case NotificationLevel.Warn:
								TheNotificationService.LogWarningMessage(syslog.UserNumber, syslog.FormattedMessage, !(TheApplicationService as CalroVex.InstrumentMercury.IUpgradeFirmware).Upgrading);
								break;

							// notify it as an info.
							case NotificationLevel.Info:
								TheNotificationService.LogInfoMessage(syslog.UserNumber, syslog.FormattedMessage);
								break;

							case NotificationLevel.Debug:
								// notify it as a debug message that doesn't pop up.
								TheNotificationService.LogMessage(NotificationLevel.Debug, syslog.UserNumber, syslog.FormattedMessage);
								break;
						}
				}
				catch (Exception ex)
				{
					TheNotificationService.LogDebugMessage("EXCEPTION reading syslog message: " + ex, false);
				}
			}
		}
		#endregion

		#region SyslogHandling

		// Initialize the system-log code messages in all the languages, used for a translation matrix when notifying.
		protected void InitializeSyslog()
		{
			// Localize the strings if they don't exist in the language database.
			string path;
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			// This builds a path such as <exe dir>\de-DE\LogMessageDB_de-DE.xml. The English
			// fallback file sits directly in the exe directory, with no culture subfolder.
			path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\" + culture.IetfLanguageTag + @"\" + "LogMessageDB" + "_" + culture.IetfLanguageTag + ".xml";

			if (File.Exists(path))
			{
				try
				{
					XmlSerializer deserializer = new XmlSerializer(typeof(List<MessageInfo>));
					using (XmlReader xReader = XmlReader.Create(path))
					{
						TheMercuryInstrument.SystemLogMessages = (List<MessageInfo>)deserializer.Deserialize(xReader);
					}
				}
				catch (Exception)
				{
					// For en-US the culture file and the fallback are the same file, so only the
					// second failure is reported for it.
					if (culture.IetfLanguageTag != "en-US")
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 2022, CalroVex.ThermalResources.Properties.Resources.FailedDeserializeXml + path);
					}
					try
					{
						XmlSerializer deserializer = new XmlSerializer(typeof(List<MessageInfo>));
						path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\" + "LogMessageDB" + "_en-US" + ".xml";
						using (XmlReader xReader = XmlReader.Create(path))
						{
							TheMercuryInstrument.SystemLogMessages = (List<MessageInfo>)deserializer.Deserialize(xReader);
						}
					}
					catch (Exception)
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 2022, CalroVex.ThermalResources.Properties.Resources.FailedDeserializeXml + CalroVex.ThermalResources.Properties.Resources.ApplicationResource);
					}
				}
			}
			else
			{
				path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\" + "LogMessageDB" + "_en-US" + ".xml";
				if (File.Exists(path))
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000, @"Selected Culture LogMessageDB missing, loading English");
					try
					{
						XmlSerializer deserializer = new XmlSerializer(typeof(List<MessageInfo>));
						using (XmlReader xReader = XmlReader.Create(path))
						{
							TheMercuryInstrument.SystemLogMessages = (List<MessageInfo>)deserializer.Deserialize(xReader);
						}
					}
					catch (Exception)
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 2022, CalroVex.ThermalResources.Properties.Resources.FailedDeserializeXml + CalroVex.ThermalResources.Properties.Resources.ApplicationResource);
					}
				}
				else
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 2022, CalroVex.ThermalResources.Properties.Resources.FailedDeserializeXml + CalroVex.ThermalResources.Properties.Resources.ApplicationResource);
				}
			}

		}
		#endregion


		/// <summary>
		///     Initialization of the TriosMercuryCommonInstrument for its data and services.  this includes subscribing to the
		///     execution service events.
		/// </summary>
		public virtual void InitializeBootstrapper()
		{

			InitializeServices();
			InitializeNotifications();
			TheExecutionService.InstrumentDelegate = this;

			CancellationTokenSource _tokenSource = null;

			// Cancelling closes the queue and signals the token. The loop then stops at its next
			// check, even if records remain.
			TheExecutionService.CancelTest += () =>
						{
							_records?.CompleteAdding();
							_tokenSource?.Cancel();
						};

			TheExecutionService.Ready +=
				(file) => Ready(file);

			CancellationToken _cancellationToken;
			TheExecutionService.AboutToStartTest +=
				(test) =>
				{
					_tokenSource = new CancellationTokenSource();
					_cancellationToken = _tokenSource.Token;


					// A fresh queue is made for each test. NewRecord handlers add into whichever
					// collection is current, so records from a previous test never mix with this
					// one.
					_records =
						new BlockingCollection<IMercuryRecord>(new ConcurrentQueue<IMercuryRecord>());

					// The done event for this test exists before the worker starts, so FinalResults
					// never waits on an older one. The previous event is released once it is set.
					var previousDoneEvent = _doneProcessingRecordsEvent;
					var doneEvent = new ManualResetEvent(false);
					_doneProcessingRecordsEvent = doneEvent;
					if (previousDoneEvent != null && previousDoneEvent.WaitOne(0))
						previousDoneEvent.Dispose();

					Task.Factory.StartNew(() =>
						{

							// for the very first result from this test, set the IsStartupResults flag on
							// the results doc so that returning the startup results method will be correct
							bool isFirstResult = true;

							// The done event was created when the test was set up, before this
							// worker started. FinalResults waits on it.
							while (true)
							{
								// ReSharper disable once AccessToModifiedClosure
								if (_cancellationToken.IsCancellationRequested)
									break;

								IMercuryRecord record;
								// The count is reset for each pass, so it only reflects the
								// current transaction.
								int iRecordCount = 0; // how many result records we will write in this transaction

								// When Results is null, records stay queued and are not dropped.
								// They are picked up once a results file exists.
								if (Results != null && _records.TryTake(out record))
								{
									// All records taken in one pass are written under a single
									// transaction on Results, so a batch is committed together.
									using (Transaction t = Transaction.On(Results))
									{
										Stopwatch sw = new Stopwatch();
										sw.Start();
										iRecordCount++;
										try
										{
											ProcessRecord(record, null);
										}
										catch (Exception ex)
										{
											TheNotificationService.LogDebugMessage("EXCEPTION CAUGHT DURING DATA RECORD PROCESSING, QUITTING TEST (OR RESUME).", true, ex);
											break;
										}

										try
										{
											// Only the first record of the test sets the flag.
											// isFirstResult is local to this task, so each test
											// gets its own first result.
											if (isFirstResult && (Results as IResultsFileMain).Doc != null)
											{
												((Results as IResultsFileMain).Doc as IResultsDocEx).IsStartUpResults = true;
												isFirstResult = false;
											}
										}
										// Do not fail out if setting this flag fails. Logging of the exception happens on the lower level.
										catch (Exception)
										{
										}

										// process records until we hit 50ms (keep under 100ms to keep the StatusTick loop running faster)
										bool isLastResult = true;
										while (_records.TryTake(out record))
										{
											iRecordCount++;
											try
											{
												ProcessRecord(record, null);
											}
											catch (Exception ex)
											{
												TheNotificationService.LogDebugMessage("EXCEPTION CAUGHT DURING DATA RECORD PROCESSING, QUITTING TEST (OR RESUME).", true, ex);
												break;
											}

											// Caps one transaction at about 50 ms of processing so
											// the results file is not held for long. For example,
											// if 300 records are queued and each takes 1 ms,
											// roughly 51 are written in this pass and the rest
											// wait for the next pass, 10 ms later.
											if (sw.ElapsedMilliseconds > 50)
											{
												// The budget ran out while records may still be
												// queued. The startup flag is therefore left set
												// until a pass actually empties the queue.
												isLastResult = false;
												break;
											}
										}

										try
										{
											// for the very last result from this set of results, clear the IsStartupResults flag on
											// the results docs so the next set of results return the correct startup results
											if (isLastResult && (Results as IResultsFileMain).Doc != null && ((Results as IResultsFileMain).Doc as IResultsDocEx).IsStartUpResults)
											{
												((Results as IResultsFileMain).Doc as IResultsDocEx).IsStartUpResults = false;
											}
										}
										// Do not fail out if clearing this flag fails. Logging of the exception happens on the lower level.
										catch (Exception)
										{
										}
									}
								}

								// The loop exits normally only when adding is complete and nothing
								// is left. Checking IsCompleted alone would be enough, since it
								// already implies the queue is empty.
								if (_records.IsCompleted && _records.Count == 0)
								{
									TheNotificationService.LogDebugMessage("plugin: leaving record processing loop");
									break;
								}


								// The loop polls rather than blocking on Take, so it can notice
								// cancellation and a null Results between passes.
								Thread.Sleep(10);
							}

							TheNotificationService.LogDebugMessage("plugin: setting record processing loop done event");
							doneEvent.Set();

						}, _tokenSource.Token);

					try
					{
						AboutToStartTest(test);
					}
					catch (Exception e)
					{
						// Cancels the record task started above when test setup fails, so no
						// orphaned loop keeps polling.
						_tokenSource.Cancel();
						throw e;
					}
				};
			
			TheExecutionService.ProcedureStart +=
				(procedure, resume) => ProcedureStart(procedure, resume);

			TheExecutionService.NewRecord +=
				new Action<IMercuryRecord>((record) => _records.Add(record));

			TheExecutionService.FinalResults +=
				(file, status) =>
				{
					TheNotificationService.LogDebugMessage("FinalResults(plugin) begin");

					TheNotificationService.LogDebugMessage("FinalResults(plugin) inform blocking collection that we are done adding records");
					// Marks the queue closed. The processing loop can only reach its IsCompleted
					// exit once this is set; records added after this call throw.
					_records.CompleteAdding();
					TheNotificationService.LogDebugMessage("FinalResults(plugin) waiting for record processing loop done event");
					// Blocks until the record loop has drained every queued record and signalled,
					// so PostTest and ProcedureEnd see the complete result set. The loop signals
					// this event only after CompleteAdding has been called and the queue is empty,
					// or after cancellation or a processing exception ends it early.
					_doneProcessingRecordsEvent.WaitOne();

					PostTest(file, status);

					using (Transaction t = Transaction.On(Results))
					{
						ProcedureEnd(file, status);
					}
					
					_autoCal.AddResults(Results, false);

					TheNotificationService.LogDebugMessage("FinalResults(plugin) end");
				};

			// The auto-calibration placeholder is created after the event wiring. FinalResults
			// passes each completed result set to it.
			_autoCal = new EmptyAutoCal(TheExecutionService, Guid.NewGuid());
		}


		public virtual void PostTest(IMercuryFile file, MercuryProcedureStatus status)
		{

		}

		#region Initializers and Types for Instrument and MvvM	

		/// <summary>
		///     Initializing the services, especially the services
		///     related to utilities that the View Models are dependent upon.
		/// </summary>
		private void InitializeServices()
		{
			// get the signal service.
			this._theSignalsService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISignalsService>();

			// the interface definition of the instrument used by 
			// the test service for several calls is better served
			// if given a reference to the calibration service, as it needs to determine
			// if it's calibrated or not, and it has a reference so that
			// it doesn't have to keep instantiating dependency objects.
			if (TheTestService == null)
				return;

			// This is skipped when no test service is registered.
			TheTestService.CalibrationService = TheCalibrationService;

		}
		#endregion

		#region NotificationService

		private void InitializeNotifications()
		{
			// as a matter of convention and code-level safeguarding, test if it's already been assigned before handling the
			// notify instantiate the events.
			if (TheNotificationService.Subscribed == false)
			{
				TheNotificationService.NewLogMessage += (sender, notice) =>
				{
					 NotificationLevel level;
					// The notice level is converted by enum name. A name NotificationLevel lacks
					// is logged as a debug message and dropped.
					if (!Enum.TryParse(notice.Level.ToString(), out level))
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000, "Unknown log level: " + notice.Level.ToString() + "Message: " + notice.Message);
						return;
					}

					if (notice.ShowDialog)
						MainAppNotify.NotifyDialog(level: level, code: notice.NotificationCode, message: notice.Message, e: notice.E, ensureDialogOnTop: false);
					else
						MainAppNotify.NotifyNoDialog(level: level, code: notice.NotificationCode, message: notice.Message, e: notice.E);
				};
			}
		}
		#endregion


		#region instrument member properties


		public INST_ACCESS InstAccess
		{
			get { return _instAccess; }
			private set { _instAccess = value; }
		}

		public string GasSourceTypeToUserString(MercurySourceTwoGasType value)
		{
			return LocalizedEnums.GasSourceTypeToUserString(value);
		}

		private NotificationLevel GetSysLogLevel(MercurySyslogNotificationStatus sysLogStatus)
		{

			switch (sysLogStatus.Level)
			{
				case SystemLogLevelEnum.Emergency:
				case SystemLogLevelEnum.Error:	// Error conditions
					return NotificationLevel.Error;
				case SystemLogLevelEnum.Warning:
					return NotificationLevel.Warn;
				case SystemLogLevelEnum.Info:	// Informational messages
					return NotificationLevel.Info;
				case SystemLogLevelEnum.Debug:  // Debug messages
					return NotificationLevel.Debug;
				default:
					return NotificationLevel.None;
			}

		}
		#endregion

		#region ExperimentsDoc
		protected void CreateExperimentDocuments()
		{
			TheApplicationService.VariablesHandler = ((MainApp.App as IVariablesApp).VariablesHandler);
		
			// Create _experimentsDoc.
			_experimentsDoc = new MercuryExperimentsDoc(this);
			_experimentsDoc.FileName = Resources.Experiments;
		

			if ( (MainApp.App as IDocViewApp) != null )
				(MainApp.App as IDocViewApp).ActiveDoc = _experimentsDoc;
		}
		#endregion

		#region History Service

		public virtual void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
		{
			var paths = new List<String>();
			foreach (var item in records)
				paths.Add(item.ItemPath);

			switch (action)
			{
				case (Actions.Load):
					if (MainApp.App is IDocViewApp)
						(MainApp.App as IDocViewApp).LoadFiles (DocumentType.ResultCopy, paths.ToArray() );
					break;
				case (Actions.Export):		// simply copies from one place to another.
					{
						var folderBrowserDialog = new CalroVex.UIComponents.TAFolderBrowser();
						Func<(DialogResult, string)> defaultProvider = () =>
						{
							var mds = CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get();
							return mds.Get<IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider>().Mercury_General_Instrument_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
						};
						// If the user cancels the folder dialog, nothing is exported.
						if (folderBrowserDialog.ShowDialogTAFolderBrowser(defaultProvider) != DialogResult.OK)
							return;

						foreach (String path in paths)
						{
							string fileName = Path.GetFileName(path);
							var dstFile = Path.Combine(folderBrowserDialog.SelectedDirectory, fileName);
							try
							{
								// File.Copy does not overwrite, so an existing file of the same
								// name raises an error. Each failure is reported and the remaining
								// files are still copied.
								File.Copy(path, dstFile);
							}
							catch (Exception E)
							{
								MainAppNotify.NotifyDialog(NotificationLevel.Warn, 10450, string.Format(CalroVex.ThermalResources.Properties.Resources.FailedToSaveFile, path, E.Message), E, false);
							}
						}
					}
					break;

			}
		}
		#endregion


		/// <summary>
		/// Maps a system log group id to the localized name of the module that sent it.
		/// </summary>
		/// <param name="groupIdName"></param>
		/// <returns></returns>
		public string GetSysLogModule(string groupIdName)
		{
			switch (groupIdName)
			{
				case "GrpCommonCortex":
					return CalroVex.ThermalResources.Properties.Resources.Cortex;
				case "GrpSdtCortex":
				case "GrpDscCortex":
				case "GrpTgaCortex":
					return CalroVex.ThermalResources.Properties.Resources.Cortex;
				case "GrpDscFCM":
					return CalroVex.ThermalResources.Properties.Resources.FCM;
				case "GrpDscFEP":
					return CalroVex.ThermalResources.Properties.Resources.FEP;
				case "Tga":
				case "GrpDscAuto":
					return CalroVex.ThermalResources.Properties.Resources.AutoSampler;
				case "GrpTgaXDR":
				case "GrpSdtXDR":
					return CalroVex.ThermalResources.Properties.Resources.XDR;
				case "GrpTgaPCU":
				case "GrpSdtPCU":
					return CalroVex.ThermalResources.Properties.Resources.PCU;
				case "GrpTgaGDM":
				case "GrpSdtGDM":
				case "GrpDscGDM":
					return CalroVex.ThermalResources.Properties.Resources.GDM;
				case "GrpDscLNP":
					return CalroVex.ThermalResources.Properties.Resources.LN2P;
				case "GrpDscPCA":
					return CalroVex.ThermalResources.Properties.Resources.PCA;
			}
			// Any group id not listed here maps to the localized Unknown label, including null.
			return CalroVex.ThermalResources.Properties.Resources.Unknown;
		}

		#endregion

		private void UpdateCalibrationSummaryAppliedFlags()
		{
			// Cortex calibrations are not available until the node is initialized. The flags are
			// left unchanged until then.
			if(TheMercuryInstrument.Cortex.NodeInitialized == false)
			{
				Trace.WriteLine("Cannot update applied flags on cal summary due to cortex not initialized.");
				return;
			}

			foreach(var cal in TheCalibrationService.AllCalibrations)
			{
				foreach (var instrumentCal in TheMercuryInstrument.Cortex.Calibrations.Where(instrumentCal => cal.InstrumentResponse.CalibrationType == instrumentCal.Key))
				{
					// A calibration counts as applied only when its GUID matches the calibration
					// of the same type held by the Cortex. A calibration type the Cortex does not
					// hold keeps its previous flag.
					cal.IsApplied = cal.InstrumentResponse.GUID == instrumentCal.Value.GUID;
				}
			}
		}
	}
}
