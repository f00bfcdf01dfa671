/*
 * Reads and writes a rheometer's option settings, such as temperature, gap, normal force, bearing
 * and mapping values, and moves them between the instrument and scalar buckets. Static tables of
 * OptionDefinition entries pair each instrument parameter or configuration number with a scalar ID
 * and a scale factor. The generic ReadOptions/SendOptions loops walk those tables, and each one
 * stops at the first comms error. The public methods choose which tables apply from the connected
 * temperature system and the instrument type. Sends for a whole options section run on a worker
 * thread; the caller waits up to ten seconds, then the values are read back and merged into the
 * instrument's own buckets.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR {
	/// <summary>
	/// Holds no comms state of its own beyond the two cached UPP values. Every request goes through
	/// the ArInstrument passed to the constructor.
	/// </summary>
	public class ArInstrumentOptions : IArInstrumentOptions {
		public ArInstrumentOptions(ArInstrument instrument) => this.Instrument = instrument;

		public ArInstrument Instrument { get; private set; }

		/// <summary>
		/// Cached copy of the UPP circulator mode. It is updated only after a successful UPP
		/// options read in ReadTemperatureOptions or a successful UPP send in
		/// SendTemperatureOptions.
		/// </summary>
		public UppCirculatorOperatingMode UppCirculatingMode { get; private set; }
		public double UppCirculatorSetTemperature { get; private set; }

		/// <summary>
		/// Caps the instrument's high-error limit for procedure temperature according to the
		/// circulator mode. Air cooled gives min(180, limit). Manually controlled gives min(set +
		/// 170, limit); for example, set 20 and limit 200 give 190. Any other mode returns the
		/// limit unchanged. The set temperature is used only in the manual case.
		/// </summary>
		public double GetUppContTempUpperLimit(UppCirculatorOperatingMode model, double setTemperature) {
			this.Instrument.Limits.GetLimit(ScalarManager2.Instance.GetScalarDefinition(RheologyScalarIds.ProcedureTemperature).RangeId, LimitCheck.HiError, out double upperLimit);
			if (model == UppCirculatorOperatingMode.AirCooled) {
				return Math.Min(180.0, upperLimit);
			} else if (model == UppCirculatorOperatingMode.ManuallyControlled) {
				return Math.Min(setTemperature + 170.0, upperLimit);
			} else {
				return upperLimit;
			}
		}

		/// <summary>
		/// Builds a fresh pool with one child bucket per section and fills it step by step. Each
		/// read runs only if every earlier step succeeded, so the first error is returned and later
		/// buckets stay unfilled. Miscellaneous, rotational and axial values go into the main
		/// bucket, not a child bucket.
		/// </summary>
		public ActualCommsError ReadInstrumentOptions(out ScalarPool scalarPool) {
			scalarPool = new ScalarPool(ArOptions.OptionsPoolId);
			scalarPool.AddBucket(ArOptions.TemperatureOptionsBucketId);
			scalarPool.AddBucket(ArOptions.InertiaOptionsBucketId);
			scalarPool.AddBucket(ArOptions.GapOptionsBucketId);
			scalarPool.AddBucket(ArOptions.ControlNormalForceOptionsBucketId);
			IArAccessories accessories = this.Instrument.Accessories;
			// The accessory bucket exists only when accessories are present and at least one is
			// active. Its values come from the accessories object, not from a comms read.
			if (accessories != null && accessories.AnyActiveAccessories) {
				scalarPool.AddBucket(ArOptions.AcessoryOptionsBucketId);
				accessories.StoreOptions(scalarPool.GetChildBucket(ArOptions.AcessoryOptionsBucketId));
			}
			ActualCommsError reply = this.ReadInertiaOptions(scalarPool.GetChildBucket(ArOptions.InertiaOptionsBucketId));
			if (reply.IsNoError) {
				reply = this.ReadTemperatureOptions(scalarPool.GetChildBucket(ArOptions.TemperatureOptionsBucketId));
			}
			if (reply.IsNoError) {
				reply = this.ReadGapOptions(scalarPool.GetChildBucket(ArOptions.GapOptionsBucketId), UseBackgroundComms.No);
			}
			if (reply.IsNoError) {
				reply = this.ReadMiscellaneousOptions(scalarPool.MainBucket);
			}
			if (reply.IsNoError) {
				reply = this.ReadControlNormalForceOptions(scalarPool.GetChildBucket(ArOptions.ControlNormalForceOptionsBucketId));
			}
			if (reply.IsNoError) {
				reply = this.ReadRotationalMappingOptions(scalarPool.MainBucket, CommsRequestFlags.NoResponseCheck);
			}
			if (reply.IsNoError) {
				reply = this.ReadAxialMappingOptions(scalarPool.MainBucket, CommsRequestFlags.NoResponseCheck);
			}
			// The calibration-date steps make no instrument requests; they copy dates from the
			// current geometry.
			if (reply.IsNoError) {
				//last HW check last calibration has to be done after reading last calibration date
				this.StoreMainCalibrationDates(scalarPool.MainBucket);
				this.StoreTemperatureCalibrationDates(scalarPool.GetChildBucket(ArOptions.TemperatureOptionsBucketId));
			}
			return reply;
		}

		/// <summary>
		/// Reads the base temperature options, then asks the instrument which temperature system is
		/// active and whether an upper system is fitted. That answer decides which further tables
		/// are read. Calibration values are read last, for every supported system.
		/// </summary>
		public ActualCommsError ReadTemperatureOptions(ScalarBucket bucket) {
			ActualCommsError reply = this.ReadOptions(TemperatureOptions, bucket, UseBackgroundComms.No);
			// Stays None if the first read fails, and later branches then skip every
			// system-specific table.
			var currentTempSystem = TemperatureSystem.None;
			bool isUPP = false;
			if (reply.IsNoError) {
				reply = this.Instrument.RequestTemperatureCalibrationActiveValues(out currentTempSystem, out TemperatureSystem _, CommsRequestFlags.NoResponseCheck);
			}
			if (reply.IsNoError) {
				bucket[ARScalarIds.TemperatureControl].SetValue((int)currentTempSystem);
				bucket[ARScalarIds.ARTemperatureSystemDisplayName].SetValue(ArTemperatureControl.GetTemperatureSystemName(currentTempSystem, ArTemperatureControl.OspLowerGeometryDetected(this.Instrument)));
				reply = this.Instrument.ReadUpperTemperatureSystemFitted(out isUPP);
			}
			if (reply.IsNoError) {
				bucket[ARScalarIds.ARUpperTemperatureSystemFitted].SetValue(isUPP);
				// Cooling water options apply only to the Uhp, Ehp and StarchCell systems.
				if (currentTempSystem == TemperatureSystem.Uhp ||
				    currentTempSystem == TemperatureSystem.Ehp ||
				    currentTempSystem == TemperatureSystem.StarchCell) {
					//cooling water options
					reply = this.ReadOptions(TemperatureCoolingWaterOptions, bucket, UseBackgroundComms.No);
					if (reply.IsNoError && currentTempSystem == TemperatureSystem.Uhp) {
						//uhp max temp and fluid options
						reply = this.ReadOptions(TemperatureUhpOptions, bucket, UseBackgroundComms.No);

						var value = bucket[ARScalarIds.UHPMaxTemperatureForFluidFlow].GetDouble();
						// When the instrument reports 999.9 for this parameter, 93.0 and 0.0 are
						// written for the two UHP values. The pair is then read back, so the
						// bucket holds what the instrument accepted.
						if (value.EqualishTo(999.9)) {
							bucket[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(93.0);
							bucket[ARScalarIds.UHPCirculationFluid].SetNumericValue(0.0);
							reply = this.SendOptions(TemperatureUhpOptions, bucket);
							if (reply.IsNoError) {
								reply = this.ReadOptions(TemperatureUhpOptions, bucket, UseBackgroundComms.No);
							}
						}
					}
					// The UHP/EHP parameter table and the extra UHP configuration are read only
					// when no upper system is fitted.
					if (!isUPP && reply.IsNoError) {
						//don't ask for these options if UPP is connected -- it causes problems
						if (currentTempSystem == TemperatureSystem.Uhp || currentTempSystem == TemperatureSystem.Ehp) {
							//uhp or ehp options
							reply = this.ReadOptions(TemperatureUhpOrEhpOptions, bucket, UseBackgroundComms.No);
						}

						if (currentTempSystem == TemperatureSystem.Uhp && reply.IsNoError) {
							//uhp options
							reply = this.ReadOptions(AdditionalTemperatureUhpOptionsNoUts, bucket, UseBackgroundComms.No);
						}
					}
				}
			}

			// UPP options need both an upper system fitted and Upp as the active system.
			if (reply.IsNoError && isUPP && currentTempSystem == TemperatureSystem.Upp) {
				//upp options
				reply = this.ReadOptions(TemperatureUppOptions, bucket, UseBackgroundComms.No);
				// The cached mode and set temperature are taken from the bucket only when the read
				// above succeeded.
				if (reply.IsNoError) {
					this.UppCirculatingMode = (UppCirculatorOperatingMode)bucket[ARScalarIds.UPPFluidCirculatorOperatingMode].GetInt();
					this.UppCirculatorSetTemperature = bucket[ARScalarIds.UPPCirculatorSetTemperature].GetDouble();
				}
				// Maps the cooling-fluid value to a flag: any positive value becomes 1, and 0 or a
				// negative value is kept. For example, 2 gives 1. This runs whether or not the UPP
				// read above succeeded.
				int coolingWater = bucket[ARScalarIds.UPPCoolingFluid].GetInt();
				bucket[ARScalarIds.UPPCoolingFluidAirCooled].SetValue(coolingWater > 0 ? 1 : coolingWater);
			}

			if (reply.IsNoError) {
				// Reads span, offset and compensation for every system the instrument supports,
				// and fills the current-system scalars for the active one.
				reply = this.ReadTemperatureCalibrationOptions(TemperatureCalibrationOptions, bucket, currentTempSystem);
			}

			return reply;
		}

		public void SendTemperatureOptions(ScalarPool scalarPool) => this.SendOptions(ArInstrumentOptionsSection.Temperature, scalarPool);

		/// <summary>
		/// Writes temperature settings from a bucket to the instrument. A null bucket, or a
		/// TemperatureControl value that is not a valid system, returns NoError and sends nothing.
		/// With always set, the calibration goes to the system currently on the instrument and the
		/// cooling water and UPP tables are sent whatever system is chosen.
		/// </summary>
		public ActualCommsError SendTemperatureOptions(ScalarBucket bucket, bool always = false) {
			ActualCommsError reply = ActualCommsError.NoError;
			if (bucket != null) {
				var newTempSystem = (TemperatureSystem)bucket[ARScalarIds.TemperatureControl].GetInt();
				if (ArTemperatureControl.IsValidTemperatureSystem((int)newTempSystem)) {
					// The system read here is used only when always is true; otherwise the
					// calibration is keyed to the newly chosen system.
					this.Instrument.ReadTemperatureSystem(out TemperatureSystem oldTemperatureSystem);
					//The calibration endpoint on the instrument is tied to the temperature system.
					//If the user wants a different connected system, we must send the calibration first
					if (always) {
						// Offset, span and compensation come from the bucket's current-system
						// scalars, not from the per-system scalars.
						reply = this.SendTemperatureCalibrationValues(oldTemperatureSystem, bucket[ARScalarIds.CurrentTemperatureSystemOffset].GetDouble(), bucket[ARScalarIds.CurrentTemperatureSystemSpan].GetDouble(), bucket[ARScalarIds.CurrentTemperatureSystemCompensation].GetDouble());
					} else {
						reply = this.SendTemperatureCalibrationValues(newTempSystem, bucket[ARScalarIds.CurrentTemperatureSystemOffset].GetDouble(), bucket[ARScalarIds.CurrentTemperatureSystemSpan].GetDouble(), bucket[ARScalarIds.CurrentTemperatureSystemCompensation].GetDouble());
					}

					if (reply.IsNoError) {
						// The fitted flag comes from the bucket rather than from a fresh
						// instrument read.
						var isUPP = bucket[ARScalarIds.ARUpperTemperatureSystemFitted].GetBool();
						//cooling water options
						if (always || newTempSystem == TemperatureSystem.Uhp ||
						    newTempSystem == TemperatureSystem.Ehp ||
						    newTempSystem == TemperatureSystem.StarchCell) {
							// Each later send in this block runs only if the previous one
							// succeeded, so a failure here stops the UHP tables too.
							reply = this.SendOptions(TemperatureCoolingWaterOptions, bucket);
							if (newTempSystem == TemperatureSystem.Uhp && reply.IsNoError) {
								//uhp options
								reply = this.SendOptions(TemperatureUhpOptions, bucket);
							}
							if (!isUPP && reply.IsNoError) {
								//don't send these options if UPP is connected as hardware doesn't support it
								if (newTempSystem == TemperatureSystem.Uhp || newTempSystem == TemperatureSystem.Ehp) {
									//uhp or ehp options
									reply = this.SendOptions(TemperatureUhpOrEhpOptions, bucket);
								}

								if (newTempSystem == TemperatureSystem.Uhp && reply.IsNoError) {
									//uhp options
									reply = this.SendOptions(AdditionalTemperatureUhpOptionsNoUts, bucket);
								}
							}
						}

						// The UPP table is sent even when no upper system is recorded as fitted,
						// as long as always is set or Upp is chosen.
						if (reply.IsNoError && (always || newTempSystem == TemperatureSystem.Upp)) {
							//upp options
							reply = this.SendOptions(TemperatureUppOptions, bucket);
							// The cached mode and set temperature are refreshed only after the
							// instrument accepted the UPP table.
							if (reply.IsNoError) {
								//store copies
								this.UppCirculatingMode = (UppCirculatorOperatingMode)bucket[ARScalarIds.UPPFluidCirculatorOperatingMode].GetInt();
								this.UppCirculatorSetTemperature = bucket[ARScalarIds.UPPCirculatorSetTemperature].GetDouble();
							}
						}
					}
				}
			}

			return reply;
		}

		/// <summary>
		/// Reads the gap table. In background mode the requests are queued and NoError returns at
		/// once, before the values reach the bucket.
		/// </summary>
		public ActualCommsError ReadGapOptions(ScalarBucket scalarBucket, UseBackgroundComms useBackground) {
			ActualCommsError reply = this.ReadOptions(GapOptions, scalarBucket, useBackground);
			return reply;
		}

		public ActualCommsError SendGapOptions(ScalarBucket scalarBucket) {
			ActualCommsError reply = this.SendOptions(GapOptions, scalarBucket);
			return reply;
		}

		public void SendGapOptions(ScalarPool scalarPool) => this.SendOptions(ArInstrumentOptionsSection.Gap, scalarPool);

		/// <summary>
		/// Sends one gap configuration value; the mode is translated to the instrument's numbering
		/// inside SendCnfOption.
		/// </summary>
		public ActualCommsError SendGapZeroSettingMode(GapZeroSettingMode mode) => this.SendCnfOption(GapZeroSettingModeOption, (int)mode);

		public ActualCommsError SendGapZeroNormalForce(double normalForce) => this.SendPrmOption(GapZeroNormalForceOption, normalForce);

		public ActualCommsError SendSampleCompressionMode(SampleCompressionMode mode) => this.SendCnfOption(SampleCompressionModeOption, (int)mode);

		/// <summary>
		/// Runs the section send on a new named thread and blocks the caller for up to 10000 ms. A
		/// failure reason set by the worker is passed to the instrument's comms-failure
		/// notification. On timeout only a trace line is written, and the using block then disposes
		/// the parameters while the worker may still be running.
		/// </summary>
		public void SendOptions(ArInstrumentOptionsSection section, ScalarPool scalarPool) {
			using (var settings = new SendOptionsParameters(section, scalarPool)) {
				var sendOptionsThread = new Thread(this.SendOptionsMethod) {
					Name = "AR Send Options"
				};
				sendOptionsThread.Start(settings);
				if (settings.CompletedEvent.WaitOne(10000)) {
					if (!settings.FailReason.IsNoError) {
						this.Instrument.NotifyCommsFailure(settings.FailReason);
					}
				} else {
					Trace.WriteLine("Send options wait false");
				}
			}
		}

		/// <summary>
		/// Reads the normal-force control mode into the bucket, then the gap monitor mode, which
		/// needs the first read to succeed.
		/// </summary>
		public ActualCommsError ReadControlNormalForceOptions(ScalarBucket bucket) {
			var normalForceControlMode = new NormalForceControlCommsRequest(CommsRequestFlags.NoResponseCheck, this.Instrument, bucket);
			ActualCommsError reply = normalForceControlMode.Request();
			if (reply.IsNoError) {
				//read monitor mode
				var gapMonitorModeValue = new GapMonitorModeCommsRequest(CommsRequestFlags.NoResponseCheck, this.Instrument) {
					Scalars = bucket
				}; //This request added and passed the scalarbucket to get around creating the scalar to read.
				reply = gapMonitorModeValue.Request();
			}

			// GapMonitorMode is removed whether or not the reads succeeded, so the returned bucket
			// never carries that scalar.
			if (bucket.Contains(ARScalarIds.GapMonitorMode)) {
				bucket.Remove(ARScalarIds.GapMonitorMode);
			}

			return reply;
		}

		/// <summary>
		/// Fills the rotational mapping scalars only when the bucket is non-null and the current
		/// geometry implements IDhrGeometry; otherwise it returns NoError with the bucket
		/// untouched. The four scalars are written together and only when every read succeeded.
		/// </summary>
		public ActualCommsError ReadRotationalMappingOptions(ScalarBucket bucket, CommsRequestFlags flags) {
			ActualCommsError reply = ActualCommsError.NoError;
			if (bucket != null) {
				var baseGeom = this.Instrument.CurrentGeometry as IDhrGeometry;
				if (baseGeom != null) {
					DateTime mappingTime = DateTime.MinValue;
					string geometry = string.Empty;
					// Non-DHR instruments are asked for the date and geometry name. DHR
					// instruments take both from the geometry's stored data, and without that data
					// the date stays DateTime.MinValue and the name stays empty.
					if (!this.Instrument.IsDhrInstrument) {
						reply = RotationalMappingHandler.ReadLastRotationalMappingDate(this.Instrument, flags, out mappingTime);
						geometry = RotationalMappingHandler.ReadLastRotationalMappingGeometry(this.Instrument);
					} else {
						if (baseGeom.HasDhrData) {
							mappingTime = baseGeom.DhrData.TimeOfMapping;
							geometry = this.Instrument.CurrentGeometry.Name;
						}
					}

					// The iteration count is read whatever the outcome of the date read.
					int iterationCount = RotationalMappingHandler.ReadLastRotationalIterationCount(this.Instrument);

					var mappingType = BearingMappingType.Standard;
					if (reply.IsNoError) {
						reply = RotationalMappingHandler.ReadLastRotationalBearingMappingType(this.Instrument, out mappingType);
					}

					if (reply.IsNoError) {
						bucket[ARScalarIds.ARRotationalMappingLastDate].SetValue(mappingTime);
						bucket[ARScalarIds.BearingMappingType].SetValue((int)mappingType);
						bucket[ARScalarIds.ARRotationalMappingLastGeometry].SetValue(geometry);
						bucket[ARScalarIds.ARRotationalMappingNumberOfIterations].SetValue(iterationCount);
					}
				}
			}
			return reply;
		}

		/// <summary>
		/// Returns NoError and leaves the bucket as it was.
		/// </summary>
		public ActualCommsError ReadAxialMappingOptions(ScalarBucket bucket, CommsRequestFlags flags) {
			ActualCommsError reply = ActualCommsError.NoError;
			return reply;
		}

		/// <summary>
		/// Performance reasons no request should be done here.
		/// </summary>
		/// <param name="bucket"></param>
		public void StoreMainCalibrationDates(ScalarBucket bucket) {
			ActualCommsError reply = ActualCommsError.NoError;

			// Without a current geometry the bucket is left unchanged.
			if (this.Instrument.CurrentGeometry != null) {
				bucket[GeometryArHelper.BearingFrictionCalibrationDateDefinition.ScalarId].SetValue(GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.BearingFriction, this.Instrument.CurrentGeometry));
			}
		}

		/// <summary>
		/// done for historical reasons - it put them in the preferences
		/// </summary>
		/// <param name="bucket"></param>
		public void StoreTemperatureCalibrationDates(ScalarBucket bucket) {
			ActualCommsError reply = ActualCommsError.NoError;

			// Same pattern as the main dates: the gap temperature compensation date is written
			// only when a geometry is present.
			if (this.Instrument.CurrentGeometry != null) {
				bucket[GeometryArHelper.GapTemperatureCompensationCalibrationDateDefinition.ScalarId].SetValue(GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.GapTemperatureCompensation, this.Instrument.CurrentGeometry));
			}
		}

		/// <summary>
		/// Builds a new pool holding one child bucket for the section, copied from the instrument's
		/// live buckets. Only Gap and Temperature have copy steps; any other section returns the
		/// pool with an empty bucket.
		/// </summary>
		public ScalarPool CloneScalars(ArInstrumentOptionsSection optionsSection) {
			var scalarPool = new ScalarPool();
			// The array is indexed by the enum value, so it relies on Temperature, Inertia, Gap
			// and ControlNormalForce having values 0 to 3 in that order.
			Guid bucketId = SectionBucketIds[(int)optionsSection];
			scalarPool.AddBucket(bucketId);
			ScalarBucket bucket = scalarPool.GetChildBucket(bucketId);
			switch (optionsSection) {
				case ArInstrumentOptionsSection.Gap: {
					CloneOptions(GapOptions, this.Instrument.GapControlInternal.Bucket, bucket);
					this.Instrument.ExperimentOptionsInternal.CloneScalars(optionsSection, bucket);
					break;
				}

				case ArInstrumentOptionsSection.Temperature: {
					// All temperature tables are copied whatever system is active, so the clone
					// holds every temperature scalar, including ones not read for the current
					// system.
					CloneOptions(TemperatureOptions, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(TemperatureCoolingWaterOptions, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(TemperatureUhpOrEhpOptions, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(TemperatureUhpOptions, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(AdditionalTemperatureUhpOptionsNoUts, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(TemperatureUppOptions, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					CloneOptions(TemperatureAdditionalScalars, this.Instrument.TemperatureControlInternal.Bucket, bucket);
					using (Transaction.On(bucket)) {
						bucket[ARScalarIds.ARTemperatureSystemDisplayName].SetValue(this.Instrument.TemperatureControlInternal.CurrentTemperatureSystemName);
					}   //use Instrument.CurrentTemperatureSystem instead of reading from bucket since display may show different

					this.Instrument.ExperimentOptionsInternal.CloneScalars(optionsSection, bucket);
					break;
				}
			}
			return scalarPool;
		}
		/// <summary>
		/// Rejects a null pool before the threaded send starts.
		/// </summary>
		public void SendInformationOptions(ScalarPool scalarPool) {
			CheckParameter.ForNull(scalarPool);
			this.SendOptions(ArInstrumentOptionsSection.Information, scalarPool);
		}
		/// <summary>
		/// Sends TCALRD with the system number and expects at least three reply fields: offset,
		/// span, then compensation in ppm. The settings object is built even on failure, and any
		/// value that did not parse stays NaN.
		/// </summary>
		public ActualCommsError ReadTemperatureCalibrationValues(TemperatureSystem temperatureSystem, out TemperatureSystemSettings settings) {

			double span = double.NaN, offset = double.NaN, compensation = double.NaN;

			var cr = new CommsRequest($"TCALRD {CommsRequest.FormatValueForComms((int)temperatureSystem)}", CommsRequestFlags.NoResponseCheck, this.Instrument);
			ActualCommsError reply = cr.Request();
			if (reply.IsNoError) {
				string[] values = cr.SplitReply(0);
				bool readSucceeded = false;
				// Fields are parsed in order. If span fails to parse, offset keeps its parsed
				// value and compensation stays NaN.
				if (values.Length >= 3) {
					if (CommsRequest.TryParse(values[0], out offset)) {
						if (CommsRequest.TryParse(values[1], out span)) {
							if (CommsRequest.TryParse(values[2], out compensation)) {
								// For example, a reply field of 50 becomes 0.00005.
								compensation *= 0.000001; // convert from ppm
								readSucceeded = true;
							}
						}
					}
				}
				// A short or unparsable reply becomes an IllegalReply error that carries the raw
				// reply and command text.
				if (!readSucceeded) {
					reply = new ActualCommsError(ArCommsErrorCode.IllegalReply, cr.GetReply(0), cr.Command);
				}
			}
			string info = $"ReadTemperatureCalibrationValues {temperatureSystem.ToString()} span: {span} offset: {offset}";
			MainAppNotify.NotifyNoDialogDebugDebugConfigOnly(info);

			settings = new TemperatureSystemSettings(temperatureSystem, offset, span, compensation);
			return reply;
		}
		/// <summary>
		/// Does nothing and returns NoError when no temperature system is connected. After a
		/// successful write it reads the same system back into the temperature control bucket, so
		/// the local cache matches the instrument.
		/// </summary>
		public ActualCommsError SendTemperatureCalibrationValues(TemperatureSystem temperatureSystem, double offset, double span, double compensation, CommsRequestFlags flags = CommsRequestFlags.NoResponseCheck) {
			ActualCommsError reply = ActualCommsError.NoError;
			string info = $"SendTemperatureCalibrationValues {temperatureSystem.ToString()} span: {span} offset: {offset}";
			MainAppNotify.NotifyNoDialogDebugDebugConfigOnly(info);

			if (this.Instrument.TemperatureControlInternal.TemperatureSystemConnected) {
				string cmd = ArTemperatureControl.MakeTemperatureCalibrationWriteCommand(temperatureSystem, offset, span, compensation);
				reply = this.Instrument.SendCommsRequest(cmd, flags);

				if (reply.IsNoError) {
					//if successful, read it back to update local cache
					foreach (TemperatureCalibrationOptionDefinition option in TemperatureCalibrationOptions) {
						// Systems missing from the calibration table are written but not read
						// back.
						if (option.TemperatureSystem == temperatureSystem) {
							// The current-system scalars in the cache are also updated when the
							// written system is the active one.
							reply = this.ReadTemperatureCalibrationOption(option, this.Instrument.TemperatureControlInternal.Bucket, this.Instrument.TemperatureControlInternal.CurrentTemperatureSystem);
							break;
						}
					}
				}
			}
			return reply;
		}

		/// <summary>
		/// A null settings object produces an ArgumentIsNull error instead of a send.
		/// </summary>
		public ActualCommsError SendTemperatureCalibrationValues(TemperatureSystemSettings settings) {
			if (settings != null) {
				return this.SendTemperatureCalibrationValues(settings.TemperatureSystem, settings.Offset, settings.Span, settings.Compensation);
			}
			return new ActualCommsError(ArCommsErrorCode.ArgumentIsNull, string.Empty, string.Empty);
		}

		#region Types

		/// <summary>
		/// Order must follow the ArInstrumentOptionsSection values used as indexes in CloneScalars
		/// and the private send methods.
		/// </summary>
		private static readonly Guid[] SectionBucketIds = new[] {
			ArOptions.TemperatureOptionsBucketId,
			ArOptions.InertiaOptionsBucketId,
			ArOptions.GapOptionsBucketId,
			ArOptions.ControlNormalForceOptionsBucketId
		};

		/// <summary>
		/// Kept as separate fields so the single-value senders can reuse them as well as the
		/// GapOptions table.
		/// </summary>
		private static readonly OptionDefinition GapZeroSettingModeOption = new OptionDefinition(OptionType.Configuration, 3, ARScalarIds.GapZeroSettingMode);

		private static readonly OptionDefinition GapZeroNormalForceOption = new OptionDefinition(OptionType.Parameter, 14, ARScalarIds.GapZeroNormalForce);

		private static readonly OptionDefinition SampleCompressionModeOption = new OptionDefinition(OptionType.Configuration, 4, ARScalarIds.SampleCompressionMode);

		/// <summary>
		/// Entries with a factor of .000001 are multiplied by it on read and divided by it on
		/// write. For example, an instrument value of 5000 reads as 0.005.
		/// </summary>
		private static readonly OptionDefinition[] GapOptions = {
			GapZeroSettingModeOption,
			GapZeroNormalForceOption,
			SampleCompressionModeOption,
			new OptionDefinition(OptionType.Parameter, 13, ARScalarIds.CompressionNormalForce),
			new OptionDefinition(OptionType.Parameter, 3, ARScalarIds.CompressionDistance, .000001),
			new OptionDefinition(OptionType.Parameter, 4, ARScalarIds.CompressionVelocity, .000001),
			new OptionDefinition(OptionType.Parameter, 5, ARScalarIds.GapSetFarVelocity, .000001),
			new OptionDefinition(OptionType.Parameter, 6, ARScalarIds.GapSetNearVelocity, .000001),
			new OptionDefinition(OptionType.Parameter, 12, ARScalarIds.GeneralGotoGapSetVelocity, .000001)
		};

		/// <summary>
		/// The first entry is inverted on read: an instrument 0 becomes 1 and a 1 becomes 0, while
		/// other values pass through.
		/// </summary>
		private static readonly OptionDefinition[] TemperatureOptions = {
			new OptionDefinition(OptionType.Configuration, 7, ARScalarIds.TemperatureControlEnabled, true),
			new OptionDefinition(OptionType.Configuration, 6, RheologyScalarIds.GapTemperatureCompensationEnabled),
			new OptionDefinition(OptionType.Configuration, 13, ARScalarIds.ETCLiquidNitrogenControl)
		};

		/// <summary>
		/// Shared by the Uhp, Ehp and StarchCell paths in both read and send.
		/// </summary>
		private static readonly OptionDefinition[] TemperatureCoolingWaterOptions = {
			new OptionDefinition(OptionType.Parameter, 31, ARScalarIds.CoolingWaterOrUHPTemperature),
			new OptionDefinition(OptionType.Parameter, 32, ARScalarIds.CoolingWaterOrUHPRange)
		};

		/// <summary>
		/// Read and sent only when no upper system is fitted and the system is Uhp or Ehp.
		/// </summary>
		private static readonly OptionDefinition[] TemperatureUhpOrEhpOptions = {
			new OptionDefinition(OptionType.Parameter, 33, ARScalarIds.UHPThermalMass),
			new OptionDefinition(OptionType.Parameter, 34, ARScalarIds.UHPGradientCalibrationOffset),
			new OptionDefinition(OptionType.Parameter, 35, ARScalarIds.UHPGradientCalibrationSpan)
		};

		/// <summary>
		/// A single configuration entry used only for Uhp without an upper system.
		/// </summary>
		private static readonly OptionDefinition[] AdditionalTemperatureUhpOptionsNoUts = {
			new OptionDefinition(OptionType.Configuration, 15, ARScalarIds.UHPModellingEnabled)
		};

		/// <summary>
		/// The pair checked for 999.9 during ReadTemperatureOptions.
		/// </summary>
		private static readonly OptionDefinition[] TemperatureUhpOptions = {
			new OptionDefinition(OptionType.Parameter, 36, ARScalarIds.UHPMaxTemperatureForFluidFlow),
			new OptionDefinition(OptionType.Parameter, 37, ARScalarIds.UHPCirculationFluid)
		};

		/// <summary>
		/// Read only with an upper system fitted and Upp active. Its mode and set temperature feed
		/// the cached UPP properties.
		/// </summary>
		private static readonly OptionDefinition[] TemperatureUppOptions = {
			new OptionDefinition(OptionType.Configuration, 8, ARScalarIds.UPPFluidCirculatorOperatingMode),
			new OptionDefinition(OptionType.Configuration, 11, ARScalarIds.UPPCoolingFluid),
			new OptionDefinition(OptionType.Parameter, 38, ARScalarIds.UPPCirculatorSetTemperature)
		};

		/// <summary>
		/// Plain scalar IDs with no comms numbers, used only for copying in CloneScalars.
		/// </summary>
		private static readonly Guid[] TemperatureAdditionalScalars = {
			ARScalarIds.TemperatureControl, //causes issues if we don't read this - in particular UPP path
			ARScalarIds.CurrentTemperatureSystemSpan,
			ARScalarIds.CurrentTemperatureSystemOffset,
			ARScalarIds.ARUpperTemperatureSystemFitted
		};

		/// <summary>
		/// One entry per temperature system, giving the bucket scalars that receive its span,
		/// offset and compensation. Reads skip systems the instrument does not support.
		/// </summary>
		private static readonly TemperatureCalibrationOptionDefinition[] TemperatureCalibrationOptions = {
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Peltier, ARScalarIds.PeltierSpan, ARScalarIds.PeltierOffset, ARScalarIds.PeltierCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Julabo, ARScalarIds.JulaboSpan, ARScalarIds.JulaboOffset, ARScalarIds.JulaboCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.OvenPlateMode, ARScalarIds.OvenPlateModeSpan, ARScalarIds.OvenPlateModeOffset, ARScalarIds.OvenPlateModeCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.OvenSolidSampleMode, ARScalarIds.OvenSolidSampleModeSpan, ARScalarIds.OvenSolidSampleModeOffset, ARScalarIds.OvenSolidSampleModeCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.PeltierConcentricCylinders, ARScalarIds.PeltierConcentricCylindersSpan, ARScalarIds.PeltierConcentricCylindersOffset, ARScalarIds.PeltierConcentricCylindersCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Uhp, ARScalarIds.UHPSpan, ARScalarIds.UHPOffset, ARScalarIds.UHPCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Ehp, ARScalarIds.EHPSpan, ARScalarIds.EHPOffset, ARScalarIds.EHPCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.StarchCell, ARScalarIds.StarchCellSpan, ARScalarIds.StarchCellOffset, ARScalarIds.StarchCellCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Magneto, ARScalarIds.ArMagnetoSpan, ARScalarIds.ArMagnetoOffset, ARScalarIds.ArMagnetoCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Ehc, ARScalarIds.ArEhcSpan, ARScalarIds.ArEhcOffset, ARScalarIds.ArEhcCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.HumidityChamber, ARScalarIds.ArHumiditySpan, ARScalarIds.ArHumidityOffset, ARScalarIds.ArHumidityCompensation),
			new TemperatureCalibrationOptionDefinition(TemperatureSystem.Upp, ARScalarIds.UPPSpan, ARScalarIds.UPPOffset, ARScalarIds.UPPCompensation)
		};

		/// <summary>
		/// Used for non-DHR instruments. It differs from the DHR table only in the BearingMode
		/// configuration entry.
		/// </summary>
		private static readonly OptionDefinition[] MiscellaneousOptionsAr = {
			new OptionDefinition(OptionType.Configuration, 1, ARScalarIds.BearingFrictionCorrection),
			new OptionDefinition(OptionType.Configuration, 9, ARScalarIds.BearingMappingType),
			new OptionDefinition(OptionType.Configuration, 21, ARScalarIds.BearingMode),
			new OptionDefinition(OptionType.Parameter, 1, ARScalarIds.BearingFriction),
			new OptionDefinition(OptionType.Configuration, 17, ARScalarIds.ARSmartSwapState)
		};

		private static readonly OptionDefinition[] MiscellaneousOptionsDhr = {
			new OptionDefinition(OptionType.Configuration, 1, ARScalarIds.BearingFrictionCorrection),
			new OptionDefinition(OptionType.Configuration, 9, ARScalarIds.BearingMappingType),
			new OptionDefinition(OptionType.Parameter, 1, ARScalarIds.BearingFriction),
			new OptionDefinition(OptionType.Configuration, 17, ARScalarIds.ARSmartSwapState)
		};

		#endregion Types

		#region Other Methods

		/// <summary>
		/// Copies each listed scalar as a double. Transactions are opened on both buckets,
		/// destination first, for the whole loop.
		/// </summary>
		private static void CloneOptions(IEnumerable<OptionDefinition> definitions, ScalarBucket sourceBucket, ScalarBucket destinationBucket) {
			using (Transaction.On(destinationBucket)) {
				using (Transaction.On(sourceBucket)) {
					foreach (OptionDefinition definition in definitions) {
						destinationBucket[definition.ScalarId].SetValue(sourceBucket[definition.ScalarId].GetDouble());
					}
				}
			}
		}

		/// <summary>
		/// Same copy for bare scalar IDs. Configuration values also go through GetDouble here.
		/// </summary>
		private static void CloneOptions(IEnumerable<Guid> scalarIds, ScalarBucket sourceBucket, ScalarBucket destinationBucket) {
			using (Transaction.On(destinationBucket)) {
				using (Transaction.On(sourceBucket)) {
					foreach (Guid scalarId in scalarIds) {
						destinationBucket[scalarId].SetValue(sourceBucket[scalarId].GetDouble());
					}
				}
			}
		}

		/// <summary>
		/// An empty table returns NoError. Otherwise the first failing option ends the loop and its
		/// error is returned.
		/// </summary>
		private ActualCommsError ReadOptions(IEnumerable<OptionDefinition> options, ScalarBucket scalarBucket, UseBackgroundComms useBackground) {
			ActualCommsError reply = ActualCommsError.NoError;
			foreach (OptionDefinition option in options) {
				reply = this.ReadOption(option, scalarBucket, useBackground);
				if (!reply.IsNoError) {
					break;
				}
			}
			return reply;
		}

		/// <summary>
		/// Options the instrument does not support are skipped with NoError and leave the bucket
		/// unchanged. In direct mode the value is read now and scaled by Factor. In background mode
		/// a request is queued and NoError returns before any value arrives.
		/// </summary>
		private ActualCommsError ReadOption(OptionDefinition option, ScalarBucket scalarBucket, UseBackgroundComms useBackground) {
			ActualCommsError reply = ActualCommsError.NoError;
			if (option.OptionType == OptionType.Parameter) {
				if (this.Instrument.SupportsParameter((ParameterConstant)option.CommsOptionNumber)) {
					if (useBackground == UseBackgroundComms.No) {
						reply = this.Instrument.ReadPrmValue((ParameterConstant)option.CommsOptionNumber, CommsRequestFlags.NoResponseCheck, out double valueD);
						if (reply.IsNoError) {
							scalarBucket[option.ScalarId].SetValue(valueD * option.Factor);
						}
					} else {
						var prmCommsRequest = new ScalarCommsRequest(ArInstrumentBase.MakeParameteredCommand("PRMRD", option.CommsOptionNumber), CommsRequestFlags.None, this.Instrument, option.ScalarId, scalarBucket, option.Factor);
						this.Instrument.AddBackgroundCommand(prmCommsRequest, true);
					}
				}
			} else {
				if (this.Instrument.SupportsConfigurationParameter((ConfigurationParameterConstant)option.CommsOptionNumber)) {
					if (useBackground == UseBackgroundComms.No) {
						reply = this.Instrument.ReadCnfValue((ConfigurationParameterConstant)option.CommsOptionNumber, CommsRequestFlags.NoResponseCheck, out int valueInt);
						if (reply.IsNoError) {
							// The gap zero mode is renumbered from the instrument's numbering
							// before storage, and inversion is applied only to other configuration
							// options.
							if (option.ScalarId == ARScalarIds.GapZeroSettingMode) {
								valueInt = GapZeroModeRequest.ToTriosValue(valueInt);
							} else {
								if (option.DoInvert) {
									if (valueInt == 0) {
										valueInt = 1;
									} else if (valueInt == 1) {
										valueInt = 0;
									}
								}
							}
							// The factor is applied after inversion. With the default factor of
							// 1.0 the integer is stored unchanged.
							scalarBucket[option.ScalarId].SetValue(valueInt * option.Factor);
						}
					} else {
						// The queued configuration read uses a GapZeroModeRequest for the gap zero
						// mode, so the same renumbering happens when the reply arrives.
						ScalarCommsRequest cnfCommsRequest;
						if (option.ScalarId == ARScalarIds.GapZeroSettingMode) {
							cnfCommsRequest = new GapZeroModeRequest(ArInstrumentBase.MakeParameteredCommand("CNFRD", option.CommsOptionNumber), CommsRequestFlags.None, this.Instrument, option.ScalarId, scalarBucket);
						} else {
							cnfCommsRequest = new ScalarCommsRequest(ArInstrumentBase.MakeParameteredCommand("CNFRD", option.CommsOptionNumber), CommsRequestFlags.None, this.Instrument, option.ScalarId, scalarBucket, option.Factor);
						}
						this.Instrument.AddBackgroundCommand(cnfCommsRequest, true);
					}
				}
			}
			return reply;
		}

		/// <summary>
		/// Worker-thread entry point. It dispatches on the section and always tries to signal the
		/// waiting caller in the finally block. Exceptions become an error dialog, so they never
		/// leave the thread.
		/// </summary>
		private void SendOptionsMethod(object settings) {
			CheckParameter.ForNull(settings);
			if (settings is SendOptionsParameters optionsSettings) {
				try {
					switch (optionsSettings.Section) {
						case ArInstrumentOptionsSection.Temperature:
							this.SendTemperatureOptions(optionsSettings);
							break;
						case ArInstrumentOptionsSection.Gap:
							this.SendGapOptions(optionsSettings);
							break;
						case ArInstrumentOptionsSection.Information:
							optionsSettings.FailReason = this.Instrument.RequiredControlInternal.SendInformationOptions(optionsSettings.ScalarPool);
							break;
					}
				} catch (Exception exception) {
					MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Errors, 35205, Resources.SendOptionsFailed, exception, true, false);
				} finally {
					// The Disposed check and the catch together cover the caller timing out and
					// disposing the event first.
					if (!optionsSettings.Disposed) {
						try {
							optionsSettings.CompletedEvent.Set();
						} catch (ObjectDisposedException) {
							// The caller disposed the parameters after the check above.
						}
					}
				}
			}
		}

		/// <summary>
		/// Sends the temperature section, then reads the whole temperature set into an empty
		/// bucket. That bucket is merged into the live temperature bucket only if both steps
		/// succeeded. The experiment options are updated from the pool whatever the outcome.
		/// </summary>
		private void SendTemperatureOptions(SendOptionsParameters optionsSettings) {
			CheckParameter.ForNull(optionsSettings);
			CheckParameter.ForNull(optionsSettings.ScalarPool);
			CheckParameter.ForNull(this.Instrument);

			optionsSettings.FailReason = this.SendTemperatureOptions(optionsSettings.ScalarPool.GetChildBucket(SectionBucketIds[(int)optionsSettings.Section]));
			if (optionsSettings.FailReason.IsNoError) {
				var bucket = new ScalarBucket();
				optionsSettings.FailReason = this.ReadTemperatureOptions(bucket);
				if (optionsSettings.FailReason.IsNoError) {
					this.Instrument.TemperatureControlInternal.Bucket.Merge(bucket);
				}
			}

			this.Instrument.ExperimentOptionsInternal.UpdateScalars(ArInstrumentOptionsSection.Temperature, optionsSettings.ScalarPool);
		}

		/// <summary>
		/// Same send, read-back and merge sequence for the gap section, merging into the
		/// instrument's GapControl bucket.
		/// </summary>
		private void SendGapOptions(SendOptionsParameters optionsSettings) {
			Trace.WriteLine("SendGapOptions");
			optionsSettings.FailReason = this.SendGapOptions(optionsSettings.ScalarPool.GetChildBucket(SectionBucketIds[(int)optionsSettings.Section]));
			Trace.WriteLine("ReadGapOptions");
			if (optionsSettings.FailReason.IsNoError) {
				var bucket = new ScalarBucket();
				optionsSettings.FailReason = this.ReadGapOptions(bucket, UseBackgroundComms.No);
				if (optionsSettings.FailReason.IsNoError) {
					this.Instrument.GapControl.Bucket.Merge(bucket);
				}
			}
		}

		/// <summary>
		/// Like ReadOptions, it stops at the first error and returns NoError for an empty table.
		/// </summary>
		private ActualCommsError SendOptions(IEnumerable<OptionDefinition> options, ScalarBucket scalarBucket) {
			ActualCommsError reply = ActualCommsError.NoError;
			foreach (OptionDefinition option in options) {
				reply = this.SendOption(option, scalarBucket);
				if (!reply.IsNoError) {
					break;
				}
			}
			return reply;
		}

		/// <summary>
		/// Parameters are taken from the bucket as doubles and configurations as ints.
		/// </summary>
		private ActualCommsError SendOption(OptionDefinition option, ScalarBucket scalarBucket) {
			ActualCommsError reply;
			if (option.OptionType == OptionType.Parameter) {
				reply = this.SendPrmOption(option, scalarBucket[option.ScalarId].GetDouble());
			} else {
				reply = this.SendCnfOption(option, scalarBucket[option.ScalarId].GetInt());
			}
			return reply;
		}

		/// <summary>
		/// Unsupported parameters return NoError without sending. The value is divided by Factor;
		/// for example, 0.005 with factor .000001 sends 5000.
		/// </summary>
		private ActualCommsError SendPrmOption(OptionDefinition option, double value) {
			ActualCommsError reply = ActualCommsError.NoError;
			if (this.Instrument.SupportsParameter((ParameterConstant)option.CommsOptionNumber)) {
				reply = this.Instrument.SendNewPrmValue((ParameterConstant)option.CommsOptionNumber, value / option.Factor, CommsRequestFlags.NoResponseCheck);
			}
			return reply;
		}

		/// <summary>
		/// Unsupported configuration numbers return NoError. The gap zero mode is renumbered for
		/// the instrument, and the quotient is truncated to an int, so any fractional result is
		/// lost.
		/// </summary>
		private ActualCommsError SendCnfOption(OptionDefinition option, int value) {
			ActualCommsError reply = ActualCommsError.NoError;
			if (this.Instrument.SupportsConfigurationParameter((ConfigurationParameterConstant)option.CommsOptionNumber)) {
				int newValue = value;
				if (option.ScalarId == ARScalarIds.GapZeroSettingMode) {
					newValue = GapZeroModeRequest.ToInstrumentValue(newValue);
				}
				reply = this.Instrument.SendNewCnfValue((ConfigurationParameterConstant)option.CommsOptionNumber, (int)(newValue / option.Factor), CommsRequestFlags.NoResponseCheck);
			}
			return reply;
		}

		/// <summary>
		/// Systems the instrument does not support are skipped; the first failing read stops the
		/// loop.
		/// </summary>
		private ActualCommsError ReadTemperatureCalibrationOptions(IEnumerable<TemperatureCalibrationOptionDefinition> options, ScalarBucket bucket, TemperatureSystem currentTemperatureSystem) {
			ActualCommsError reply = ActualCommsError.NoError;
			foreach (TemperatureCalibrationOptionDefinition option in options) {
				if (this.Instrument.CheckIfSupportsTemperatureSystem(option.TemperatureSystem)) {
					reply = this.ReadTemperatureCalibrationOption(option, bucket, currentTemperatureSystem);
					if (!reply.IsNoError) {
						break;
					}
				}
			}
			return reply;
		}
		/// <summary>
		/// Writes the per-system scalars, and also the current-system scalars when the system is
		/// the active one. On error the bucket is left unchanged.
		/// </summary>
		private ActualCommsError ReadTemperatureCalibrationOption(TemperatureCalibrationOptionDefinition option, ScalarBucket bucket, TemperatureSystem currentTemperatureSystem) {
			ActualCommsError reply = this.ReadTemperatureCalibrationValues(option.TemperatureSystem, out TemperatureSystemSettings settings);
			if (reply.IsNoError) {
				bucket[option.SpanScalarId].SetValue(settings.Span);
				bucket[option.OffsetScalarId].SetValue(settings.Offset);
				bucket[option.CompensationScalarId].SetValue(settings.Compensation);
				if (option.TemperatureSystem == currentTemperatureSystem) {
					bucket[ARScalarIds.CurrentTemperatureSystemSpan].SetValue(settings.Span);
					bucket[ARScalarIds.CurrentTemperatureSystemOffset].SetValue(settings.Offset);
					bucket[ARScalarIds.CurrentTemperatureSystemCompensation].SetValue(settings.Compensation);
				}
			}
			return reply;
		}

		/// <summary>
		/// Makes no comms request and always returns NoError; all three values come from the
		/// instrument object's properties.
		/// </summary>
		private ActualCommsError ReadInertiaOptions(ScalarBucket bucket) {
			ActualCommsError reply = ActualCommsError.NoError;
			bucket[RheologyScalarIds.InstrumentInertia].SetValue(this.Instrument.InstrumentInertia);
			bucket[ARScalarIds.ARInstrumentInertiaCalibrationDate].SetValue(this.Instrument.InstrumentInertiaCalibrationDate);
			bucket[ARScalarIds.ARInstrumentInertiaCalibrated].SetValue(this.Instrument.IsInstrumentInertiaCalibrated);

			return reply;
		}

		private ActualCommsError ReadMiscellaneousOptions(ScalarBucket bucket) {
			// DHR instruments use the table without BearingMode.
			ActualCommsError reply = this.ReadOptions(this.Instrument.IsDhrInstrument ? MiscellaneousOptionsDhr : MiscellaneousOptionsAr, bucket, UseBackgroundComms.No);
			if (reply.IsNoError) {
				// The oven camera query runs only after the table read succeeded and only on
				// instruments that report camera support.
				if (this.Instrument.SupportsOvenCamera) {
					var getETCCamera = new CommsValueRequest("ETCCAM", CommsRequestFlags.NoResponseCheck, this.Instrument);
					reply = getETCCamera.Request();
					if (reply.IsNoError) {
						bucket[ARScalarIds.ETCCameraAvailable].SetValue(getETCCamera.IntValue);
					}
				}
			}

			return reply;
		}

		#endregion Other Methods

		#region Nested type: OptionDefinition

		/// <summary>
		/// Immutable link between an instrument parameter or configuration number and a bucket
		/// scalar. The factor scales values in both directions, and the invert flag swaps 0 and 1
		/// on configuration reads.
		/// </summary>
		private struct OptionDefinition {
			private readonly OptionType _optionType;
			private readonly int _commsOptionNumber;
			private readonly Guid _scalarId;
			private readonly double _factor;
			private readonly bool _doInvert;

			public OptionDefinition(OptionType optionType, int commsOptionNumber, Guid scalarId, double factor) {
				this._commsOptionNumber = commsOptionNumber;
				this._scalarId = scalarId;
				this._optionType = optionType;
				this._factor = factor;
				this._doInvert = false;
			}

			/// <summary>
			/// Default constructor form: factor 1.0, no inversion.
			/// </summary>
			public OptionDefinition(OptionType optionType, int commsOptionNumber, Guid scalarId) {
				this._commsOptionNumber = commsOptionNumber;
				this._scalarId = scalarId;
				this._optionType = optionType;
				this._factor = 1.0;
				this._doInvert = false;
			}

			public OptionDefinition(OptionType optionType, int commsOptionNumber, Guid scalarId, bool doInvert) {
				this._commsOptionNumber = commsOptionNumber;
				this._scalarId = scalarId;
				this._optionType = optionType;
				this._factor = 1.0;
				this._doInvert = doInvert;
			}

			public OptionType OptionType => this._optionType;

			public int CommsOptionNumber => this._commsOptionNumber;

			public Guid ScalarId => this._scalarId;

			public double Factor => this._factor;

			public bool DoInvert => this._doInvert;
		}

		#endregion Nested class: OptionDefinition

		#region Nested type: OptionType

		/// <summary>
		/// Chooses between the parameter path (PRMRD and double values) and the configuration path
		/// (CNFRD and int values).
		/// </summary>
		private enum OptionType {
			Parameter,
			Configuration
		}

		#endregion Nested class: OptionType

		#region Nested type: TemperatureCalibrationOptionDefinition

		/// <summary>
		/// Immutable set of the three scalar IDs for one temperature system. The constructor takes
		/// span before offset before compensation.
		/// </summary>
		private struct TemperatureCalibrationOptionDefinition {
			private readonly TemperatureSystem _temperatureSystem;
			private readonly Guid _spanScalarId;
			private readonly Guid _offsetScalarId;
			private readonly Guid _compensationScalarId;

			public TemperatureCalibrationOptionDefinition(TemperatureSystem temperatureSystem, Guid spanScalarId, Guid offsetScalarId, Guid compensationScalarId) {
				this._temperatureSystem = temperatureSystem;
				this._spanScalarId = spanScalarId;
				this._offsetScalarId = offsetScalarId;
				this._compensationScalarId = compensationScalarId;
			}

			public TemperatureSystem TemperatureSystem => this._temperatureSystem;

			public Guid SpanScalarId => this._spanScalarId;

			public Guid OffsetScalarId => this._offsetScalarId;

			public Guid CompensationScalarId => this._compensationScalarId;

			public override string ToString() => "TemperatureCalibrationOptionDefinition : " + this.TemperatureSystem.ToString();
		}

		#endregion Nested class: TemperatureCalibrationOptionDefinition

		#region Nested type: SendOptionsParameters

		/// <summary>
		/// Carries the section and pool to the worker thread and carries FailReason back. It owns
		/// the completion event that the caller waits on.
		/// </summary>
		private class SendOptionsParameters : IDisposable {
			private readonly ManualResetEvent _completedEvent = new ManualResetEvent(false);

			public SendOptionsParameters(ArInstrumentOptionsSection section, ScalarPool scalarPool) {
				CheckParameter.ForNull(section);
				CheckParameter.ForNull(scalarPool);
				this.Section = section;
				this.ScalarPool = scalarPool;
			}

			public ArInstrumentOptionsSection Section { get; private set; }
			public ScalarPool ScalarPool { get; private set; }

			public ManualResetEvent CompletedEvent => this._completedEvent;
			public ActualCommsError FailReason { get; set; }
			/// <summary>
			/// Read by the worker before it signals, so it does not set an event that has already
			/// been closed.
			/// </summary>
			public bool Disposed { get; private set; }

			#region IDisposable Members

			public void Dispose() {
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Repeat calls return at once; the event is closed only on the explicit dispose path.
			/// </summary>
			private void Dispose(bool isDisposing) {
				if (this.Disposed) {
					return;
				}

				if (isDisposing) {
					if (this._completedEvent != null) {
						this._completedEvent.Close();
					}
				}

				this.Disposed = true;
			}

			#endregion IDisposable Members
		}

		#endregion Nested class: SendOptionsParameters
	} // class ArInstrumentOptions
} // namespace CalroVex.CommonComponents.InstrumentAR
