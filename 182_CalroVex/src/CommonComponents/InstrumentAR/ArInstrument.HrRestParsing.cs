/*
 * Implements the JSON-facing helpers behind the instrument's REST-style commands. They turn run
 * state into wire strings, refuse commands while the instrument is busy, track rotation motion
 * until it settles, and build a rotation status snapshot. They also convert unit-tagged force and
 * length inputs and send normal-force setpoints and configuration through gap control. Results go
 * into a shared dictionary under ErrorCode, ErrorMessage and HR_REST_JSON_RESULT. Pending-motion
 * state lives in instance fields: it is armed before a move and cleared lazily whenever the
 * rotation state is queried. The normal-force handlers validate in a fixed order (body,
 * transducer, JSON, fields) and only then send the command.
 */
using System.CodeDom.Compiler;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using ArInstrumentBase = CalroVex.InstrumentARComms.ArInstrumentBase;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /******************* ARINSTRUMENT ********************/
    public partial class ArInstrument : ArInstrumentBase
        , IInstrumentPointData
        , IArInstrumentGeometry
    {
        /// <summary>
        /// Gives a results directory only in RheoGuide mode, taken from BqrSettings for App.Prefs;
        /// in every other mode the path is null and the result is false.
        /// </summary>
        public bool TryGetResultsSavePath(out string path)
        {
            if (IsInRheoGuideMode)
            {
                path = BqrSettings.GetResultsFileDirectory(App.Prefs);
                return true;
            }

            path = null;
            return false;
        }

        public ScalarPool GetSharedRotationalMappingCalibrationScalarPool() => _rotationalMappingCalibrationScalarPool.Value;
        /// <summary>
        /// The type pattern fails on null or on any object that is not an ActualCommsError, so
        /// those inputs yield the enum's default value instead of throwing.
        /// </summary>
        public ArCommsErrorCode GetLastErrorCodeFromRunStateEventArgsInstrumentSpecificData(Object runStateEventArgsInstrumentSpecificData)
        {
            return runStateEventArgsInstrumentSpecificData is ActualCommsError error ? (ArCommsErrorCode)error.ErrorCode : default;
        }

        /// <summary>
        /// Serializes with camelCase property names and writes null properties explicitly, so
        /// clients always see every key; any earlier result under the same key is overwritten.
        /// </summary>
        private static void HrRestSetJson(Dictionary<string, object> ex, object payload)
        {
            ex["HR_REST_JSON_RESULT"] = JsonConvert.SerializeObject(payload,
                new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver(), NullValueHandling = NullValueHandling.Include });
        }

        /// <summary>
        /// Round-trip "o" format of UTC time with invariant culture, so the text does not vary with
        /// the machine's locale.
        /// </summary>
        string HrRestIsoNow()
        {
            return DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null rather than failing when the instrument is offline, has no temperature
        /// control or gives a non-finite reading, and also when reading throws, so a snapshot can
        /// still be built.
        /// </summary>
        double? HrRestTryReadCurrentTemperatureCelsius()
        {
            try
            {
                if (!IsOnline)
                    return null;
                var temp = TemperatureControlInternal;
                if (temp == null)
                    return null;
                var t = temp.CurrentTemperature;
                if (double.IsNaN(t) || double.IsInfinity(t))
                    return null;
                return t;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only three states get their own name; every other RunState, including Stopping,
        /// collapses to "busy".
        /// </summary>
        string HrRestMapInstrumentState()
        {
            if (RunState == RunState.Offline)
                return "offline";
            if (RunState == RunState.Idle)
                return "idle";
            if (RunState == RunState.Testing)
                return "testing";
            return "busy";
        }

        /// <summary>
        /// Anything except Idle and Offline counts as busy, so Testing is busy too.
        /// </summary>
        bool HrRestInstrumentBusy()
        {
            return RunState != RunState.Idle && RunState != RunState.Offline;
        }

        /// <summary>
        /// Depends on the enum's declared order: "and" binds tighter than "or", so this is true
        /// within Testing..Stopping or within Sweeping..Analyzing, both inclusive. Reordering
        /// RunState members would change the result.
        /// </summary>
        bool HrRestIsProcedureOrTestActive()
        {
            var state = RunState;
            return state is >= RunState.Testing and <= RunState.Stopping or >= RunState.Sweeping and <= RunState.Analyzing;
        }

        /// <summary>
        /// Leaves ex untouched and returns false when the instrument is idle or offline. Otherwise
        /// it writes one of two error codes, using the caller's message or a default, and returns
        /// true so the caller can stop. Example: RunState.Testing is busy and in range, so it gives
        /// PROCEDURE_RUNNING.
        /// </summary>
        bool HrRestTrySetInstrumentBusyConflict(Dictionary<string, object> ex, string busyMessage = null, string procedureMessage = null)
        {
            if (!HrRestInstrumentBusy())
                return false;
            if (HrRestIsProcedureOrTestActive())
            {
                ex["ErrorCode"] = "PROCEDURE_RUNNING";
                ex["ErrorMessage"] = procedureMessage ?? "A procedure or test is active; stop or complete before this command.";
            }
            else
            {
                ex["ErrorCode"] = "INSTRUMENT_BUSY";
                ex["ErrorMessage"] = busyMessage ?? "Instrument is busy.";
            }

            return true;
        }

        /// <summary>
        /// Does nothing for a no-error value, so callers can pass any result. It prefers
        /// DisplayText and falls back to ToString when that is empty.
        /// </summary>
        static void HrRestApplyCommsError(Dictionary<string, object> ex, ActualCommsError err)
        {
            if (err.IsNoError)
                return;
            ex["ErrorCode"] = "COMMUNICATION_ERROR";
            ex["ErrorMessage"] = !string.IsNullOrEmpty(err.DisplayText) ? err.DisplayText : err.ToString();
        }

        /// <summary>
        /// Wire form is the lower-cased enum name, for example MotorMode.Auto becomes "auto".
        /// </summary>
        static string HrRestMotorModeToWire(MotorMode mode)
        {
            return mode.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Compares against enum names only, ignoring case, so "AUTO" parses but a numeric string
        /// such as "1" does not. The out value is Auto on failure.
        /// </summary>
        static bool HrRestTryParseMotorModeWire(string wire, out MotorMode mode)
        {
            mode = MotorMode.Auto;
            if (string.IsNullOrWhiteSpace(wire))
                return false;
            foreach (MotorMode m in Enum.GetValues(typeof(MotorMode)))
            {
                if (string.Equals(m.ToString(), wire, StringComparison.OrdinalIgnoreCase))
                {
                    mode = m;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The scalar is read as a double, so it is rounded and clamped to 0..3 before the cast.
        /// Example: 2.6 gives 3, -1 gives 0 and 7.2 gives 3. With no motor control or no value it
        /// reports auto.
        /// </summary>
        string HrRestReadMotorModeWire()
        {
            if (MotorControlInternal != null
                && MotorControlInternal.TryGetNumericValue(ARScalarIds.ARMotorMode, out var m))
            {
                var mj = Math.Max(0, Math.Min(3, (int)Math.Round(m)));
                return HrRestMotorModeToWire((MotorMode)mj);
            }

            return HrRestMotorModeToWire(MotorMode.Auto);
        }

        /// <summary>
        /// Falls back to 1e-6 when the options are missing, the tolerance is zero or negative, or
        /// reading them throws. Example: a configured 0 gives 1e-6.
        /// </summary>
        double HrRestGetVelocityWaitTolerance()
        {
            try
            {
                var tol = (double)(ExperimentOptionsInternal?.ConditioningOptions?.VelocityWaitTolerance ?? 1e-6);
                return tol > 0.0 ? tol : 1e-6;
            }
            catch
            {
                return 1e-6;
            }
        }

        /// <summary>
        /// The out value is 0 whenever the result is false; a finite reading is truncated toward
        /// zero by the int cast.
        /// </summary>
        bool HrRestTryReadMotorState(out int motorState)
        {
            motorState = 0;
            if (MotorControlInternal == null)
                return false;
            if (!MotorControlInternal.TryGetNumericValue(ARScalarIds.ARMotorState, out var value))
                return false;
            if (double.IsNaN(value) || double.IsInfinity(value))
                return false;
            motorState = (int)value;
            return true;
        }

        bool HrRestIsMotorInSpeedOrPositionControl()
        {
            // Tests only bit 0 of the motor state; an unreadable state counts as not set.
            return HrRestTryReadMotorState(out var motorState) && (motorState & 1) != 0;
        }

        bool HrRestIsRotationMotionSettled()
        {
            // With no motor the velocity reads as 0; a non-finite velocity counts as settled, so a
            // bad reading cannot keep motion pending.
            var velocity = MotorControlInternal?.CurrentVelocity ?? 0.0;
            if (double.IsNaN(velocity) || double.IsInfinity(velocity))
                return true;
            var tol = HrRestGetVelocityWaitTolerance();
            // For VelocitySettling, settled means within tolerance of the armed target, e.g.
            // target 10 rad/s with tolerance 1e-6 needs |v - 10| <= 1e-6.
            if (_hrRestRotationMotionKind == HrRestRotationMotionKind.VelocitySettling)
                return Math.Abs(velocity - _hrRestRotationVelocityTarget) <= tol;
            // For other kinds the axis must be nearly stopped and bit 0 of the motor state must be
            // clear.
            if (Math.Abs(velocity) > tol)
                return false;
            return !HrRestIsMotorInSpeedOrPositionControl();
        }

        bool HrRestIsLiveRotationAxisMotion()
        {
            // While a move is armed, its kind decides what counts as motion; otherwise raw speed
            // above tolerance or bit 0 of the motor state counts as live motion.
            if (_hrRestRotationMotionKind != HrRestRotationMotionKind.None)
                return !HrRestIsRotationMotionSettled();

            var velocity = MotorControlInternal?.CurrentVelocity ?? 0.0;
            // A non-finite velocity skips the speed test and falls through to the motor-state bit.
            if (!double.IsNaN(velocity) && !double.IsInfinity(velocity) && Math.Abs(velocity) > HrRestGetVelocityWaitTolerance())
                return true;

            return HrRestIsMotorInSpeedOrPositionControl();
        }

        /// <summary>
        /// Records kind, target and arm time and resets the activity flag;
        /// HrRestUpdateRotationMotionPending uses these for its timeouts.
        /// </summary>
        void HrRestArmRotationMotionPending(HrRestRotationMotionKind kind, double velocityTargetRadPerSec = 0.0)
        {
            _hrRestRotationMotionKind = kind;
            _hrRestRotationVelocityTarget = velocityTargetRadPerSec;
            _hrRestRotationMotionSawActivity = false;
            _hrRestRotationMotionArmedUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Target and arm time are left as they are, because only the kind decides whether motion
        /// is pending.
        /// </summary>
        void HrRestClearRotationMotionPending()
        {
            _hrRestRotationMotionKind = HrRestRotationMotionKind.None;
            _hrRestRotationMotionSawActivity = false;
        }

        bool HrRestIsRotationMotionPending()
        {
            return _hrRestRotationMotionKind != HrRestRotationMotionKind.None;
        }

        /// <summary>
        /// Marks slot motion pending only when the reported encoder slot differs from
        /// DefaultOscillatoryMapSlotNumber, so a go-home that starts on that slot is not reported
        /// as moving.
        /// </summary>
        void HrRestArmSlotMotionAfterGoHome()
        {
            _hrRestSlotMotionTarget = DefaultOscillatoryMapSlotNumber;
            _hrRestSlotMotionPending = HrRestGetReportedEncoderSlot() != _hrRestSlotMotionTarget;
        }

        /// <summary>
        /// Runs only when polled, so activity is noticed only at the moments the state is queried.
        /// </summary>
        void HrRestUpdateRotationMotionPending()
        {
            if (!HrRestIsRotationMotionPending())
                return;

            var elapsed = DateTime.UtcNow - _hrRestRotationMotionArmedUtc;
            // Settledness is read twice; the second read uses fresh motor values.
            if (!HrRestIsRotationMotionSettled())
                _hrRestRotationMotionSawActivity = true;

            var settled = HrRestIsRotationMotionSettled();
            // A velocity-settling move clears as soon as it reaches the target, or after a 120 s
            // timeout.
            if (_hrRestRotationMotionKind == HrRestRotationMotionKind.VelocitySettling)
            {
                if (settled)
                    HrRestClearRotationMotionPending();
                else if (elapsed.TotalSeconds >= 120.0)
                    HrRestClearRotationMotionPending();
                return;
            }

            // Other moves clear once activity was seen and the axis is settled. They also clear
            // when settled and 2 s have passed without seeing activity, which covers moves that
            // finish before the first poll, and after 120 s in any case. Example: armed at 0 s and
            // settled with no activity, a poll at 0.5 s keeps it pending and a poll at 2.1 s
            // clears it.
            if (_hrRestRotationMotionSawActivity && settled)
                HrRestClearRotationMotionPending();
            else if (settled && elapsed.TotalSeconds >= 2.0)
                HrRestClearRotationMotionPending();
            else if (elapsed.TotalSeconds >= 120.0)
                HrRestClearRotationMotionPending();
        }

        string HrRestGetRotationSubsectionStateWire()
        {
            // Updating first lets a finished move clear before the state is chosen; busy outranks
            // moving.
            HrRestUpdateRotationMotionPending();
            if (HrRestInstrumentBusy())
                return "busy";
            if (HrRestIsRotationMotionPending() || _hrRestSlotMotionPending || HrRestIsLiveRotationAxisMotion())
                return "moving";
            return "idle";
        }

        object HrRestBuildRotationStatusSnapshot()
        {
            // One timestamp is shared by all three readings, so they appear simultaneous; with no
            // motor the readings are 0 and spindleLocked is false rather than null.
            var ts = HrRestIsoNow();
            var motor = MotorControlInternal;
            var velocity = motor?.CurrentVelocity ?? 0.0;
            var torque = motor?.CurrentTorque ?? 0.0;
            var displacement = motor?.CurrentDisplacement ?? 0.0;
            var locked = motor?.SpindleLocked ?? false;
            return new
            {
                angularVelocity = new { value = velocity, unit = "rad/s", timestamp = ts },
                torque = new { value = torque, unit = "N.m", timestamp = ts },
                angularDisplacement = new { value = displacement, unit = "rad", timestamp = ts },
                mode = HrRestReadMotorModeWire(),
                spindleLocked = locked,
                state = HrRestGetRotationSubsectionStateWire(),
            };
        }

        /// <summary>
        /// Units match case-insensitively. Example: 1e5 dyne gives 1 N and 100 g gives 0.980665 N,
        /// using 0.00980665 N per gram-force. Missing value, missing unit or any other unit fails
        /// with 0.
        /// </summary>
        static bool HrRestTryParseForceMeasurementInput(Newtonsoft.Json.Linq.JToken token, out double newtons)
        {
            newtons = 0.0;
            if (token == null)
                return false;
            var unit = token["unit"]?.Value<string>();
            var val = token["value"]?.Value<double?>();
            if (!val.HasValue || string.IsNullOrWhiteSpace(unit))
                return false;
            if (string.Equals(unit, "N", StringComparison.OrdinalIgnoreCase))
            {
                newtons = val.Value;
                return true;
            }

            if (string.Equals(unit, "dyne", StringComparison.OrdinalIgnoreCase))
            {
                newtons = val.Value * 1e-5;
                return true;
            }

            if (string.Equals(unit, "g", StringComparison.OrdinalIgnoreCase))
            {
                newtons = val.Value * 0.00980665;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only mm and um are accepted. Example: 250 um gives 0.00025 m; "m" or "cm" fails.
        /// </summary>
        static bool HrRestTryParseLengthMeasurementInputToMeters(Newtonsoft.Json.Linq.JToken token, out double meters)
        {
            meters = 0.0;
            if (token == null)
                return false;
            var unit = token["unit"]?.Value<string>();
            var val = token["value"]?.Value<double?>();
            if (!val.HasValue || string.IsNullOrWhiteSpace(unit))
                return false;
            if (string.Equals(unit, "mm", StringComparison.OrdinalIgnoreCase))
            {
                meters = val.Value / 1000.0;
                return true;
            }

            if (string.Equals(unit, "um", StringComparison.OrdinalIgnoreCase))
            {
                meters = val.Value / 1000000.0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A missing or blank direction succeeds as Compression; only non-empty unrecognised text
        /// fails. HrRestApplyNormalForceConfiguration therefore checks the raw text first to make
        /// direction required.
        /// </summary>
        static bool HrRestTryParseTensionOrCompression(Newtonsoft.Json.Linq.JToken jo, out TensionOrCompression tensionOrCompression)
        {
            tensionOrCompression = TensionOrCompression.Compression;
            var wire = jo?["direction"]?.Value<string>();
            if (string.IsNullOrWhiteSpace(wire))
                return true;
            if (string.Equals(wire, "tension", StringComparison.OrdinalIgnoreCase))
            {
                tensionOrCompression = TensionOrCompression.Tension;
                return true;
            }

            if (string.Equals(wire, "compression", StringComparison.OrdinalIgnoreCase))
            {
                tensionOrCompression = TensionOrCompression.Compression;
                return true;
            }

            return false;
        }

        /// <summary>Converts absolute gap window (min/max) into magnitudes (down/up) relative to the current instrument gap.</summary>
        bool HrRestTryComputeGapChangeLimitsFromRange(Newtonsoft.Json.Linq.JObject jo, out double gapChangeDownM, out double gapChangeUpM)
        {
            // Default of 1e-3 m (1 mm) each way, used when neither the range nor the last-set
            // values give usable limits.
            gapChangeDownM = 1e-3;
            gapChangeUpM = 1e-3;
            var gapRange = jo["gapRange"] as Newtonsoft.Json.Linq.JObject;
            if (gapRange == null)
            {
                // Without gapRange the limits come from the last-set normal force when that read
                // is error-free and finite; the result is true either way.
                var le = GapControlInternal.GetLastSetNormalForce(out _, out _, out var dn, out var up, out _);
                if (le.IsNoError && !double.IsNaN(dn) && !double.IsNaN(up))
                {
                    gapChangeDownM = dn;
                    gapChangeUpM = up;
                }

                return true;
            }

            // Any range, even an empty object, needs a valid current gap; a failed read rejects
            // the request.
            var gapRead = GapControlBackground.ReadGap((CommsRequestFlags)2);
            if (!gapRead.CommsError.IsNoError || !gapRead.Value.IsGapValid || double.IsNaN(gapRead.Value.InstrumentGap))
                return false;
            var gapAbs = gapRead.Value.InstrumentGap;
            var hasMin = gapRange["min"] != null;
            var hasMax = gapRange["max"] != null;
            double minAbsM = 0, maxAbsM = 0;
            if (hasMin && !HrRestTryParseLengthMeasurementInputToMeters(gapRange["min"], out minAbsM))
                return false;
            if (hasMax && !HrRestTryParseLengthMeasurementInputToMeters(gapRange["max"], out maxAbsM))
                return false;
            // Only an inverted window is rejected when both bounds are given; a bound given alone
            // leaves the other side at its 1 mm default.
            if (hasMin && hasMax && minAbsM > maxAbsM)
                return false;
            // Limits are distances from the current gap, clamped at zero. Example: gap 1.0 mm, min
            // 0.8 mm and max 1.5 mm give down 0.2 mm and up 0.5 mm; with a 2.0 mm gap and a 1.5 mm
            // max, up becomes 0.
            if (hasMin)
                gapChangeDownM = Math.Max(0.0, gapAbs - minAbsM);
            if (hasMax)
                gapChangeUpM = Math.Max(0.0, maxAbsM - gapAbs);
            // An empty gapRange object falls back to the last-set limits, like the no-range case.
            if (!hasMin && !hasMax)
            {
                var le = GapControlInternal.GetLastSetNormalForce(out _, out _, out var dn, out var up, out _);
                if (le.IsNoError && !double.IsNaN(dn) && !double.IsNaN(up))
                {
                    gapChangeDownM = dn;
                    gapChangeUpM = up;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true on every path, including errors, which are reported in ex. Direction is
        /// optional here and defaults to compression, and the gap limits may come from gapRange or
        /// from the last-set values.
        /// </summary>
        bool HrRestApplyNormalForceSetpoint(Dictionary<string, object> ex, string body, bool echoBodyAsJsonResult)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            if (!HasNormalForceTransducer)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
                return true;
            }

            Newtonsoft.Json.Linq.JObject jo;
            try
            {
                jo = Newtonsoft.Json.Linq.JObject.Parse(body);
            }
            catch
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Invalid JSON.";
                return true;
            }

            if (!HrRestTryParseForceMeasurementInput(jo["force"], out var force))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "force requires value and unit (\"dyne\", \"N\", or \"g\").";
                return true;
            }

            if (!HrRestTryParseForceMeasurementInput(jo["tolerance"], out var tolerance))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "tolerance requires value and unit (\"dyne\", \"N\", or \"g\").";
                return true;
            }

            if (!HrRestTryParseTensionOrCompression(jo, out var tc))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "direction must be \"tension\" or \"compression\".";
                return true;
            }

            if (!HrRestTryComputeGapChangeLimitsFromRange(jo, out var downM, out var upM))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "gapRange requires valid min/max (mm or um) consistent with current gap.";
                return true;
            }

            // This path always uses ReturnToWindow; the configuration call below builds its
            // options from the request instead.
            var err = GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce, tc, force, tolerance, downM, upM, ControlNormalForceOptions.ReturnToWindow, (CommsRequestFlags)2);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }

            // The echo is the parsed request as sent, not the converted SI values or the derived
            // gap limits.
            if (echoBodyAsJsonResult)
                HrRestSetJson(ex, jo);
            return true;
        }

        /// <summary>
        /// Maps "window" to true and "initialValue" to false, ignoring case; blank or other text
        /// fails, which makes returnTo required.
        /// </summary>
        static bool HrRestTryParseReturnToWire(string wire, out bool useReturnToWindow)
        {
            useReturnToWindow = false;
            if (string.IsNullOrWhiteSpace(wire))
                return false;
            if (string.Equals(wire, "window", StringComparison.OrdinalIgnoreCase))
            {
                useReturnToWindow = true;
                return true;
            }

            if (string.Equals(wire, "initialValue", StringComparison.OrdinalIgnoreCase))
            {
                useReturnToWindow = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true on every path and reports failures in ex. Unlike the setpoint call,
        /// direction, setInitialValue, both maxGapChange sides and returnTo are all required.
        /// </summary>
        bool HrRestApplyNormalForceConfiguration(Dictionary<string, object> ex, string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            if (!HasNormalForceTransducer)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
                return true;
            }

            Newtonsoft.Json.Linq.JObject jo;
            try
            {
                jo = Newtonsoft.Json.Linq.JObject.Parse(body);
            }
            catch
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Invalid JSON.";
                return true;
            }

            var dirWire = jo["direction"]?.Value<string>();
            // The raw text is checked first because the parser accepts a missing direction as
            // compression.
            if (string.IsNullOrWhiteSpace(dirWire) || !HrRestTryParseTensionOrCompression(jo, out var tc))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "direction must be \"tension\" or \"compression\".";
                return true;
            }

            var setInitial = jo["setInitialValue"];
            if (setInitial == null || setInitial.Type == Newtonsoft.Json.Linq.JTokenType.Null)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "setInitialValue is required.";
                return true;
            }

            var applyForceNow = setInitial.Value<bool>();

            var maxGapChange = jo["maxGapChange"] as Newtonsoft.Json.Linq.JObject;
            if (maxGapChange == null || maxGapChange["up"] == null || maxGapChange["down"] == null)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "maxGapChange.up and maxGapChange.down are required.";
                return true;
            }

            if (!HrRestTryParseLengthMeasurementInputToMeters(maxGapChange["up"], out var gapChangeUpM))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "maxGapChange.up requires value and unit (\"mm\" or \"um\").";
                return true;
            }

            if (!HrRestTryParseLengthMeasurementInputToMeters(maxGapChange["down"], out var gapChangeDownM))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "maxGapChange.down requires value and unit (\"mm\" or \"um\").";
                return true;
            }

            var returnToWire = jo["returnTo"]?.Value<string>();
            if (!HrRestTryParseReturnToWire(returnToWire, out var useReturnToWindow))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "returnTo must be \"window\" or \"initialValue\".";
                return true;
            }

            double force;
            double tolerance;
            // When setInitialValue is true, force and sensitivity must be supplied, and
            // sensitivity becomes the tolerance sent to the instrument.
            if (applyForceNow)
            {
                if (!HrRestTryParseForceMeasurementInput(jo["force"], out force))
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "force requires value and unit (\"dyne\", \"N\", or \"g\") when setInitialValue is true.";
                    return true;
                }

                if (!HrRestTryParseForceMeasurementInput(jo["sensitivity"], out tolerance))
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "sensitivity requires value and unit (\"dyne\", \"N\", or \"g\") when setInitialValue is true.";
                    return true;
                }
            }
            else
            {
                // Otherwise the targets are reused from the last normal-force command; if none are
                // readable the request fails and asks the client to supply them.
                var leR = GapControlInternal.GetLastSetNormalForce(out var ft, out var fs, out _, out _, out _);
                if (!(leR.IsNoError && !double.IsNaN(ft) && !double.IsNaN(fs)))
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "No prior normal-force targets are available; enable setInitialValue and supply force/sensitivity.";
                    return true;
                }

                // The sign is dropped, so the direction sent comes only from tc.
                force = Math.Abs(ft);
                tolerance = fs;
            }

            // Options start empty; each flag is added only when its request field asks for it.
            var opts = default(ControlNormalForceOptions);
            if (applyForceNow)
                opts |= ControlNormalForceOptions.SetInitialValue;
            if (useReturnToWindow)
                opts |= ControlNormalForceOptions.ReturnToWindow;

            var err = GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce, tc, force, tolerance, gapChangeDownM, gapChangeUpM, opts, (CommsRequestFlags)2);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }

            // Echoes normalised values: direction is lower-cased from the validated text, and
            // maxGapChange returns the client's original tokens with their units rather than
            // meters.
            var tcWire = string.Equals(dirWire, "compression", StringComparison.OrdinalIgnoreCase) ? "compression" : "tension";
            var rtWire = useReturnToWindow ? "window" : "initialValue";
            var outJo = new Newtonsoft.Json.Linq.JObject
            {
                ["direction"] = tcWire,
                ["setInitialValue"] = applyForceNow,
                ["maxGapChange"] = new Newtonsoft.Json.Linq.JObject { ["up"] = maxGapChange["up"], ["down"] = maxGapChange["down"] },
                ["returnTo"] = rtWire,
            };
            // Force and sensitivity are echoed only when the client supplied them; reused prior
            // targets are not reported.
            if (applyForceNow)
            {
                outJo["force"] = jo["force"];
                outJo["sensitivity"] = jo["sensitivity"];
            }

            HrRestSetJson(ex, outJo);
            return true;
        }
    }
}
