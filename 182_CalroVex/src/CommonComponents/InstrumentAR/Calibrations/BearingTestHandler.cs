/*
 * Runs a service bearing test on a rotational instrument and records the result as a results file.
 * PerformCalibration drives the sequence. It snapshots the motor mode and the bearing friction
 * settings, optionally recalibrates friction, then turns the spindle slowly clockwise past 2π and
 * counter-clockwise back below zero, logging torque, displacement, gap and time into one zone per
 * direction. If residuals are requested, it also maps twice and records a timed residuals zone.
 * Every step takes the running failure reason and skips its work once CheckContinue rejects it,
 * and all steps share the two-slot progress scalar. The finally block always zeroes torque,
 * restores the snapshot and the mapping, then completes the calibration.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Service-document calibration that is never reported as required; the two options it exposes
	/// live as int scalars in ScalarPool, and its results file stays owned by this handler until
	/// Dispose.
	/// </summary>
	internal class BearingTestHandler : InstrumentCalibrationBase, IBearingTest
	{
		/// <summary>
		/// Ramp type of the bearing test zones (value of our own choosing, as the friction
		/// adjustment calibration zones use).
		/// </summary>
		private enum BasicVariableTable
		{
			/// <summary>
			/// Cast to int and passed to InsertZone in AddZone as the variable table of every zone
			/// this test creates.
			/// </summary>
			Calibration = 8,
		}

		#region Private Class

		/// <summary>
		/// Snapshot filled by SaveInstrumentState and written back by ReinstateInstrumentState; it
		/// exists only when all three reads succeeded, so a null snapshot means nothing is
		/// restored.
		/// </summary>
		private class InstrumentSettings
		{
			public InstrumentSettings()
			{
				MotorMode = MotorMode.Auto;
				BearingFrictionEnabled = false;
				BearingFriction = double.NaN;
			}

			public MotorMode MotorMode
			{
				get;
				set;
			}

			public bool BearingFrictionEnabled
			{
				get;
				set;
			}

			public double BearingFriction
			{
				get;
				set;
			}
		}
        #endregion

        #region Scalars

        private static readonly Guid ResidualsRequiredId = ARScalarIds.ARBearingTestResidualsRequired;
		private static readonly Guid FrictionCorrectionEnabledId = ARScalarIds.ARBearingTestFrictionCorrectionEnabled;
		private static readonly Guid ProgressId = ARScalarIds.ARProgress;

		/// <summary>
		/// Supplied through IntScalarDefinitions; the ResidualsRequired and
		/// FrictionCorrectionEnabled properties read and write these scalars as booleans by the
		/// same ids.
		/// </summary>
		private static readonly CalibrationScalarDefinition[] IntScalars = new[]
		{
			new CalibrationScalarDefinition(ResidualsRequiredId, "ResidualsRequired"),
			new CalibrationScalarDefinition(FrictionCorrectionEnabledId, "FrictionCorrectionEnabled"),
		};
		#endregion

		/// <summary>
		/// Each rotation's first three successful reads advance the read index but are not stored;
		/// the residuals run passes 0 instead, so it stores every read.
		/// </summary>
		private const int NumberOfPointsToIgnore = 3;
		/// <summary>
		/// Clockwise reading continues while displacement is at most this value, so the loop ends
		/// on the first read above about 6.283.
		/// </summary>
		private const double MaxDisplacement = Math.PI * 2;
		private const string SettingsKey = "BearingTestCalibration";
		/// <summary>
		/// Number of BIASSTART runs in PerformResidualsMapping, also passed to
		/// WaitRotationalMappingComplete as the total it reports against.
		/// </summary>
		private const int MappingIterationCount = 2;
		/// <summary>
		/// The three residual times add up to 9 + 1 + 126 = 136, the total written to progress slot
		/// 1 in PerformResidualsTest.
		/// </summary>
		private const int ResidualsWaitTime1 = 9; // seconds
		private const int ResidualsWaitTime2 = 1;
		private const int ResidualsCollectionTime = 126; // seconds

		/// <summary>
		/// Written only through Stage, so that each change raises a state notification.
		/// </summary>
		private BearingTestStage _stage;

		public BearingTestHandler(ArInstrument instrument) :
			base(instrument)
		{
			ArInstrument = instrument;
			AddScalar(ProgressId);
			// Slot 0 carries elapsed seconds and slot 1 the total for the current phase, for
			// example 200 during residual mapping or 136 during the residuals run.
			ScalarPool[ProgressId].Count = 2;
		}

		#region IBearingTest Members

		public override string CalibrationSettingsKey
		{
			get { return SettingsKey; }
		}

		public ResultsFileAr ResultsFile
		{
			get;
			set;
		}

		public override CalibrationRequiredState CalibrationRequiredState
		{
			get
			{
				return CalibrationRequiredState.None;
			}
		}

		public override ArInstrumentDocumentType DocumentType
		{
			get
			{
				return ArInstrumentDocumentType.Service;
			}
		}

		public bool ResidualsRequired
		{
			get
			{
				return ScalarPool[ResidualsRequiredId].GetBool();
			}
			set
			{
				ScalarPool[ResidualsRequiredId].SetValue(value);
			}
		}

		public bool FrictionCorrectionEnabled
		{
			get
			{
				return ScalarPool[FrictionCorrectionEnabledId].GetBool();
			}
			set
			{
				ScalarPool[FrictionCorrectionEnabledId].SetValue(value);
			}
		}

		public BearingTestStage Stage
		{
			get
			{
				return _stage;
			}
			private set
			{
				// Setting the same stage twice raises nothing; every change, including the final
				// Complete, is reported as Calibrating, and completion is signalled separately
				// afterwards.
				if (_stage != value)
				{
					_stage = value;
					OnCalibrationStateChanged(CalibratingState.Calibrating);
				}
			}
		}

		public bool PromptToRemap
		{
			get
			{
				// False only for a DHR instrument whose current geometry already holds mapping
				// data, which is the same case in which ReinstateMapping can resend that data
				// instead of forcing a remap.
				bool promptToRemap = true;
				if (ArInstrument.IsDhrInstrument)
				{
					IDhrGeometry dhrGeometry = ArInstrument.CurrentGeometry as IDhrGeometry;
					if (dhrGeometry != null)
					{
						if (dhrGeometry.HasDhrData)
						{
							if (dhrGeometry.DhrData.HasMappingData)
							{
								promptToRemap = false;
							}
						}
					}
				}
				return promptToRemap;
			}
		}

		protected override string CalibrationName
		{
			get
			{
				return "Bearing test";
			}
		}

		protected override CalibrationScalarDefinition[] IntScalarDefinitions
		{
			get
			{
				return IntScalars;
			}
		}

		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
		{
			get
			{
				return null;
			}
		}

		private ArInstrument ArInstrument
		{
			get;
			set;
		}
		#endregion

		public override void Initialize()
		{
			// Scalar setup is finished before the base initialisation runs.
			OnFinishInitializingScalars();
			base.Initialize();
		}

		/// <summary>
		/// Example: with 1000 ms between points and the last point taken 300 ms ago, it waits 0.7 s
		/// while driving progress; if 1000 ms or more have already passed, it returns TimeExpired
		/// at once without waiting.
		/// </summary>
		public WaitTerminationReason WaitForNextPoint(double timeBetweenPoints, DateTime timeOfLastPoint)
		{
			WaitTerminationReason reason = WaitTerminationReason.TimeExpired;
			double remainingTime = timeBetweenPoints - (DateTime.UtcNow - timeOfLastPoint).TotalMilliseconds;
			if (remainingTime > 0)
			{
				// Callers treat any termination reason other than TimeExpired as a failure and
				// skip that read.
				using (
					WaitTimeProgressHandler waitHandler = new WaitTimeProgressHandler(
						remainingTime/1000d, string.Empty, AllowUserOverride.No, InstrumentLocal, ScalarPool, ProgressId,
						ScalarPool[ProgressId].GetInt()))
				{
					waitHandler.Wait();
					reason = waitHandler.TerminationReason;
				}
			}
			return reason;
		}

		public override void Accept()
		{
			// With an error still recorded, Accept does nothing and the state is left as it is.
			if (FailReason.IsNoError)
			{
				OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
			}
		}

		public void SaveResults()
		{
			// Results are handed over only after a completed run; the file name comes from a
			// resource format filled with the instrument name.
			if (CalibratingState == CalibratingState.Completed)
			{
				ResultsFile.Name = string.Format(CultureInfo.CurrentCulture, Resources.BearingTestFileName, Instrument.Name);
				ArInstrument.SetResults(ResultsFile, ResultsDocDefaultViewType.Table, true, true);
			}
		}

		/// <summary>
		/// Resends the geometry's stored DHR mapping when there is one and turns mapping back off
		/// for geometries that only need it during a run; in every other case, including a failed
		/// resend, mapping is marked as required so it is redone.
		/// </summary>
		protected ActualCommsError ReinstateMapping()
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			bool forceMappingRequired = true;
			if (ArInstrument.IsDhrInstrument)
			{
				IDhrGeometry dhrGeometry = ArInstrument.CurrentGeometry as IDhrGeometry;
				if (dhrGeometry != null)
				{
					if (dhrGeometry.HasDhrData)
					{
						if (dhrGeometry.DhrData.HasMappingData)
						{
							var geometryManager = GeometryManager;
							if (geometryManager != null)
							{
								failReason = geometryManager.SendDhrGeometryData();
								if (failReason.IsNoError)
								{
									forceMappingRequired = false;
									if (ArInstrument.GeometryOnlyRequiresMapDuringRun)
									{
										// Switch mapping back off.
										failReason = UpdateFailReason(ArInstrument.SendCommsRequest("MAPOFF"), failReason);
									}
								}
							}
						}
					}
				}
			}
			if (forceMappingRequired)
			{
				ArInstrument.RotationalMappingStateHandler.ForceMappingRequired();
			}
			return failReason;
		}

		protected void AddNotificationMessage()
		{
			// Informational notification without a dialog, raised only when the whole sequence
			// ended without error.
			MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, 32015, Properties.Resources.BearingTestRun);
		}

		protected override void PerformCalibration()
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			InstrumentSettings instrumentSettings = null;
			// IsCalibrating is cleared and the stage reset before any instrument traffic takes
			// place.
			IsCalibrating = false;
			Stage = BearingTestStage.Start;
			try
			{
				// Prepare to log results
				SaveSettings();
				IResultsZone countClockwiseZone;
				// Both direction zones are created up front, in clockwise then counter-clockwise
				// order; the residuals zone, when used, is appended later.
				IResultsZone clockwiseZone = CreateResultsFile(out countClockwiseZone);
				OnCalibrationStarted();

				failReason = StartCalibration();
				if (CheckContinue(failReason))
				{
					// Switches the motor to Soft mode; on any failure the snapshot stays null, so
					// the finally block leaves these settings alone.
					failReason = SaveInstrumentState(out instrumentSettings);
				}

				#region Friction Calibration
				// This branch runs only if StartCalibration and SaveInstrumentState succeeded.
				if (CheckContinue(failReason))
				{
					if (FrictionCorrectionEnabled)
					{
						Stage = BearingTestStage.FrictionCalibration;
						failReason = PerformBearingFrictionCalibration();
					}
					else
					{
						// With correction off, the instrument's friction correction is disabled
						// for the test; the snapshot puts back its earlier state in finally.
						failReason = SendBearingFrictionCorrectionEnabled(false);
					}
				}
				#endregion

				if (CheckContinue(failReason))
				{
					Stage = BearingTestStage.Initializing;
					failReason = StartBearingTest();
				}

				#region Clockwise Test
				// These stages are set even after a failure, because both direction methods pass
				// an existing error through without touching the instrument.
				Stage = BearingTestStage.Clockwise;
				failReason = PerfomClockwiseTest(clockwiseZone, failReason);
				#endregion

				#region Counter Clockwise Test
				Stage = BearingTestStage.CounterClockwise;
				failReason = PerformCounterClockwiseTest(countClockwiseZone, failReason);
				#endregion

				#region Residuals Run
                // The residuals phases run only when that option is set and nothing has failed so
                // far.
                if (ResidualsRequired && CheckContinue(failReason))
				{
					Stage = BearingTestStage.ResidualsMapping;
					failReason = PerformResidualsMapping(failReason);

					if (CheckContinue(failReason))
					{
						Stage = BearingTestStage.Residuals;
						IResultsZone zone = AddZone(Properties.Resources.ResidualsZoneName);
						failReason = PerformResidualsTest(zone, failReason);
					}

				}
				#endregion

				if (CheckContinue(failReason))
				{
					AddNotificationMessage();
				}

			}
			finally
			{
				// Always have the wait handler give UI feedback that test finished.
				ScalarPool[ProgressId].SetValue(0, 0);

				// Always zero the torque
				failReason = UpdateFailReason(InstrumentLocal.MotorControlInternal.SetTorque(0), failReason);

				failReason = ReinstateInstrumentState(failReason, instrumentSettings);

				// Runs after the settings restore, so the geometry mapping is resent with the
				// restored motor mode and friction values in place.
				ActualCommsError mappingFailReason = ReinstateMapping();
				bool mappingOk = mappingFailReason.IsNoError;

				// The FailReason property combines the mapping outcome with the running reason.
				FailReason = UpdateFailReason(mappingFailReason, failReason);

				// This covers the case where the geometry data was resent but MAPOFF failed:
				// ReinstateMapping has already cleared its own force flag, so mapping is marked as
				// required here.
				if (!mappingOk)
				{
					ArInstrument.RotationalMappingStateHandler.ForceMappingRequired();
				}
				// The result of EndCalibration is merged into failReason, so an end failure is
				// reported on completion.
				failReason = UpdateFailReason(EndCalibration(), failReason);
				// Complete is set before completion is reported, so the Calibrating notification
				// from the Stage setter comes first.
				Stage = BearingTestStage.Complete;
				OnCalibrationCompleted(failReason, CalibratingState.Completed);
			}
		}

		#region Friction Calibration

		/// <summary>
		/// Runs a nested friction calibration for the current geometry, sends its new value and
		/// then enables correction. If the instrument has no geometry interface, it returns NoError
		/// without calibrating.
		/// </summary>
		private ActualCommsError PerformBearingFrictionCalibration()
		{
			ActualCommsError failReason = ActualCommsError.NoError;

			IArInstrumentGeometry geomInstrument = Instrument as IArInstrumentGeometry;

			if (geomInstrument != null)
			{
				using (BearingFrictionCalibrationHandler frictionCalibrator =
						GeometryArHelper.GetBearingFrictionCalibrationHandler(Instrument, geomInstrument.CurrentGeometry) as BearingFrictionCalibrationHandler)
				{
					ScalarPool[ProgressId].SetValue(0, 0);
					// Progress is reset, its total taken from the nested calibration's time, and
					// TimeStarted restarted for this phase.
					ScalarPool[ProgressId].SetValue(1, frictionCalibrator.CalibrationTime);
					TimeStarted = DateTime.UtcNow;

					failReason = frictionCalibrator.PerformCalibrationNested();
					if (CheckContinue(failReason))
					{
						failReason = SendBearingFrictionCorrection(frictionCalibrator.NewValue);
					}

					if (CheckContinue(failReason))
					{
						failReason = SendBearingFrictionCorrectionEnabled(true);
					}
				}
			}
			return failReason;
		}

		private ActualCommsError SaveInstrumentState(out InstrumentSettings instrumentSettings)
		{
			// Order matters: the motor mode is switched first, and only a successful switch is
			// reverted when a later read fails, so that a mode never set is not written back.
			MotorMode oldMotorMode;
			bool oldBearingFrictionEnabled = false;
			double oldBearingFriction = Double.NaN;

			ActualCommsError failReason = InstrumentLocal.MotorControlInternal.SendMotorModeAndRememberLast(MotorMode.Soft, out oldMotorMode);
			bool motorModeChanged = failReason.IsNoError;
			if (CheckContinue(failReason))
			{
				failReason = ReadBearingFrictionCorrectionEnabled(out oldBearingFrictionEnabled);
			}

			if (CheckContinue(failReason))
			{
				failReason = ReadBearingFrictionCorrection(out oldBearingFriction);
			}

			if (CheckContinue(failReason))
			{
				instrumentSettings = new InstrumentSettings
				{
					BearingFriction = oldBearingFriction,
					BearingFrictionEnabled = oldBearingFrictionEnabled,
					MotorMode = oldMotorMode
				};
			}
			else
			{
				if (motorModeChanged)
				{
					failReason = UpdateFailReason(InstrumentLocal.MotorControlInternal.SendMotorMode(oldMotorMode), failReason);
				}
				instrumentSettings = null;
			}
			return failReason;
		}

		private ActualCommsError ReinstateInstrumentState(ActualCommsError failReason, InstrumentSettings instrumentSettings)
		{
			// All three writes are attempted even if an earlier one fails, with each error merged
			// into the reason passed in.
			if (instrumentSettings != null)
			{
				failReason = UpdateFailReason(InstrumentLocal.MotorControlInternal.SendMotorMode(instrumentSettings.MotorMode), failReason);				
				failReason = UpdateFailReason(SendBearingFrictionCorrectionEnabled(instrumentSettings.BearingFrictionEnabled), failReason);
				failReason = UpdateFailReason(SendBearingFrictionCorrection(instrumentSettings.BearingFriction), failReason);
			}
			return failReason;
		}

		#region Instrument Maintenance Wrapper Methods
		/// <summary>
		/// Sends the new value to the instrument.
		/// </summary>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <returns>Failure reason</returns>
		private ActualCommsError SendBearingFrictionCorrectionEnabled(bool enabled)
		{
			// The enabled flag goes over as the configuration value 1 or 0.
			return InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BearingFrictionConfigurationParameter, enabled ? 1 : 0, CommsRequestFlags.None);
		}

		/// <summary>
		/// Reads the value from the instrument.
		/// </summary>
		/// <param name="enabled">The value read.</param>
		/// <returns>Failure reason</returns>
		private ActualCommsError ReadBearingFrictionCorrectionEnabled(out bool enabled)
		{
			// This default is visible only when the read fails, and in that case
			// SaveInstrumentState discards the result anyway.
			const bool defaultEnabled = true;
			enabled = defaultEnabled;
			int intEnabled;
			ActualCommsError failReason = InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.BearingFrictionConfigurationParameter, CommsRequestFlags.None, out intEnabled);
			if (failReason.IsNoError)
			{
				enabled = intEnabled != 0;
			}
			return failReason;
		}

		/// <summary>
		/// Sends the new value to the instrument.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>Failure reason</returns>
		private ActualCommsError SendBearingFrictionCorrection(double value)
		{
			return InstrumentLocal.SendNewPrmValue(ParameterConstant.BearingFrictionParameter, value, CommsRequestFlags.None);
		}

		/// <summary>
		/// Reads the value from the instrument.
		/// </summary>
		/// <param name="value">The value read.</param>
		/// <returns>Failure reason</returns>
		private ActualCommsError ReadBearingFrictionCorrection(out double value)
		{
			return InstrumentLocal.ReadPrmValue(ParameterConstant.BearingFrictionParameter, CommsRequestFlags.None, out value);
		}
		#endregion

		#endregion

		#region Clockwise/Counter Clockwise

		private IResultsZone CreateResultsFile(out IResultsZone counterClockwiseZone)
		{
			// A new results file is created on every run; the previous one is only disposed in
			// Dispose.
			ResultsFile = new ResultsFileAr(true, "")
			{
				InstrumentType = ArInstrument.InstrumentType,
				InstrumentName = Instrument.Name,
				RunDateTime = DateTime.Now,
				InstrumentSerialNumber = Instrument.SerialNumber,
				LoggedInUserAtRunStart = App.GetCurrentUserName()
			};
			var geometryManager = GeometryManager;
			if (geometryManager != null)
			{
				// The results keep a clone of the selected geometry, and nothing is attached when
				// there is no geometry manager or the geometry is not ICloneable.
				ICloneable geometry = geometryManager.SelectedGeometry as ICloneable;
				if (geometry != null)
				{
					ResultsFile.SetGeometry(geometry.Clone() as IGeometry);
				}
			}
			IResultsZone clockwiseZone = AddZone(Resources.ClockwiseZoneName);
			counterClockwiseZone = AddZone(Resources.CounterClockwiseZoneName);
			return clockwiseZone;
		}

		/// <summary>
		/// Waits timeToWait seconds while advancing progress from its current value; the wait's
		/// result replaces the reason, and an earlier error skips the wait entirely.
		/// </summary>
		protected ActualCommsError WaitForTimeProgress(double timeToWait, ActualCommsError currentFailReason)
		{
			if (CheckContinue(currentFailReason))
			{
				using (WaitTimeProgressHandler waitHandler = new WaitTimeProgressHandler(timeToWait, Properties.Resources.Waiting, AllowUserOverride.No, InstrumentLocal, ScalarPool, ProgressId, ScalarPool[ProgressId].GetInt()))
				{
					currentFailReason = waitHandler.Wait();
				}
			}
			return currentFailReason;
		}

		/// <summary>
		/// Creates the zone.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The results zone.</returns>
		private IResultsZone AddZone(string name)
		{
			// Inserting at Count appends the zone after any existing zones.
			IResultsZone zone = ResultsFile.InsertZone(ResultsFile.Count, ProcedureType.Flow, (int)BasicVariableTable.Calibration,
				AddDefaultVariables.CalibrationVariables, FromExperiment.PointValues);
			zone.Name = name;
			return zone;
		}

		#endregion

		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// The results file belongs to this handler and is disposed with it.
				if (ResultsFile != null)
				{
					ResultsFile.Dispose();					
				}
			}
			base.Dispose(isDisposing);
		}

		protected override void Disconnect()
		{
			// Do nothing.
		}

        /// <summary>
        /// Clears the bias, brings the spindle to rest and starts the slow rotation from zero displacement.
        /// </summary>
        /// <returns>Failure reason</returns>
        private ActualCommsError StartBearingTest()
		{
			// The BIASCLEAR result seeds the chain, and each later wrapper does nothing once the
			// reason is an error. The chain stops the spindle, waits until speed drops below 0.1,
			// settles for 3 s, starts turning at 0.05, zeroes displacement and then waits 1 s.
			ActualCommsError failReason = InstrumentLocal.SendCommsRequest("BIASCLEAR");

			failReason = SetVelocity(0, failReason);
			failReason = WaitVelocityLessThan(0.1, failReason);
			failReason = WaitForTime(3, failReason);
			failReason = SetVelocity(0.05, failReason);
			failReason = ZeroDisplacement(failReason);
			failReason = WaitForTime(1, failReason);
			return failReason;
		}

		/// <summary>
		/// Reads one point per second until displacement goes above MaxDisplacement or a read
		/// fails; the do-while always attempts at least one read.
		/// </summary>
		private ActualCommsError PerfomClockwiseTest(IResultsZone zone, ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				double displacement;
				int pointReadIndex = 0;
				DateTime startTime = DateTime.UtcNow;
				DateTime timeOfLastPoint = DateTime.UtcNow;
				// Captures the progress value at the start, so elapsed seconds are added on top of
				// it.
				int getInt = ScalarPool[ProgressId].GetInt();
				bool requestPoint;
				do
				{
					failReason = ReadPoint(zone, getInt, startTime, out displacement, ref timeOfLastPoint, ref pointReadIndex);
					// A terminated wait leaves displacement as NaN, and the comparison with NaN is
					// false, so the loop ends even before the error check.
					requestPoint = displacement <= MaxDisplacement && CheckContinue(failReason);
				} while (requestPoint);
			}
			return failReason;
		}

		private ActualCommsError PerformCounterClockwiseTest(IResultsZone zone, ActualCommsError failReason)
		{
			// Reverses direction at the same speed; displacement is not re-zeroed, so the loop
			// stops once the spindle passes back below the zero set in StartBearingTest.
			failReason = SetVelocity(-0.05, failReason);
			failReason = WaitForTime(1, failReason);
			if (CheckContinue(failReason))
			{
				double displacement;
				int pointReadIndex = 0;
				DateTime startTime = DateTime.UtcNow;
				DateTime timeOfLastPoint = DateTime.UtcNow;
				int getInt = ScalarPool[ProgressId].GetInt();
				bool requestPoint;
				do
				{
					failReason = ReadPoint(zone, getInt, startTime, out displacement, ref timeOfLastPoint, ref pointReadIndex);
					requestPoint = displacement >= 0 && CheckContinue(failReason);
				} while (requestPoint);
			}
			return failReason;
		}

		/// <summary>
		/// The first read of a rotation happens immediately; later reads are spaced 1000 ms from
		/// the previous one. A wait that ends any other way turns into the returned error and skips
		/// the read.
		/// </summary>
		private ActualCommsError ReadPoint(IResultsZone zone, int initialProgessTime, DateTime startTime, out double displacement, ref DateTime timeOfLastPoint, ref int pointReadIndex)
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			displacement = double.NaN;
			bool doRead = true;
			// Wait for the next point.
			if (pointReadIndex > 0)
			{
				var waitReason = WaitForNextPoint(1000, timeOfLastPoint);
				if (waitReason != WaitTerminationReason.TimeExpired)
				{
					doRead = false;
					failReason = new ActualCommsError(waitReason);
				}
			}

			if (doRead)
			{
				double time = (DateTime.UtcNow - startTime).TotalSeconds;
				// Example: an initial progress of 40 and 12.7 s elapsed gives 52, because the sum
				// is truncated to int.
				ScalarPool[ProgressId].SetValue(0, (int)(time + initialProgessTime));
				// The timestamp is taken before the instrument reads, so spacing is measured from
				// the start of each read.
				timeOfLastPoint = DateTime.UtcNow;
				failReason = ReadAndStore(zone, NumberOfPointsToIgnore, time, ref pointReadIndex, out displacement);
			}
			return failReason;
		}
		#region Residuals
		private ActualCommsError PerformResidualsMapping(ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				// Mapping progress is reset with a fixed total of 200.
				ScalarPool[ProgressId].SetValue(0, 0);
				ScalarPool[ProgressId].SetValue(1, 200);

				// Bias correction is switched off in the configuration before the mapping runs
				// start.
				failReason = InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BiasCorrectionConfigurationParameter, 0, CommsRequestFlags.None);
				// Each iteration sends BIASSTART and waits for that mapping to finish; the loop
				// stops early on the first error.
				for (int mappingIndex = 0; mappingIndex < MappingIterationCount && CheckContinue(failReason); mappingIndex++)
				{
					failReason = InstrumentLocal.SendCommsRequest("BIASSTART");
					if (CheckContinue(failReason))
					{
						failReason = WaitMappingComplete(mappingIndex);
					}
				}
				// On a user abort the spindle is stopped at zero torque, and that stop's result
				// replaces the abort only when it is a real comms error.
				if (failReason.IsUserAborted)
				{
					ActualCommsError reason = InstrumentLocal.MotorControlInternal.StopSpindle(StopSpindleCommand.ZeroTorque);
					if (reason.IsActualCommsError)
					{
						failReason = reason;
					}

				}
			}
			return failReason;
		}

		private ActualCommsError WaitMappingComplete(int iteration)
		{
			// The wait is told the total iteration count and the current index, so it can report
			// progress across both runs.
			WaitRotationalMappingComplete waitMappingComplete = new WaitRotationalMappingComplete(AllowUserOverride.No, InstrumentLocal, ScalarPool, MappingIterationCount, iteration);
			return waitMappingComplete.Wait();
		}

		/// <summary>
		/// Spins at 0.1, waits 9 s, zeroes displacement and waits 1 s more, then reads roughly once
		/// per second until 126 s have passed since collection began. All points are stored, and
		/// the loop ends on time rather than on displacement.
		/// </summary>
		private ActualCommsError PerformResidualsTest(IResultsZone zone, ActualCommsError failReason)
		{
			ScalarPool[ProgressId].SetValue(0, 0);
			ScalarPool[ProgressId].SetValue(1, ResidualsWaitTime1 + ResidualsWaitTime2 + ResidualsCollectionTime);
			failReason = SetVelocity(0.1, failReason);
			failReason = WaitForTimeProgress(ResidualsWaitTime1, failReason);
			if (CheckContinue(failReason))
			{
				// This result replaces the reason directly, so a failure here stops the second
				// wait and the collection.
				failReason = InstrumentLocal.MotorControlInternal.ZeroDisplacement();
			}
			failReason = WaitForTimeProgress(ResidualsWaitTime2, failReason);
			if (CheckContinue(failReason))
			{
				double displacement; // Not used for plotting
				int pointReadIndex = 0;
				DateTime startTime = DateTime.UtcNow;
				DateTime timeOfLastPoint = DateTime.UtcNow;
				int getInt = ScalarPool[ProgressId].GetInt();
				bool requestPoint;
				do
				{
					bool doRead = true;
					if (pointReadIndex > 0)
					{
						var waitReason = WaitForNextPoint(1000, timeOfLastPoint);
						if (waitReason != WaitTerminationReason.TimeExpired)
						{
							doRead = false;
							failReason = new ActualCommsError(waitReason);
						}
					}
					if (doRead)
					{
						double time = (DateTime.UtcNow - startTime).TotalSeconds;
						ScalarPool[ProgressId].SetValue(0, (int)(time + getInt));
						timeOfLastPoint = DateTime.UtcNow;
						failReason = ReadAndStore(zone, 0, time, ref pointReadIndex, out displacement);
					}
					// The time limit is checked after each read, so the last point is taken just
					// before 126 s have elapsed.
					requestPoint = (DateTime.UtcNow - startTime).TotalSeconds < ResidualsCollectionTime && CheckContinue(failReason);
				} while (requestPoint);
			}
			return failReason;
		}
		#endregion

		#region Test Wrappers
		/// <summary>
		/// This wrapper and the ones after it return the incoming reason untouched when
		/// CheckContinue rejects it; otherwise the instrument call's result becomes the new reason.
		/// </summary>
		private ActualCommsError SetVelocity(double velocity, ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				failReason = InstrumentLocal.MotorControlInternal.SetVelocity(velocity);
			}
			return failReason;
		}

		private ActualCommsError ZeroDisplacement(ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				failReason = InstrumentLocal.MotorControlInternal.ZeroDisplacement();
			}
			return failReason;
		}

		private ActualCommsError WaitVelocityLessThan(double velocity, ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				// Builds a READ SPEED request targeting the angular velocity scalar in the main
				// bucket, and the wait ends once that value is less than the given velocity.
				ScalarCommsRequest request = new ScalarCommsRequest("READ SPEED", CommsRequestFlags.GeometryAndModeSpecific, ArInstrument, RheologyScalarIds.ProcedureAngularVelocity, ScalarPool.MainBucket, 1);
				WaitValueRequiredFixed waitSettings = new WaitValueRequiredFixed(request, velocity) { TestType = WaitValueTestType.LessThan };
				using (WaitValueHandler waitHandler = new WaitValueHandler(waitSettings, Properties.Resources.Waiting, AllowUserOverride.No, ArInstrument))
				{
					failReason = waitHandler.Wait();
				}
			}
			return failReason;
		}
		#endregion

		#region Data Point Storage
		/// <summary>
		/// Torque is read, then displacement; the gap is read and a point stored only after
		/// numberOfPointsToIgnore successful reads. Example with 3: reads 0, 1 and 2 are dropped
		/// and the fourth becomes point 0.
		/// </summary>
		private ActualCommsError ReadAndStore(IResultsZone zone, int numberOfPointsToIgnore, double time, ref int pointReadIndex, out double displacement)
		{
			// Zero is the value the caller sees when the torque read fails.
			displacement = 0;
			double torque;
			ActualCommsError failReason = InstrumentLocal.MotorControlInternal.ReadTorque(out torque);
			if (CheckContinue(failReason))
			{
				failReason = InstrumentLocal.MotorControlInternal.ReadDisplacement(out displacement);
			}
			if (CheckContinue(failReason))
			{
				if (pointReadIndex >= numberOfPointsToIgnore)
				{
					var gapReply = InstrumentLocal.GapControlBackground.ReadGap();
					failReason = gapReply.CommsError;
					if (CheckContinue(failReason))
					{
						// The new row and its four values are set inside one transaction on the
						// zone, then backed up by index.
						using (Transaction.On(zone))
						{
							zone.Matrix.AddPoint();
							int pointIndex = zone.Matrix.PointCount - 1;
							zone.Matrix.SetValue(VariableConstants.Torque, pointIndex, torque, FromExperiment.PointValues);
							zone.Matrix.SetValue(VariableConstants.Displacement, pointIndex, displacement, FromExperiment.PointValues);
							zone.Matrix.SetValue(VariableConstants.Gap, pointIndex, gapReply.Value.InstrumentGap, FromExperiment.PointValues);
							zone.Matrix.SetValue(VariableConstants.ZoneTimeSeconds, pointIndex, time, FromExperiment.PointValues);
							zone.BackupPoint(pointIndex);
						}
					}
				}
				// Counts every read whose torque and displacement succeeded, whether it was stored
				// or not and even if the gap read failed.
				pointReadIndex++;
			}

			return failReason;
		}
		#endregion	
	}
}
