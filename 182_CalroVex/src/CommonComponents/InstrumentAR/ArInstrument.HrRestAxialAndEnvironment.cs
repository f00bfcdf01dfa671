/*
 * Builds the nested status snapshot that the instrument's REST layer reports, and handles the
 * write requests for temperature, humidity, purge gas, fluid bath, auto-trimmer and interfacial
 * pump. Status builders return anonymous objects that HrRestBuildInstrumentRootStatus nests into
 * one tree of axis sections. Each handler reads its JSON from the "Body" entry of the exchange
 * dictionary and sends the command. It then stores either ErrorCode/ErrorMessage or a JSON result
 * through HrRestSetJson, and every handler here returns true. Temperatures go out in Kelvin but
 * reach the controller in °C, and gaps go out in millimetres. Several reported values are fixed
 * constants rather than readings.
 */
using System;
using System.Collections.Generic;
using RequestCenter;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ArInstrument : ArInstrumentBase, 
        IInstrumentPointData,
        ICmdConsumer,
        IToolWindowProvider,
        IArInstrumentGeometry, 
        IInstrumentGeometry,
        IInstrumentDataSupport,
        IInstrumentProcedureScalars,
        IInstrumentScalars,
        IInstrumentProcedureAr,
        IInstrumentProcedure,
        IInstrumentProcedureCheck,
        IInstrumentAr, 
        IInstrument,
        IOnlineKeysProvider, 
        IRealTimeProviderExtended,
        IRealTimeProvider,
        ICalibrationProvider,
        IArImageProvider,
        IImageProviderExtended,
        IImageProvider,
        IInstrumentInitialization,
        IRheologyInstrumentActivity,
        IInstrumentActivity,
        IInstrumentRunExtended,
        IInstrumentDocumentSupport,
        IInstrumentGap,
        IDisposable,
        IInstrumentXmlExport,
        IArOptions,
        IInstrumentProcedureLimitsSupport,
        IArInstrumentControllers,
        IDeviceChangeHandler,
        IInstrumentAutomation,
        ITransactionable,
        IArInstrumentAccessories,
        IArInstrumentSettings,
        INavigationProvider,
        IInstrumentDataImportSupport,
        IInstrumentArRun,
        IFileTokens,
        IHasProcedureFactory,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        IInstrumentLocation,
        IRequestHandler,
        IUIHandlerProvider,
        ISupportEndOfResultFileAction,
        IXAMLFormLoader,
        ISupportUnitPrefOverrides,
        IHasAutoPilotEnvironmentSettings,
        IOverriddenApplicationPropertyProvider,
        IRheoGuideGeneralSettingsProvider
    {
        // Assembles the full status tree by calling every section builder in turn, so each request
        // reads all axes once and each section stamps its own time.
        private object HrRestBuildInstrumentRootStatus()
        {
            var timestamp = HrRestIsoNow();
            // readyState is null when there are no results or no procedure loaded; otherwise it
            // carries the procedure's text form.
            var readyState = Results?.Procedure != null ? (object)new { procedure = Results.Procedure.ToString() } : null;
            return new
            {
                state = HrRestMapInstrumentState(),
                busy = HrRestInstrumentBusy(),
                currentTemperature = HrRestTryReadCurrentTemperatureCelsius(),
                readyState,
                capabilities = HrRestBuildCapabilitiesSubsectionStatus(),
                errors = HrRestBuildErrorsSubsectionStatus(),
                axial = HrRestBuildAxialAxisStatus(),
                rotational = HrRestBuildRotationalAxisStatus(),
                environment = HrRestBuildEnvironmentAxisStatus(),
                accessories = HrRestBuildAccessoriesAxisStatus(),
                geometry = HrRestBuildGeometryAxisStatus(),
                experiment = HrRestBuildExperimentAxisStatus(),
                calibration = new
                {
                    inProgress = HrRestCalibrationInProgress(),
                    summary = HrRestBuildCalibrationSummary()
                }
            };
        }

        // Groups the two axial quantities, gap and normal force, under one "axial" section.
        private object HrRestBuildAxialAxisStatus()
        {
            return new
            {
                gap = HrRestBuildGapStatus(),
                normalForce = HrRestBuildNormalForceStatus()
            };
        }
        
/// <summary>Normal-force subsection: current and setpoint in "N", state "off".</summary>
		private object HrRestBuildNormalForceStatus()
		{
			// One timestamp is shared, so current and setpoint always report the same instant
			// alongside their fixed zero values.
			var timestamp = HrRestIsoNow();
			return new
			{
				current = new
				{
					value = 0.0,
					unit = "N",
					timestamp
				},
				state = "off",
				setpoint = new
				{
					value = 0.0,
					unit = "N",
					timestamp
				}
			};
		}

		// Zeroing takes precedence, then either the Moving or the TriosManual bit marks motion; a
		// state with only TriosManual set still maps to "moving", and no bits set with zeroing
		// false gives "idle".
		private static string HrRestMapGapSubsectionState(HeadMovingState headMovingState, bool zeroingGap)
		{
			if (zeroingGap) return "moving";
			if ((headMovingState & HeadMovingState.Moving) != 0) return "moving";
			if ((headMovingState & HeadMovingState.TriosManual) != 0) return "moving";
			return "idle";
		}

		private object HrRestBuildGapStatus()
		{
			// Without a gap controller the invalid gap sentinel is used, which flows into the 1 mm
			// fallback and a "stale" quality below.
			var gap = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
			// An invalid or NaN gap is reported as 0.001 m so the value field is always a number;
			// a valid 0.0005 m gap becomes 0.5 mm.
			double meters = gap.IsGapValid && !double.IsNaN(gap.InstrumentGap) ? gap.InstrumentGap : 0.001;
			// The controller works in metres while the response uses millimetres.
			double mm = meters * 1000.0;
			var timestamp = HrRestIsoNow();
			string state = "idle";
			bool zeroing = false;
			var gapControl = GapControlInternal;
			// The state stays "idle" unless a controller exists and GetState succeeds; only the
			// head-moving and zeroing outputs are used.
			if (gapControl != null && gapControl.GetState(out var headMoving, out zeroing, out _, out _, out _, out _))
				state = HrRestMapGapSubsectionState(headMoving, zeroing);
			return new
			{
				current = new
				{
					value = mm,
					unit = "mm",
					timestamp,
					quality = gap.IsGapValid ? "ok" : "stale"
				},
				state
			};
		}

        /// <summary>
        /// Built-in temperature measurement.
        /// <c>value</c> in Kelvin; when the instrument does not report a readable temperature,
        /// uses 298.15 K (25 °C) as a stable placeholder.
        /// </summary>
        private object HrRestBuildTemperatureMeasurement()
        {
            // A reading of 25.0 °C becomes 298.15 K; a missing controller yields NaN and therefore
            // the same 298.15 K.
            var timestamp = HrRestIsoNow();
            var temperatureControl = TemperatureControlInternal;
            var degC = temperatureControl?.CurrentTemperature ?? double.NaN;
            double kelvin = double.IsNaN(degC) || double.IsInfinity(degC)
                ? 298.15
                : degC + 273.15;
            return new
            {
                value = kelvin,
                unit = "K",
                timestamp
            };
        }

        /// <summary>PUT temperature setpoint: request body full temperature measurement (Kelvin); RSI uses °C.</summary>
        private bool HrRestHandlePutTemperatureSetpoint(Dictionary<string, object> ex)
        {
            // A missing Body entry or a non-string body is treated like an empty one and rejected.
            var body = ex.TryGetValue("Body", out var b) ? b as string : null;
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            // The body must be a JSON object with a "temperature" member holding at least "value".
            var o = Newtonsoft.Json.Linq.JObject.Parse(body);
            var tempObj = o["temperature"];
            if (tempObj == null)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Missing 'temperature' in request body.";
                return true;
            }

            // A missing or null value becomes NaN and is rejected; no range check is applied.
            var value = (double?)tempObj["value"] ?? double.NaN;
            if (double.IsNaN(value))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Missing 'temperature.value' in request body.";
                return true;
            }
            // Any unit other than "degC" (case ignored) is treated as Kelvin: value 310.15 with
            // unit "K" gives 37 °C, and value 37 with unit "degC" passes through as 37.
            var unit = (string?)tempObj["unit"] ?? "K";
            double celsius = string.Equals(unit, "degC", StringComparison.OrdinalIgnoreCase)
                ? value
                : value - 273.15;

            // Validation runs before the availability check, so a bad body reports
            // INVALID_PARAMETER even on an instrument without temperature control.
            var tcb = TemperatureControlBackground;
            if (tcb == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Temperature control is not available.";
                return true;
            }

            // The controller receives degrees Celsius; a failed result is translated into the
            // response's error fields.
            var err = tcb.SetTemperature(celsius);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }

            // Success returns an empty JSON object rather than the new setpoint.
            HrRestSetJson(ex, new { });
            return true;
        }

        /// <summary>PUT temperature power state: body <c>state</c> ∈ { on, off }.</summary>
        private bool HrRestHandlePutTemperatureState(Dictionary<string, object> ex)
        {
            var body = ex.TryGetValue("Body", out var b) ? b as string : null;
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            var o = Newtonsoft.Json.Linq.JObject.Parse(body);
            // A missing "state" defaults to "off", which idles the temperature system.
            var state = ((string?)o["state"]) ?? "off";
            var tcb = TemperatureControlBackground;
            if (tcb == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Temperature control is not available.";
                return true;
            }

            // Only "off" (case ignored) sends a command; any other value sends nothing and is
            // echoed back in the response as given.
            if (string.Equals(state, "off", StringComparison.OrdinalIgnoreCase))
            {
                var err0 = tcb.SetTemperatureSystemIdle();
                if (!err0.IsNoError)
                {
                    HrRestApplyCommsError(ex, err0);
                    return true;
                }
            }

            HrRestSetJson(ex, new { state });
            return true;
        }

        /// <summary>
        /// <c>environment.temperature</c> — current and current setpoint bound together
        /// (<c>current</c>, <c>setpoint</c>, <c>state</c>).
        /// Reads go through <see cref="ArTemperatureControl"/>.
        /// </summary>
        private object HrRestBuildTemperatureSubsectionStatus()
        {
            // Current temperature and setpoint fall back to 298.15 K independently, so one can be
            // a real reading while the other is the placeholder.
            var timestamp = HrRestIsoNow();
            var temperatureControl = TemperatureControlInternal;
            var currentDegC = temperatureControl?.CurrentTemperature ?? double.NaN;
            double currentKelvin = double.IsNaN(currentDegC) || double.IsInfinity(currentDegC)
                ? 298.15
                : currentDegC + 273.15;
            // A setpoint of 40 °C is reported as 313.15 K.
            var setpointDegC = temperatureControl?.CurrentTemperatureSetPoint ?? double.NaN;
            double setpointKelvin = double.IsNaN(setpointDegC) || double.IsInfinity(setpointDegC)
                ? 298.15
                : setpointDegC + 273.15;
            // The state field is reported as "on" regardless of controller readings.
            return new
            {
                current = new
                {
                    value = currentKelvin,
                    unit = "K",
                    timestamp
                },
                setpoint = new
                {
                    value = setpointKelvin,
                    unit = "K",
                    timestamp
                },
                state = "on"
            };
        }

        // Starts a bath fill and returns at once; the response tells the client which status path
        // to poll for completion.
        private bool HrRestHandleFluidBathFill(Dictionary<string, object> ex)
        {
            var tcb = TemperatureControlBackground;
            if (tcb == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Fluid bath control is not available.";
                return true;
            }
            // Only the start command's result is checked here; a successful return means the fill
            // was accepted, not finished.
            var err = tcb.FillBath();
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            HrRestSetJson(ex, new { statusPath = "fluid-bath/status", note = "Poll GET fluid-bath/status until fill completes." });
            return true;
        }

        // Mirrors the fill handler, issuing a drain instead, with the same availability check and
        // polling hint.
        private bool HrRestHandleFluidBathDrain(Dictionary<string, object> ex)
        {
            var tcb = TemperatureControlBackground;
            if (tcb == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Fluid bath control is not available.";
                return true;
            }
            var err = tcb.DrainBath();
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            HrRestSetJson(ex, new { statusPath = "fluid-bath/status", note = "Poll GET fluid-bath/status until drain completes." });
            return true;
        }

        /// <summary>
        /// Read-only fluid-bath level snapshot (level / fluid volume).
        /// </summary>
        private object HrRestBuildFluidBathStatus()
        {
            // Returns a fixed "empty" level and zero volume in cubic metres, without reading the
            // bath.
            var timestamp = HrRestIsoNow();
            return new
            {
                level = "empty",
                fluidVolume = new
                {
                    value = 0.0,
                    unit = "m3",
                    timestamp
                }
            };
        }

        /// <summary>
        /// environment.humidity.current — optional humidity control accessory measurement.
        /// </summary>
        private object HrRestBuildHumidityMeasurement()
        {
            // Only the humidity accessory currently selected counts; an absent or disconnected one
            // reports quality "unavailable" with value 0.
            var timestamp = HrRestIsoNow();
            var accessory = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.Humidity)
                as HumidityAccessory;
            if (accessory == null || !accessory.Connected)
                return new { value = 0.0, unit = "%RH", timestamp, quality = "unavailable" };

            // A NaN reading from a connected accessory is reported as 0 with quality "stale", so
            // value is always numeric.
            var value = accessory.Humidity;
            if (double.IsNaN(value))
                return new { value = 0.0, unit = "%RH", timestamp, quality = "stale" };

            return new { value, unit = "%RH", timestamp, quality = "ok" };
        }

        /// <summary>PUT environment.humidity.setpoint — sets relative humidity setpoint.</summary>
        private bool HrRestHandlePutHumiditySetpoint(Dictionary<string, object> ex)
        {
            // The accessory check runs before the body is read, so a missing accessory reports
            // FEATURE_NOT_SUPPORTED even for an empty body.
            var accessory = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.Humidity)
                as HumidityAccessory;
            if (accessory == null || !accessory.Connected)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Humidity control accessory is not connected.";
                return true;
            }

            var body = ex.TryGetValue("Body", out var b) ? b as string : null;
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }
            var o = Newtonsoft.Json.Linq.JObject.Parse(body);
            var hObj = o["humidity"];
            // A missing "humidity" object and a missing or null "value" both end as NaN and are
            // rejected below.
            double humidity = hObj != null
                ? ((double?)hObj["value"] ?? double.NaN)
                : double.NaN;
            if (double.IsNaN(humidity))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Missing 'humidity.value' in request body.";
                return true;
            }
            // The value is sent as received, in %RH, with no range check in this handler.
            var err = SendNewValue("SET HUMIDITY", humidity);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            HrRestSetJson(ex, new { });
            return true;
        }

        /// <summary>
        /// environment.humidity — humidity measurement (current) and setpoint bound together
        /// (<c>current</c>, <c>setpoint</c>). Reads go through
        /// the humidity accessory (when present); the setpoint is reported as 0 %RH.
        /// </summary>
        private object HrRestBuildHumiditySubsectionStatus()
        {
            // Unlike the measurement builder, this section carries no quality field; absent,
            // disconnected and NaN readings all collapse to 0 %RH.
            var timestamp = HrRestIsoNow();
            var accessory = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.Humidity)
                as HumidityAccessory;
            var currentPct = accessory?.Connected == true ? accessory.Humidity : 0.0;
            if (double.IsNaN(currentPct)) currentPct = 0.0;
            // The setpoint is not read from the accessory and always reports 0 %RH.
            double setpointPct = 0.0;
            return new
            {
                current = new
                {
                    value = currentPct,
                    unit = "%RH",
                    timestamp
                },
                setpoint = new
                {
                    value = setpointPct,
                    unit = "%RH",
                    timestamp
                }
            };
        }

        private bool HrRestHandlePutPurgeGasState(Dictionary<string, object> ex)
        {
            // When the body cannot be parsed, the handler stops immediately without touching the
            // instrument.
            if (!HrRestTryParseBody(ex, out var body)) return true;
            var stateWire = ((string?)body["state"]) ?? "off";
            bool purgeOn;
            // Input is trimmed and lowercased, so " Purge " and "PURGEGASONLY" both turn purge on;
            // a missing state defaults to "off".
            switch (stateWire.Trim().ToLowerInvariant())
            {
                case "on":
                case "purge":
                case "purge-gas-only":
                case "purgegasonly":
                    purgeOn = true;
                    break;
                case "off":
                    purgeOn = false;
                    break;
                default:
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "state must be \"on\" or \"off\".";
                    return true;
            }
            // A temperature controller must exist both as the availability gate and as the owner
            // of the purge scalar updated after the command.
            var tcb = TemperatureControlInternal;
            if (tcb == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Purge gas control is not available on this instrument.";
                return true;
            }
            // The configuration value is sent immediately as 1 for on and 0 for off; on failure
            // the local scalar is left unchanged.
            var err = SendNewCnfValue(ConfigurationParameterConstant.EFFDIS, purgeOn ? 1 : 0, CommsRequestFlags.SendImmediately);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            // Write-through: reflect immediately so status probe sees changed value
            if (tcb.Scalars != null && tcb.Scalars.ContainsScalar(ArTemperatureControlHelper.PurgeGasOnlyId))
                tcb.Scalars[ArTemperatureControlHelper.PurgeGasOnlyId].SetValue(purgeOn);
            // The response is rebuilt from the scalar just written, so it shows the requested
            // state.
            HrRestSetJson(ex, HrRestBuildPurgeGasStatus());
            return true;
        }

        /// <summary>environment.gas — purge gas state bound to its flow-rate
        /// (<c>state</c>, <c>purgeFlowRate</c>).</summary>
        private object HrRestBuildPurgeGasStatus()
        {
            // Purge state comes only from the controller's purge scalar; a missing controller or
            // scalar reports "off".
            var timestamp = HrRestIsoNow();
            var purgeGasOnly = false;
            var tcb = TemperatureControlInternal;
            if (tcb?.Scalars != null && tcb.Scalars.ContainsScalar(ArTemperatureControlHelper.PurgeGasOnlyId))
                purgeGasOnly = tcb.Scalars[ArTemperatureControlHelper.PurgeGasOnlyId].GetBool();
            // Flow rate is fixed at zero cubic metres per second and is not read from the
            // instrument.
            var value = 0.0;
            return new
            {
                state = purgeGasOnly ? "on" : "off",
                purgeFlowRate = new
                {
                    value,
                    unit = "m3/s",
                    timestamp
                }
            };
        }

        // Combines the temperature, fluid-bath, humidity and gas sections into the "environment"
        // part of the root status.
        private object HrRestBuildEnvironmentAxisStatus()
        {
            return new
            {
                temperature = HrRestBuildTemperatureSubsectionStatus(),
                fluidBath = HrRestBuildFluidBathStatus(),
                humidity = HrRestBuildHumiditySubsectionStatus(),
                gas = HrRestBuildPurgeGasStatus()
            };
        }

        private bool HrRestHandlePutTrimmerMotion(Dictionary<string, object> ex)
        {
            if (!HrRestTryParseBody(ex, out var body)) return true;
            // A missing "motion" defaults to "off", which stops the trimmer.
            var motion = ((string?)body["motion"]) ?? "off";
            // Installation is checked before the motion value is validated, so an uninstalled
            // trimmer reports FEATURE_NOT_SUPPORTED for any input.
            var available = RequiredControlInternal.AutoTrimmerCommandState;
            if (!AutoTrimmer.AutoTrimmer.TrimmerIsInstalled(available))
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Auto-trimmer is not installed.";
                return true;
            }
            string cmd;
            // The three motions map to the same UNIWR command with arguments 1, 2 and 0, after
            // trimming and lowercasing the input.
            switch (motion.Trim().ToLowerInvariant())
            {
                case "up": cmd = "UNIWR 655360 1"; break;
                case "down": cmd = "UNIWR 655360 2"; break;
                case "off": cmd = "UNIWR 655360 0"; break;
                default:
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "motion must be \"off\", \"up\", or \"down\".";
                    return true;
            }
            // If the trimmer is in an error state and a movement is requested, the "off" command
            // is sent first; if that fails, the requested motion is never sent.
            var operatingState = AutoTrimmer.AutoTrimmer.GetOperatingState(this);
            if (AutoTrimmer.AutoTrimmer.HasError(operatingState)
                && !string.Equals(motion, "off", StringComparison.OrdinalIgnoreCase))
            {
                var clear = SendCommsRequest("UNIWR 655360 0", CommsRequestFlags.SendImmediately);
                if (!clear.IsNoError)
                {
                    HrRestApplyCommsError(ex, clear);
                    return true;
                }
            }
            var err = SendCommsRequest(cmd, CommsRequestFlags.SendImmediately);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            // The response reports the trimmer state as read right after sending, which may still
            // show the previous motion.
            HrRestSetJson(ex, HrRestBuildTrimmerStatus());
            return true;
        }

        private bool HrRestHandlePostTrimmerGoToGap(Dictionary<string, object> ex)
        {
            // A busy instrument yields a conflict response before any geometry check or movement.
            if (HrRestTrySetInstrumentBusyConflict(ex)) return true;
            // Only mounted geometries implementing IRequiresTrimGap can go to a trim gap; a
            // missing geometry also fails this test.
            if (CurrentGeometry is not CalroVex.CommonComponents.RheologyGeneral.Geometries.IRequiresTrimGap)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "The mounted geometry does not support trim gap.";
                return true;
            }
            // The move runs through the background gap control; success means it was started, so
            // the client polls trimmer/status.
            var err = GapControlBackground.GoToCurrentGeometryTrimGap(false);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            HrRestSetJson(ex, new { statusPath = "trimmer/status", note = "Poll GET trimmer/status until motion completes." });
            return true;
        }

        // Maps the trimmer's operating state to a motion word plus an atLimit flag; installation
        // is reported separately from the command state.
        private object HrRestBuildTrimmerStatus()
        {
            var avail = RequiredControlInternal.AutoTrimmerCommandState;
            var state = RequiredControlInternal.AutoTrimmerOperatingState;
            string motion;
            bool atLimit;
            switch (state)
            {
                // Both transitioning states are reported with atLimit set to false, while the
                // settled up and down states report true.
                case AutoTrimmer.AutoTrimmer.OperatingState.TransitioningUp:
                case AutoTrimmer.AutoTrimmer.OperatingState.TransitioningDown:
                    motion = "moving";
                    atLimit = false;
                    break;
                case AutoTrimmer.AutoTrimmer.OperatingState.Up:
                    motion = "up";
                    atLimit = true;
                    break;
                case AutoTrimmer.AutoTrimmer.OperatingState.Down:
                    motion = "down";
                    atLimit = true;
                    break;
                case AutoTrimmer.AutoTrimmer.OperatingState.FailedUp:
                case AutoTrimmer.AutoTrimmer.OperatingState.FailedDown:
                case AutoTrimmer.AutoTrimmer.OperatingState.ErrorUp:
                case AutoTrimmer.AutoTrimmer.OperatingState.ErrorDown:
                case AutoTrimmer.AutoTrimmer.OperatingState.ErrorInvalidSwitchState:
                    motion = "error";
                    atLimit = false;
                    break;
                // Any other operating state, including idle ones, reports "off" with atLimit
                // false.
                default:
                    motion = "off";
                    atLimit = false;
                    break;
            }
            // Installed is derived from the command state, so a trimmer can report "off" and still
            // be installed.
            var installed = AutoTrimmer.AutoTrimmer.TrimmerIsInstalled(avail);
            return new
            {
                motion,
                atLimit,
                installed
            };
        }

        private object HrRestBuildInterfacialPumpStatus()
        {
            // An absent, unavailable or disconnected pump reports "off" with accessoryPresent
            // false, which is indistinguishable from having no pump.
            var pump = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.InterfacialPump)
                as CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump.InterfacialPumpAccessory;
            if (pump == null || !pump.DeviceAvailable)
                return new { state = "off", accessoryPresent = false };
            if (!pump.IsConnected)
                return new { state = "off", accessoryPresent = false };
            var flags = pump.PumpStatusFlags;
            string state;
            // Checks run in order: stalled wins, so flags with both HasStalled and IsInfusing give
            // "error"; null flags give "idle"; flags with none of the three set give "running".
            if (flags == null)
                state = "idle";
            else if (flags.HasStalled)
                state = "error";
            else if (flags.IsInfusing)
                state = "running";
            else if (flags.IsIdle)
                state = "idle";
            else
                state = "running";
            return new
            {
                state,
                accessoryPresent = true
            };
        }

        private bool HrRestHandlePutInterfacialPumpState(Dictionary<string, object> ex)
        {
            // The body is parsed before availability is checked, so a malformed body is reported
            // even when no pump is present.
            if (!HrRestTryParseBody(ex, out var body)) return true;
            var stateWire = ((string?)body["state"]) ?? "off";
            var pump = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.InterfacialPump)
                as CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump.InterfacialPumpAccessory;
            if (pump == null || !pump.DeviceAvailable)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Interfacial pump is not available.";
                return true;
            }
            if (!pump.IsConnected)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Interfacial pump is not connected.";
                return true;
            }
            ActualCommsError err;
            // Aliases are accepted after trimming and lowercasing: "Start" starts the pump, " idle
            // " stops it, and a missing state defaults to "off".
            switch (stateWire.Trim().ToLowerInvariant())
            {
                case "on":
                case "running":
                case "infusing":
                case "start":
                    err = pump.Start();
                    break;
                case "off":
                case "idle":
                case "stop":
                    err = pump.Stop();
                    break;
                default:
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "state must be \"on\"/\"running\" or \"off\"/\"idle\".";
                    return true;
            }
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }
            // On success the response is the pump status read back right after the command.
            HrRestSetJson(ex, HrRestBuildInterfacialPumpStatus());
            return true;
        }

        // Combines the trimmer and interfacial-pump sections into the "accessories" part of the
        // root status.
        private object HrRestBuildAccessoriesAxisStatus()
        {
            return new { trimmer = HrRestBuildTrimmerStatus(), interfacialPump = HrRestBuildInterfacialPumpStatus() };
        }

        private string? HrRestGetSelectedGeometryDocumentIdString()
        {
            // Returns null when there is no geometry manager or no selected geometry document.
            return GeometryManager?.SelectedGeometryDoc?.Id.ToString();
        }

        /// <summary>
        /// Geometry sub-resource (geometry/status): IDs and type only. Dimensions, material,
        /// design, ranges, and axial calibration are geometry-document resources,
        /// not instrument-axis status.
        /// </summary>
        private object HrRestBuildGeometrySummary()
        {
            var timestamp = HrRestIsoNow();
            var geom = CurrentGeometry;
            // With no mounted geometry every field, including the timestamp, is null, so clients
            // can detect the empty case from any field.
            if (geom == null) return new { id = (string?)null, name = (string?)null, type = (string?)null, timestamp = (string?)null };
            // The id comes from the selected geometry document, not from the mounted geometry
            // object, and a null name becomes an empty string.
            return new
            {
                id = HrRestGetSelectedGeometryDocumentIdString(),
                name = geom.Name ?? "",
                type = HrRestMapGeometryType(geom),
                timestamp
            };
        }

        // Geometry type wording is delegated to HrRestGeometryTypes so reading and parsing share
        // one mapping.
        private static string HrRestMapGeometryType(RheologyGeometry geom) => HrRestGeometryTypes.Map(geom);

        // Parses a type string back into a GeometryType through the same HrRestGeometryTypes
        // mapping used for output.
        private static bool HrRestTryParseGeometryTypeWire(string wire, out GeometryType geometryType) => HrRestGeometryTypes.TryParse(wire, out geometryType);
    }
}
