using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using MathNet.Numerics;
using RequestCenter;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Common.Variables;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using TANotificationCenter;

namespace CalroVex.CommonComponents.InstrumentAR
{
	public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData, ICmdConsumer, IToolWindowProvider, IArInstrumentGeometry, IInstrumentGeometry, IInstrumentDataSupport, IInstrumentProcedureScalars, IInstrumentScalars, IInstrumentProcedureAr, IInstrumentProcedure, IInstrumentProcedureCheck, IInstrumentAr, IInstrument, IOnlineKeysProvider, IRealTimeProviderExtended, IRealTimeProvider, ICalibrationProvider, IArImageProvider, IImageProviderExtended, IImageProvider, IInstrumentInitialization, IRheologyInstrumentActivity, IInstrumentActivity, IInstrumentRunExtended, IInstrumentDocumentSupport, IInstrumentGap, IDisposable, IInstrumentXmlExport, IArOptions, IInstrumentProcedureLimitsSupport, IArInstrumentControllers, IDeviceChangeHandler, IInstrumentAutomation, ITransactionable, IArInstrumentAccessories, IArInstrumentSettings, INavigationProvider, IInstrumentDataImportSupport, IInstrumentArRun, IFileTokens, IHasProcedureFactory, CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy, IInstrumentLocation, IRequestHandler, IUIHandlerProvider, ISupportEndOfResultFileAction, IXAMLFormLoader, ISupportUnitPrefOverrides, IHasAutoPilotEnvironmentSettings, IOverriddenApplicationPropertyProvider, IRheoGuideGeneralSettingsProvider
	{
		#region Initialize Instrument

		/// <summary>
		/// Each step runs only if every earlier one succeeded, and the first failure is what gets
		/// returned; name/location must be read before the unlock, and the options must go out
		/// before the inertia, smart swap, firmware and mapping reads.
		/// </summary>
		public override ActualCommsError FinishInitializeInstrument(ConnectionTypes connectionType)
		{
			// read the instrument name - the op return buffer should already be in place so read that
			ActualCommsError error = ReadInstrumentName(CommsRequestFlags.LogError | CommsRequestFlags.ReportError);
			if (error.IsNoError)
			{
				// unlock the keys in prep to sending any data that would fit in a 16 character packet -
				// since all request will be sending with data length 0 we need to unlock everything
				error = InstrumentUnlock(CommsRequestFlags.LogError | CommsRequestFlags.ReportError);

				if (error.IsNoError)
				{
					error = SendInstrumentOptions();
				}
				if (error.IsNoError)
				{
					// A hard reset stops after the instrument options are sent and skips inertia,
					// smart swap, firmware and mapping setup.
					if ((connectionType & ConnectionTypes.HardReset) == 0)
					{
						// don't track noerror here - let this error propogate back to CHW as an incomplete step...
						error = SendInertiaOptions(CommsRequestFlags.LogError | CommsRequestFlags.ReportError);
						if (error.IsNoError)
						{
							// Smart swap setup is skipped without error when there is no variant
							// or handler, so firmware and mapping options are still read.
							if (error.IsNoError && _variant != null && _variant.SmartSwapHandler != null)
							{
								error = _variant.SmartSwapHandler.InitializeSmartSwap(CommsRequestFlags.LogError | CommsRequestFlags.ReportError);
							}

							if (error.IsNoError)
							{
								error = RequiredControlInternal.ReadFirmwareOptions(CommsRequestFlags.LogError | CommsRequestFlags.ReportError);
							}
							if (error.IsNoError)
							{
								error = RotationalMappingStateHandler.ReadMappingOptions(this, CommsRequestFlags.LogError | CommsRequestFlags.ReportError);
							}
						}
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Both checks run before the flag is set so a missing variant or handler fails here rather
		/// than on the dereference below.
		/// </summary>
		public override void BeforeInstrumentConnect(ConnectionTypes connectionType)
		{
			CheckParameter.ForNull(_variant, null);
			CheckParameter.ForNull(_variant.SmartSwapHandler, null);

			// Disable notification of external changes - so that we don't report head swaps during this connect process
			// due to value initialization that may cause false Smart Swap notifications
			_variant.SmartSwapHandler.IgnoreEvents = true;
		}

		public override void AfterInstrumentConnect(ConnectionTypes connectionType)
		{
			CheckParameter.ForNull(_variant, null);
			CheckParameter.ForNull(_variant.SmartSwapHandler, null);

			// While its not likely that the instrument is faulted by this point - none the less we should clear it
			HrRestResetCapturedErrors();

			if (_geometryManager != null)
			{
				//don't check if this is a reconfigure - which is primarly used for enabling the Plate/Cone
				//here we are checking for Plate/Cone connections after the inital connections
				if ((connectionType & ConnectionTypes.RecoverConnection) == 0)
				{
					//check if any HW swap occured
					_variant.SmartSwapHandler.CheckStoredSmartSwapSerialNumber();
				}
			}

			// Events stay ignored until initialization has completed, so a partial connect keeps
			// suppressing smart swap notifications set in BeforeInstrumentConnect.
			if (InitializationComplete)
			{
				//finished the initialization so enable smart swap again to notify of errors
				_variant.SmartSwapHandler.IgnoreEvents = false;
			}
		}

		/// <summary>
		/// Called by CHW when Plate swap detection should be enabled because
		/// a plate was disabled while running a non-DMA test.  If a new plate
		/// is swapped the detection will continue.  Once the new plate is on
		/// DMA tests are allowed (CR frames).
		/// </summary>
		public void CheckStoredSmartSwapSerialNumber()
		{
			if (_geometryManager != null && _variant != null && _variant.SmartSwapHandler != null)
			{
				_variant.SmartSwapHandler.CheckStoredSmartSwapSerialNumber();
			}
		}

		public override string PromptInstrumentPassword()
		{
			return UserInterfaceHandler.PromptInstrumentPassword();
		}

		#endregion Initialize Instrument

		#region Instrument Name and Lock/Unlock

		public ActualCommsError ReadInstrumentName(CommsRequestFlags flags)
		{
			CommsRequest read = new CommsRequest("GETNAME", flags, Comms);
			ActualCommsError error = read.Request();
			if (error.IsNoError)
			{
				// A successful request with no reply lines is turned into an InvalidReply error so
				// Name is never left unset while success is returned.
				if (read.ReplyCount > 0)
				{
					Name = read.GetReply(0);

					// The same request object is reused, so read.Command now names GETLOCATION for
					// any error message built below.
					read.Command = "GETLOCATION";
					error = read.Request();
					if (error.IsNoError)
					{
						if (read.ReplyCount > 0)
						{
							Location = read.GetReply(0);
						}
						else
						{
							Trace.WriteLine("No reply for GETLOCATION");
							// This is an invalid read
							error = new ActualCommsError(ArCommsErrorCode.InvalidReply, string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply, read.Command, string.Empty), read.Command);
						}
					}
				}
				else
				{
					Trace.WriteLine("No reply for GETNAME");
					// This is an invalid read
					error = new ActualCommsError(ArCommsErrorCode.InvalidReply, string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply, read.Command, string.Empty), read.Command);
				}
			}
			else
			{
				Trace.WriteLine("Failed to read instrument name");
			}

			return error;
		}

		public ActualCommsError InstrumentLock(CommsRequestFlags flags)
		{
			// Instruments that do not support locking report success without sending anything.
			return SupportsLock ? SendCommsRequest(KeyLockCommand, flags) : ActualCommsError.NoError;
		}

		public ActualCommsError InstrumentUnlock(CommsRequestFlags flags = CommsRequestFlags.None)
		{
			return SupportsLock ? SendCommsRequest(KeyUnlockCommand, flags) : ActualCommsError.NoError;
		}
		#endregion Instrument Name and Lock/Unlock

		#region Different Instrumentation Methods
		internal ActualCommsError SendInstrumentInitializeCommand(CommsRequestFlags flags, int timeoutTime = 4000)
		{
			CommsRequest request = new CommsRequest("INIT", flags, Comms);
			request.TimeoutTime = timeoutTime;

			return request.Request();
		}

		internal ActualCommsError SendInstrumentOptions()
		{
			// Currently, this method does nothing.
			return ActualCommsError.NoError;
		}

		internal ActualCommsError SendInertiaOptions(CommsRequestFlags flags)
		{
			// Currently, this method just sends the flag and doesn't do the computation for the instrument.
			return SendNewCnfValue(ConfigurationParameterConstant.InertiaCorrect, ExperimentOptionsInternal.FlowOptions.InertiaCorrection ? 1 : 0, flags);
		}

		internal ActualCommsError SendTotalSystemInertia(CommsRequestFlags flags = CommsRequestFlags.None)
		{
			ActualCommsError error = ActualCommsError.NoError;
			if (_geometryManager != null)
			{
				error = _geometryManager.SendTotalSystemInertia(flags);
			}

			return error;
		}

		internal ActualCommsError ReadUhpCalibrationSettings(CommsRequestFlags flags = CommsRequestFlags.None)
		{
			double dblVal = 0.0;
			// Read the Z gradient offset and span
			ActualCommsError error = ReadPrmValue(ParameterConstant.ZeroHeatFlowGradient, flags, out dblVal);
			if (error.IsNoError)
			{
				UhpZeroHeatFlowGradientOffset = dblVal;
				error = ReadPrmValue(ParameterConstant.ZeroSpanGrad, flags, out dblVal);
				if (error.IsNoError)
				{
					UhpZeroHeatFlowGradientSpan = dblVal;
				}
			}

			return error;
		}

		/// <summary>
		/// Changes Manual/Auxiliary instrument state
		/// </summary>
		/// <param name="state">Instrument state.</param>
		/// <returns>Comms Error Status</returns>
		public ActualCommsError SetState(DhrInstrumentState state)
		{
			ActualCommsError error = ActualCommsError.NoError;
			if (SupportsInstrumentState)
			{
				DhrInstrumentState convertedState = state;
				// Any failure is only traced; the error is still returned to the caller. When
				// state is not supported, nothing is sent and NoError is returned.
				error = SendNewValue("SETINSTSTATE", (int)convertedState, CommsRequestFlags.None);
				if (!error.IsNoError)
				{
					Trace.WriteLine("SetInstState failed " + error.DisplayText);
				}
			}

			return error;
		}

		public ActualCommsError SendMotorMode(int motorMode)
		{
			return MotorControlInternal.SendMotorMode((MotorMode)motorMode, CommsRequestFlags.SetCmd);
		}

		#endregion Different Instrumentation Methods

		#region Background Comms Help

		/// <summary>
		/// All background helpers do nothing when background comms is absent, and the getters fall
		/// back to false or 0.
		/// </summary>
		internal void AddBackgroundRefresh(List<RefreshValueDefinition> definitions, ScalarBucket scalarBucket)
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.AddRefreshValues(definitions, scalarBucket);
			}
		}

		internal void RemoveBackgroundRefresh(List<RefreshValueDefinition> definitions, ScalarBucket scalarBucket)
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.RemoveRefreshValues(definitions, scalarBucket);
			}
		}

		internal void UpdateBackgroundRefreshOnRunState(List<RefreshValueDefinition> definitions)
		{
			if (_backgroundComms != null)
			{
				//for both steady/oscillation we should not use the background values during CR frame
				_backgroundComms.UpdateBackgroundRefreshOnRunState(definitions, _runState);
			}
		}

		internal void UpdateBackgroundRefreshOffset(RefreshValueDefinition definition, double offset)
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.UpdateBackgroundRefreshOffset(definition, offset);
			}
		}

		internal void AddBackgroundCommand(CommsRequest command, bool sendOnlyOnce)
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.AddBackgroundCommand(command, sendOnlyOnce);
			}
		}

		internal void RemoveBackgroundCommand(CommsRequest command)
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.RemoveBackgroundCommand(command);
			}
		}

		public void ForceBackgroundRefresh()
		{
			if (_backgroundComms != null)
			{
				_backgroundComms.ForceBackgroundRefresh();
			}
		}

		/// <summary>
		/// Indicates whether this instrument uses the background communications class
		/// to poll instrument data.
		/// </summary>
		public bool BackgroundEnabled
		{
			get
			{
				return _backgroundComms != null && _backgroundComms.BackgroundEnabled;
			}
		}

		/// <summary>
		/// Gets and sets the time between background refreshes for polling instrument data.
		/// </summary>
		public int BackgroundTimeBetweenRefreshes
		{
			get
			{
				return _backgroundComms != null ? _backgroundComms.TimeBetweenRefreshes : 0;
			}
			set
			{
				if (_backgroundComms != null)
				{
					_backgroundComms.TimeBetweenRefreshes = value;
				}
			}
		}

		#endregion Background Comms Help

		#region Date and Time handlers

		public ActualCommsError ReadScratchDate(int offset, CommsRequestFlags flags, out DateTime dateTime)
		{
			ActualCommsError error = ScratchRead(offset, ScratchDateTimeLength, flags, out string text);
			// Callers get DateTime.MinValue both on a comms failure and on unparsable text, so the
			// returned error is the only way to tell the two apart.
			dateTime = error.IsNoError ? ReadScratchDate(text) : DateTime.MinValue;
			return error;
		}

		private static DateTime ReadScratchDate(string text)
		{
			DateTime dateTime = DateTime.MinValue;
			// The scratch slot holds exactly ScratchDateTimeLength characters in the
			// yyyyMMddHHmmss layout WriteScratchDate produces; any other length, or a leading
			// control character, yields DateTime.MinValue rather than an exception.
			if (text.Length == ScratchDateTimeLength) // yyyyMMddhhmmss
			{
				// exclude control characters before/after the date
				if (text[0] >= ' ' && text[0] < 255)
				{
					int year = 0;
					// NumberStyles.None rejects signs, spaces and separators, so a field such as "
					// 12" or "-1" fails the parse and the date stays MinValue.
					if (int.TryParse(text.Substring(0, 4), NumberStyles.None, CultureInfo.InvariantCulture, out year))
					{
						int month = 0;
						if (int.TryParse(text.Substring(4, 2), NumberStyles.None, CultureInfo.InvariantCulture, out month))
						{
							int day = 0;
							if (int.TryParse(text.Substring(6, 2), NumberStyles.None, CultureInfo.InvariantCulture, out day))
							{
								int hour = 0;
								if (int.TryParse(text.Substring(8, 2), NumberStyles.None, CultureInfo.InvariantCulture, out hour))
								{
									int minute = 0;
									if (int.TryParse(text.Substring(10, 2), NumberStyles.None, CultureInfo.InvariantCulture, out minute))
									{
										int second = 0;
										if (int.TryParse(text.Substring(12, 2), NumberStyles.None, CultureInfo.InvariantCulture, out second))
										{
											// a cleared date (all zeros) or any other out-of-range value stays MinValue
											if (year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month) && hour < 24 && minute < 60 && second < 60)
											{
												// Every field is range-checked first because the
												// DateTime constructor throws on out-of-range parts;
												// for example "20240230120000" fails the DaysInMonth
												// check and returns MinValue instead of throwing.
												dateTime = new DateTime(year, month, day, hour, minute, second);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return dateTime;
		}

		public ActualCommsError WriteScratchDate(int offset, DateTime dateTime)
		{
			// Writes 24-hour fields padded to fixed widths so the text is always
			// ScratchDateTimeLength long; 5 March 2024 09:07:03 becomes "20240305090703", which
			// ReadScratchDate parses back to the same value.
			string text = string.Format(CultureInfo.InvariantCulture, "{0:d4}{1:d2}{2:d2}{3:d2}{4:d2}{5:d2}", dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
			ActualCommsError error = ScratchWrite(offset, ScratchDateTimeLength, text);
			return error;
		}

		public ActualCommsError ClearScratchDate(int offset)
		{
			// An all-zero date fails the year >= 1 and month >= 1 checks on read, so a cleared
			// slot reads back as DateTime.MinValue.
			ActualCommsError error = ScratchWrite(offset, ScratchDateTimeLength, "00000000000000");
			return error;
		}

		/// <summary>
		/// Reads the temperature based off of the current temperature system's
		/// control module.
		/// </summary>
		/// <returns>The current temperature.</returns>
		public CommsReply<double> ReadTemperature()
		{
			return TemperatureControlInternal.ReadTemperature();
		}

		/// <summary>
		/// Reads the set temperature based off of the current temperature system's
		/// control module.
		/// </summary>
		/// <returns>The set temperature.</returns>
		public CommsReply<double> ReadSetTemperature()
		{
			return TemperatureControlInternal.ReadSetTemperature();
		}

		/// <summary>
		/// Sets the temperature based off of the current temperature system's
		/// control module.
		/// </summary>
		/// <param name="temperature">The temperature that we want to set.</param>
		/// <returns>Comms error indicating success or failure.</returns>
		public ActualCommsError SetTemperature(double temperature)
		{
			return TemperatureControlInternal.SetTemperature(temperature);
		}

		/// <summary>
		/// Reads the temperature system which feeds back the current temperature
		/// control system.
		/// </summary>
		/// <param name="temperatureSystem">The temperature system.</param>
		/// <returns>Comms error indicating success or failure.</returns>
		public ActualCommsError ReadTemperatureSystem(out TemperatureSystem temperatureSystem)
		{
			return TemperatureControlInternal.ReadTemperatureSystem(out temperatureSystem);
		}

		/// <summary>
		/// Requests the active calibration values from the Firmware
		/// </summary>
		/// <param name="controlTemperatureSystem">temperature system for control calibrations</param>
		/// <param name="readTemperatureSystem">temperature system for read calibrations</param>
		/// <param name="flags">the CommsRequestFlags</param>
		/// <returns>the ActualCommsError</returns>
		public ActualCommsError RequestTemperatureCalibrationActiveValues(out TemperatureSystem controlTemperatureSystem, out TemperatureSystem readTemperatureSystem, CommsRequestFlags flags)
		{
			return ArTemperatureControl.RequestTemperatureCalibrationActiveValues(this, out controlTemperatureSystem, out readTemperatureSystem, flags);
		}

		/// <summary>
		/// Sets the current temperature system to idle - this essentially turns it off.
		/// </summary>
		/// <returns>Comms error indicating success or failure.</returns>
		public ActualCommsError SetTemperatureSystemIdle()
		{
			return TemperatureControlInternal.SetTemperatureSystemIdle();
		}

		/// <summary>
		/// Checks if the current physical control system for the temperature control
		/// is connected.
		/// </summary>
		/// <param name="isConnected">bool whether the control system is connected.</param>
		/// <returns>Comms error indicating success or failure.</returns>
		public ActualCommsError IsTemperatureSystemConnected(out bool isConnected)
		{
			return TemperatureControlInternal.IsTemperatureSystemConnected(out isConnected);
		}

		/// <summary>
		/// Reads whether an upper temperature system has been fitted.
		/// </summary>
		/// <param name="isUpperTemperatureSystemFitted">bool whether the upper temp system is fitted.</param>
		/// <returns>Comms error indicating whether the value has been retrieved.</returns>
		public ActualCommsError ReadUpperTemperatureSystemFitted(out bool isUpperTemperatureSystemFitted)
		{
			return ArTemperatureControl.ReadUpperTemperatureSystemFitted(this, out isUpperTemperatureSystemFitted);
		}

		/// <summary>
		/// Reads the normal force.
		/// </summary>
		/// <param name="normalForce">The normal force.</param>
		/// <returns>The comms error.</returns>
		public ActualCommsError ReadNormalForce(out double normalForce)
		{
			CommsValueRequest request = new CommsValueRequest("READ NF", CommsRequestFlags.SetCmd, Comms);
			ActualCommsError error = request.Request();
			// Normal force is 0.0 whenever the request fails, so check the returned error before
			// using the value.
			normalForce = error.IsNoError ? request.DoubleValue : 0.0;
			return error;
		}

		public CommsReply<GapValue> ReadGap()
		{
			return GapControlBackground.ReadGap();
		}

		public CommsReply<GapValue> ReadGap(CommsRequestFlags flags)
		{
			return GapControlBackground.ReadGap(flags);
		}

		public ActualCommsError SendGap(double gap, CommsRequestFlags flags = CommsRequestFlags.None)
		{
			return GapControlBackground.SendGap(gap, flags);
		}

		public ActualCommsError ReadOvenStatus(CommsRequestFlags flags, out OvenState status)
		{
			CommsValueRequest request = new CommsValueRequest("OVENSTAT", flags, this);
			var ret = request.Request();
			if (ret.IsNoError)
			{
				status = (OvenState)request.IntValue;
			}
			else
			{
				// A failed status read reports the oven as NotFitted, indistinguishable from a
				// real NotFitted reply except by the returned error.
				status = OvenState.NotFitted;
			}
			return ret;
		}

		#endregion Date and Time handlers

		#region Procedure level API
		/// <summary>
		/// The variant limits must be loaded first because the angular frequency range is derived
		/// from the FrequencyHz range they provide.
		/// </summary>
		public void LoadLimits()
		{
			if (_variant != null)
			{
				_variant.LoadLimits(_limits);
			}

			//load global constant limits - example Frequency to Angular speed used during image analysis
			double frequencyLow;
			double frequencyHigh;
			_limits.GetLimit(RheologyLimitID.FrequencyHz, LimitCheck.HiError, out frequencyHigh);
			_limits.GetLimit(RheologyLimitID.FrequencyHz, LimitCheck.LoError, out frequencyLow);

			// Both ends of the Frequency range are the FrequencyHz ends converted to angular
			// frequency, keeping the two limits consistent.
			_limits.SetLimit(RheologyLimitID.Frequency, LimitCheck.HiError, ArInstrumentConversion.FrequencyToAngularFrequency(frequencyHigh));
			_limits.SetLimit(RheologyLimitID.Frequency, LimitCheck.LoError, ArInstrumentConversion.FrequencyToAngularFrequency(frequencyLow));
		}
		#endregion Procedure level API

		public DoubleRange GetScalarRange(Guid scalarId)
		{
			DoubleRange ret = DoubleRange.Undefined;
			ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
			// Scalars without a definition or with an empty range id return DoubleRange.Undefined;
			// the include flag from the lookup is discarded.
			if (scalarDef != null && scalarDef.RangeId != Guid.Empty)
			{
				ret = _limits.GetRange(scalarDef.RangeId, out bool include);
			}
			return ret;
		}

		#region Private helpers

		/// <summary>
		/// Check Electronics/Software Key Pairs setting
		/// when the instrument is in Software Key Pairs mode, Electronics ID always must match Instrument ID (at connect time)
		/// </summary>
		/// <param name="electronicsId">electronics ID</param>
		/// <param name="instrumentId">instrument ID</param>
		/// <returns>True when Electronics ID can be accepted</returns>
		private static bool InstrumentIDsMatch(string electronicsId, string instrumentId, ConnectionTypes connectionType)
		{
			// An auto-connect accepts any electronics ID; otherwise the IDs must be equal.
			return ((connectionType & ConnectionTypes.AutoConnect) != 0) || (electronicsId == instrumentId);
		}

		/// <summary>
		/// Validate Instrument ID
		/// </summary>
		/// <param name="instrumentId">instrument ID</param>
		/// <returns>True if a valid instrument id</returns>
		private bool IsValidInstrumentId(string instrumentId)
		{
			return _variant != null && _variant.IsValidInstrumentId(instrumentId);
		}

		/// <summary>
		/// Create Variant for current instrument
		/// </summary>
		/// <param name="instrumentType">instrument type</param>
		private void CreateVariant(InstrumentType instrumentType)
		{
			// Unknown instrument types throw, so _variant is never left null after a successful
			// call; the handler check then enforces that every variant has a smart swap handler.
			switch (instrumentType)
			{
				case InstrumentType.AR2000EX:
					_variant = new Ar2000ExVariant(this);
					break;
				case InstrumentType.AR1500EX:
					_variant = new Ar1500ExVariant(this);
					break;
				case InstrumentType.ARG2:
					_variant = new Arg2Variant(this);
					break;
				case InstrumentType.DHR1:
					_variant = new Dhr1Variant(this);
					break;
				case InstrumentType.DHR2:
					_variant = new Dhr2Variant(this);
					break;
				case InstrumentType.DHR3:
					_variant = new Dhr3Variant(this);
					break;
				case InstrumentType.HR10:
					_variant = new Hr10Variant(this);
					break;
				case InstrumentType.HR20:
					_variant = new Hr20Variant(this);
					break;
				case InstrumentType.HR30:
					_variant = new Hr30Variant(this);
					break;
				case InstrumentType.BQR1:
					_variant = new BqrVariant(this);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(instrumentType), instrumentType, string.Format(CultureInfo.CurrentCulture, Properties.ExceptionResources.InvalidInstrumentType, instrumentType));
			}

			CheckParameter.ForNull(_variant.SmartSwapHandler, null);
		}
		#endregion Private helpers

		#region Implements ICmdConsumer
		/// <summary>
		/// Primary hook used for the instrument to tweak menu contents/enabled for a specific menu.
		/// </summary>
		/// <param name="mi">Menu item being displayed</param>
		/// <returns>True if handled, false if base class should handle</returns>
		public bool TweakMenuItem(MenuItemWrapper mi)
		{
			// The document manager gets first chance, then the UI handler, and only then this
			// switch; the first one that handles the item wins.
			bool isHandled = false;

			if (_documentManager != null)
			{
				isHandled = _documentManager.TweakMenuItem(mi);
			}

			if ((UserInterfaceHandler != null) && (!isHandled))
			{
				isHandled = ((ICmdConsumer)UserInterfaceHandler).TweakMenuItem(mi);
			}

			if (!isHandled)
			{
				// Commands listed in the switch count as handled; only the default case may clear
				// this by deferring to the current step.
				isHandled = true;   // until the switch says it's not.
				switch (mi.MenuCmd)
				{
					case "ViewGeometryManager":
						mi.Enabled = true;
						break;
					case "ControlStop":
						mi.Enabled = IsMaster && (IsRunning || RunState == RunState.CancelingRun) && (ActiveHandler == null || ActiveHandler.AllowCancel);
						break;
					case "GotoNext":
						mi.Enabled = IsMaster && IsRunning && Activity == RheologyInstrumentActivity.None;
						// Going to the next step additionally requires both the
						// modify-running-method and modify/save-procedures user permissions.
						if (!MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.ModifyRunningMethodSetting) ||
							!MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSetting)) mi.Enabled = false;
						mi.Visible = IsOnline;
						break;
					case "Override":
						mi.Enabled = IsMaster && (WhatToDisplay & StatusControlDisplayItems.Override) != 0;
						break;
					case "ToggleClampSpindle":
						mi.Enabled = !IsBusy && !IsRunning && IsMaster;
						mi.Checked = _motorControl != null && _motorControl.SpindleLocked;
						break;
					case "StopRotation":
					case "ZeroDisplacement":
					case "LaserOff":
					case "LaserOn":
						mi.Enabled = !IsBusy && !IsRunning && IsMaster;
						break;
					case "GoToDefaultMotorPosition":
						// With no variant these items are left untouched but still reported as
						// handled.
						if (_variant != null)
						{
							mi.Visible = _variant.SupportsCommand(mi.MenuCmd);
							mi.Enabled = !IsBusy && !IsRunning && IsMaster && mi.Visible;
						}
						break;
					case "GoToHeadAlignmentPosition":
						if (_variant != null)
						{
							mi.Visible = _variant.SupportsCommand(mi.MenuCmd);
							mi.Enabled = !IsBusy && !IsRunning && IsMaster && mi.Visible && GeometryArHelper.IsBendingGeometry(CurrentGeometry) && MotorControlInternal.IsHeadAlignmentPositionValid;
						}
						break;
					case "StartManualOscillation":
						mi.Enabled = IsMaster && !IsBusy && !IsRunning && !(Activity == RheologyInstrumentActivity.Oscillation);
						break;
					case "EndManualOscillation":
						mi.Enabled = IsMaster && !IsBusy && !IsRunning && Activity == RheologyInstrumentActivity.Oscillation;
						break;
					case "ARSampleLoad":
						mi.Enabled = IsMaster && !IsBusy && !IsRunning && IsSubmersionClamps;
						break;
					case "DoTZeroCalibrationOnSelection":
						mi.Visible = false;
						break;
					case "Demagnetize":
						// The accessory is cast without a type check, so the Enabled expression
						// assumes the selected magneto-rheology accessory is a
						// MagnetoRheologyAccessory.
						IArAccessory accessory = Accessories?.GetSelectedAccessory(ArAccessoryType.MagnetoRheology);
						if (accessory != null)
						{
							mi.Visible = accessory.DeviceAvailable;
							mi.Visible = false;
							mi.Enabled = mi.Visible && !IsBusy && !IsRunning && IsMaster && (accessory as MagnetoRheologyAccessory).DeviceStatus == MagnetoRheologyStatus.Ready;
						}
						else
						{
							mi.Visible = false;
							mi.Enabled = false;
						}
						break;
					case "ARDeleteInstKeys":
					case "ARIncludeAllSteps":
						mi.Enabled = true;
						mi.Visible = true;
						break;
					default:
						ICmdConsumer inst = CurrentStep as ICmdConsumer;
						isHandled = inst != null && inst.TweakMenuItem(mi);
						break;
				}
			}
			return isHandled;
		}

		/// <summary>
		/// Handle Instrument specific commands based on a string having come in from a menu or toolbar click.
		/// </summary>
		/// <param name="command">Command to be processed</param>
		/// <param name="parameter">Lets you overwrite the default command handler</param>
		/// <returns>True if the command was handled, false otherwise.</returns>
		public bool HandleCmd(string command, string parameter)
		{
			return false;
		}

		#endregion Implements ICmdConsumer
	}
}
