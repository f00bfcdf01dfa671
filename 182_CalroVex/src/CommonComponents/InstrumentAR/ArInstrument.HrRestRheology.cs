/*
 * Builds JSON status objects and parses JSON request bodies for the Rest interface of an AR
 * instrument, covering normal force, rotation, bearing mode and the encoder slot. Status builders
 * read live values from the gap and motor controllers and wrap each one as a {value, unit,
 * timestamp} object, putting in zeros or leaving keys out when a read fails. Parsers turn request
 * measurements into SI values, check them against the instrument limits, and convert shear rate to
 * angular velocity using the current geometry and gap. HrRestBuildRotationalAxisStatus puts the
 * rotation sub-sections together. Shared state comes from the _hrRestSlotMotionPending,
 * _hrRestSlotMotionTarget and _hrRestRheologyStressMode fields.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using Newtonsoft.Json.Linq;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// AR instrument operations: Rest status and control helpers for force, bearing and kinematics.
    /// </summary>
    public partial class ArInstrument
    {
        /// <summary>
        /// Wraps a force in newtons as a {value, unit "N", timestamp} object. The value is passed
        /// through unchanged, so callers filter out NaN before calling.
        /// </summary>
        private object HrRestBuildForceTimedMeasurementNewtons(double valueNewtons)
        {
            // Each call takes its own timestamp, so measurements built within one status response
            // can carry slightly different times.
            string ts = this.HrRestIsoNow();
            return new
            {
                value = valueNewtons,
                unit = "N",
                timestamp = ts
            };
        }

        /// <summary>
        /// Converts metres to a millimetre timed measurement. NaN becomes 0 so the serialized value
        /// is always a number; for example 0.0015 m gives 1.5 mm.
        /// </summary>
        private object HrRestBuildLengthTimedMeasurementMillimeters(double meters)
        {
            string ts = this.HrRestIsoNow();
            double nonNaN = double.IsNaN(meters) ? 0.0 : meters;
            double mm = nonNaN * 1000.0;
            return new
            {
                value = mm,
                unit = "mm",
                timestamp = ts
            };
        }

        /// <summary>
        /// Builds the <c>normalForce</c> sub-section. Every timed value carries its own ISO-8601 timestamp;
        /// the last set parameters are only added when they could be read.
        /// </summary>
        private object HrRestBuildNormalForceSubsectionStatus()
        {
            // This timestamp is shared by currentNormalForce and its zero fallback. The optional
            // fields get their own timestamps from the helper.
            string ts = this.HrRestIsoNow();
            string mode = this.HrRestMapNormalForceModeWire();

            // NaN marks "no reading". Without a transducer, or when the controller reports NaN,
            // currentNormalForce is sent as 0 N rather than left out.
            double measuredForce = double.NaN;
            if (this.HasNormalForceTransducer)
                measuredForce = this.GapControlInternal.CurrentNormalForce;

            object measuredWire = double.IsNaN(measuredForce)
                ? new { value = 0.0, unit = "N", timestamp = ts }
                : (object)this.HrRestBuildForceTimedMeasurementNewtons(measuredForce);

            // A JObject is used so the optional keys below can be added only when their reads
            // succeed; a missing key means the value is unknown.
            var response = new JObject
            {
                ["currentNormalForce"] = JToken.FromObject(measuredWire),
                ["mode"] = mode
            };

            if (this.HasNormalForceTransducer)
            {
                double setpoint; double sens; double maxUp; double maxDown; int initialValueFlag;
                // The out arguments run maxDown then maxUp; swapping them would swap the up and
                // down entries of maxGapChange.
                var setNfError = this.GapControlInternal.GetLastSetNormalForce(out setpoint, out sens, out maxDown, out maxUp, out initialValueFlag);
                // The setpoint is sent as a magnitude and its sign goes into direction; for
                // example a stored -0.5 gives setpointForce 0.5 N and direction tension.
                if (setNfError.IsNoError && !double.IsNaN(setpoint))
                    response["setpointForce"] = JToken.FromObject(this.HrRestBuildForceTimedMeasurementNewtons(System.Math.Abs(setpoint)));
                if (setNfError.IsNoError)
                {
                    // A zero setpoint counts as compression, because only a strictly negative
                    // value maps to tension.
                    response["direction"] = (setpoint < 0.0) ? "tension" : "compression";
                    response["setInitialValue"] = (initialValueFlag != 0);
                    if (!double.IsNaN(sens))
                        response["sensitivity"] = JToken.FromObject(this.HrRestBuildForceTimedMeasurementNewtons(sens));
                    // maxGapChange is all or nothing: both limits must be numbers. The stored
                    // metre values are reported in millimetres.
                    if (!double.IsNaN(maxDown) && !double.IsNaN(maxUp))
                    {
                        response["maxGapChange"] = new JObject
                        {
                            ["up"] = JToken.FromObject(this.HrRestBuildLengthTimedMeasurementMillimeters(maxUp)),
                            ["down"] = JToken.FromObject(this.HrRestBuildLengthTimedMeasurementMillimeters(maxDown))
                        };
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Re-commits the last set normal-force parameters, deriving the direction from the sign of the
        /// stored setpoint. Errors are recorded in <paramref name="ex"/>; always returns <c>true</c>.
        /// </summary>
        private bool HrRestReapplyLastNormalForceControl(Dictionary<string, object> ex)
        {
            // Nothing is sent to the instrument in this case. The method returns true on every
            // path, so the caller must read the outcome from the ErrorCode entries in ex.
            if (!this.HasNormalForceTransducer)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
                return true;
            }

            double setpoint;
            double sens;
            double maxDown;
            double maxUp;
            int initialValueFlag;
            // The last set values come from GapControlInternal and the command goes out through
            // GapControlBackground. A failed read stops before any command is sent.
            var readError = this.GapControlInternal.GetLastSetNormalForce(out setpoint, out sens, out maxDown, out maxUp, out initialValueFlag);
            if (!readError.IsNoError)
            {
                HrRestApplyCommsError(ex, readError);
                return true;
            }

            // Uses the same sign rule as the status report; for example a stored setpoint of -2.0
            // is resent as Tension with magnitude 2.0.
            TensionOrCompression direction = (setpoint < 0.0) ? TensionOrCompression.Tension : TensionOrCompression.Compression;
            double magnitude = System.Math.Abs(setpoint);

            // Resends the stored sensitivity and gap-change limits unchanged as a new force, with
            // the options that return to the window and to the air-bearing window.
            var commsError = this.GapControlBackground.SendNormalForceControl(
                AutoTensionMode.SetNewForce,
                direction,
                magnitude,
                sens,
                maxDown,
                maxUp,
                ControlNormalForceOptions.ReturnToWindow,
                CommsRequestFlags.ReturnToAirBearingWindow);

            // On success ex is left untouched, so an empty dictionary means the command was
            // accepted.
            if (!commsError.IsNoError)
                HrRestApplyCommsError(ex, commsError);

            return true;
        }

        /// <summary>
        /// Maps the current <c>normalForce</c> controller state to a JSON mode wire string:
        /// off when there is no transducer, the state cannot be read or the controller is inactive;
        /// autoTension or autoCompression when active while running; monitor when active otherwise.
        /// </summary>
        private string HrRestMapNormalForceModeWire()
        {
            if (!this.HasNormalForceTransducer)
                return "off";

            // A comms failure is reported as "off" rather than raised, so building the status can
            // carry on.
            var activeReply = this.GapControlBackground.IsControlNormalForceActive(CommsRequestFlags.NoFlags);
            if (!activeReply.CommsError.IsNoError)
                return "off";

            if (!activeReply.Value)
                return "off";

            // Only a running instrument reports an auto mode. An active controller while the
            // instrument is not running is reported as "monitor".
            if (this.RunState == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState.Running)
            {
                // The reported direction follows the last set control type.
                var lastSetDirection = this.GapControlInternal.NormalForceControlTensionOrCompression;
                return lastSetDirection == TensionOrCompression.Tension
                    ? "autoTension"
                    : "autoCompression";
            }

            return "monitor";
        }

        /// <summary>
        /// Matches the whole mode name case-insensitively without trimming, so "ControlledStress"
        /// matches but " controlledStress" does not.
        /// </summary>
        private static bool HrRestIsControlledStress(string mode)
        {
            return string.Equals(mode, "controlledStress", StringComparison.OrdinalIgnoreCase);
        }

        private static bool HrRestIsControlledStrain(string mode)
        {
            return string.Equals(mode, "controlledStrain", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Strain magnitude vs <see cref="RheologyLimitID.Strain"/>.</summary>
        private bool HrRestValidateStrainRange(double strain, out string error)
        {
            // With no limits table every value is accepted.
            error = null;
            if (this.Limits == null)
                return true;

            double mn;
            double mx;
            // Reads the LoError and HiError bounds; a bound that comes back as NaN is skipped. The
            // magnitude is compared, so the sign is ignored: with a minimum of 1e-5, a strain of
            // -2e-6 fails as below the minimum.
            this.Limits.GetLimit(RheologyLimitID.Strain, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.LoError, out mn);
            this.Limits.GetLimit(RheologyLimitID.Strain, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.HiError, out mx);

            if (!double.IsNaN(mn) && System.Math.Abs(strain) < mn)
            {
                error = string.Format("Strain magnitude {0:G5} is below minimum {1:G5}.", System.Math.Abs(strain), mn);
                return false;
            }
            if (!double.IsNaN(mx) && System.Math.Abs(strain) > mx)
            {
                error = string.Format("Strain magnitude {0:G5} exceeds maximum {1:G5}.", System.Math.Abs(strain), mx);
                return false;
            }
            return true;
        }

        /// <summary>Shear rate (1/s) vs <see cref="RheologyLimitID.StdyRate"/>.</summary>
        private bool HrRestValidateShearRateRange(double shearRatePerSec, out string error)
        {
            // Same pattern as the strain check, applied to steady shear rate in 1/s. With no
            // limits table every value is accepted.
            error = null;
            if (this.Limits == null)
                return true;

            double mn;
            double mx;
            // With a HiError bound of 100, a shear rate of -150 1/s fails because its magnitude
            // 150 exceeds the bound.
            this.Limits.GetLimit(RheologyLimitID.StdyRate, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.LoError, out mn);
            this.Limits.GetLimit(RheologyLimitID.StdyRate, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.HiError, out mx);

            if (!double.IsNaN(mn) && System.Math.Abs(shearRatePerSec) < mn)
            {
                error = string.Format("Shear rate magnitude {0:G5} 1/s is below minimum {1:G5} 1/s.", System.Math.Abs(shearRatePerSec), mn);
                return false;
            }
            if (!double.IsNaN(mx) && System.Math.Abs(shearRatePerSec) > mx)
            {
                error = string.Format("Shear rate magnitude {0:G5} 1/s exceeds maximum {1:G5} 1/s.", System.Math.Abs(shearRatePerSec), mx);
                return false;
            }
            return true;
        }

        /// <summary>Strain percent (%) vs <see cref="RheologyLimitID.StrainPercent"/>.</summary>
        private bool HrRestValidateStrainPercentRange(double strainPercent, out string error)
        {
            // Same pattern as the strain check, using the StrainPercent limit, which is in
            // percent, not as a fraction.
            error = null;
            if (this.Limits == null)
                return true;

            double mn;
            double mx;
            this.Limits.GetLimit(RheologyLimitID.StrainPercent, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.LoError, out mn);
            this.Limits.GetLimit(RheologyLimitID.StrainPercent, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck.HiError, out mx);

            if (!double.IsNaN(mn) && System.Math.Abs(strainPercent) < mn)
            {
                error = string.Format("Strain percent magnitude {0:G5}% is below minimum {1:G5}%.", System.Math.Abs(strainPercent), mn);
                return false;
            }
            if (!double.IsNaN(mx) && System.Math.Abs(strainPercent) > mx)
            {
                error = string.Format("Strain percent magnitude {0:G5}% exceeds maximum {1:G5}%.", System.Math.Abs(strainPercent), mx);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared reader for {value, unit} objects. It returns false for a null token, JSON null, a
        /// missing or null value, or a blank unit. The unit may already be set even when it returns
        /// false.
        /// </summary>
        private static bool HrRestTryParseMeasurementValueAndUnit(JToken token, out double value, out string unit)
        {
            value = 0;
            unit = null;
            if (token == null || token.Type == JTokenType.Null)
                return false;

            var unitToken = token["unit"];
            unit = unitToken == null ? null : unitToken.Value<string>();
            var valToken = token["value"];
            double? maybeValue = valToken == null ? (double?)null : valToken.Value<double?>();
            if (!maybeValue.HasValue || string.IsNullOrWhiteSpace(unit))
                return false;

            value = maybeValue.Value;
            return true;
        }

        private static bool HrRestTryParseTorqueToNewtonMeters(JToken token, out double torqueNm, out string error)
        {
            torqueNm = 0;
            error = null;
            // A missing value and a missing unit give the same message.
            if (!HrRestTryParseMeasurementValueAndUnit(token, out double v, out string u))
            {
                error = "torque requires value and a supported unit.";
                return false;
            }

            // Torque units are compared as given, case-insensitively and without trimming, so "
            // N.m" with a leading space is rejected.
            if (string.Equals(u, "N.m", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(u, "N·m", StringComparison.OrdinalIgnoreCase))
            {
                torqueNm = v;
                return true;
            }
            if (string.Equals(u, "uN.m", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(u, "\u00b5N.m", StringComparison.OrdinalIgnoreCase))
            {
                // Both the ASCII "u" and the micro sign are accepted for micro; 250 uN.m gives
                // 2.5e-4 N·m.
                torqueNm = v * 1e-6;
                return true;
            }
            if (string.Equals(u, "dyne.cm", StringComparison.OrdinalIgnoreCase))
            {
                // One dyne-centimetre is 1e-5 N times 0.01 m, which is 1e-7 N·m; for example 5000
                // dyne.cm gives 5e-4 N·m.
                torqueNm = v * 1e-7;
                return true;
            }
            if (string.Equals(u, "g.cm", StringComparison.OrdinalIgnoreCase))
            {
                // One gram-force is 9.80665e-3 N, and times 0.01 m that gives 9.80665e-5 N·m per
                // g.cm.
                torqueNm = v * 9.80665e-5;
                return true;
            }

            error = "Unsupported torque unit.";
            return false;
        }

        private static bool HrRestTryParseStressToPascals(JToken token, out double stressPa, out string error)
        {
            stressPa = 0;
            error = null;
            if (!HrRestTryParseMeasurementValueAndUnit(token, out double v, out string u))
            {
                error = "stress requires value and a supported unit.";
                return false;
            }

            // Unlike torque, the stress unit is trimmed, so " kPa " is accepted. u is not null
            // here because the reader rejects blank units.
            string un = u.Trim();
            if (string.Equals(un, "Pa", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v;
                return true;
            }
            if (string.Equals(un, "kPa", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 1000.0;
                return true;
            }
            if (string.Equals(un, "MPa", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 1.0e6;
                return true;
            }
            if (string.Equals(un, "GPa", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 1.0e9;
                return true;
            }
            if (string.Equals(un, "psi", StringComparison.OrdinalIgnoreCase))
            {
                // One psi is about 6894.757 Pa; kpsi and Mpsi below scale this by 1e3 and 1e6, so
                // 2 kpsi gives about 1.379e7 Pa.
                stressPa = v * 6894.757293168362;
                return true;
            }
            if (string.Equals(un, "kpsi", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 6.894757293168361e6;
                return true;
            }
            if (string.Equals(un, "Mpsi", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 6.894757293168361e9;
                return true;
            }
            if (string.Equals(un, "dyne/cm^2", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(un, "dyn/cm^2", StringComparison.OrdinalIgnoreCase))
            {
                // One dyne/cm² is 0.1 Pa, so the Mdyne form gives 1e5 Pa per unit.
                stressPa = v * 0.1;
                return true;
            }
            if (string.Equals(un, "Mdyne/cm^2", StringComparison.OrdinalIgnoreCase))
            {
                stressPa = v * 0.1 * 1e6;
                return true;
            }

            error = "Unsupported stress unit.";
            return false;
        }

        /// <summary>
        /// Parses a rotation velocity body, <c>{"velocity":{"value":0.0,"unit":"rad/s"}}</c> or
        /// <c>{"shearRate":{"value":0.0,"unit":"1/s"}}</c>. Exactly one of <c>velocity</c>/<c>shearRate</c> must be present.
        /// </summary>
        private bool HrRestTryParseRotationVelocityBody(string body, out double velocityRadPerSec, out string error)
        {
            velocityRadPerSec = 0;
            error = null;
            if (string.IsNullOrWhiteSpace(body))
            {
                error = "Request body is required.";
                return false;
            }

            // JObject.Parse throws on malformed JSON or a root that is not an object, so such
            // input reaches the caller as an exception rather than a false return.
            var jroot = JObject.Parse(body);
            bool hasVel = jroot["velocity"] != null && jroot["velocity"].Type != JTokenType.Null;
            bool hasShear = jroot["shearRate"] != null && jroot["shearRate"].Type != JTokenType.Null;
            // Both present and both absent are rejected alike. A key set to JSON null counts as
            // absent.
            if (hasVel == hasShear)
            {
                error = "Send exactly one of velocity or shearRate.";
                return false;
            }

            if (hasVel)
            {
                if (!HrRestTryParseMeasurementValueAndUnit(jroot["velocity"], out double v, out string u))
                {
                    error = "velocity requires value and unit.";
                    return false;
                }
                // A velocity in rad/s is returned as given, with no limit check in this method.
                if (!string.Equals(u, "rad/s", StringComparison.OrdinalIgnoreCase))
                {
                    error = "velocity unit must be \"rad/s\".";
                    return false;
                }
                velocityRadPerSec = v;
                return true;
            }

            if (!HrRestTryParseMeasurementValueAndUnit(jroot["shearRate"], out double sr, out string u2))
            {
                error = "shearRate requires value and unit.";
                return false;
            }
            bool perSec = string.Equals(u2, "1/s", StringComparison.OrdinalIgnoreCase);
            bool perMin = string.Equals(u2, "1/min", StringComparison.OrdinalIgnoreCase);
            if (!perSec && !perMin)
            {
                error = "shearRate unit must be \"1/s\" or \"1/min\".";
                return false;
            }
            // A per-minute rate is turned into per-second before validation; for example 120 1/min
            // becomes 2 1/s.
            if (perMin) sr /= 60.0;

            // Shear-rate range is checked before conversion.
            if (!this.HrRestValidateShearRateRange(sr, out error))
                return false;

            // A missing gap controller gives InvalidGap, which selects the conversion overload
            // that does not take a gap.
            var gap = this.GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
            if (this.CurrentGeometry == null)
            {
                error = "No active geometry; cannot convert shear rate to angular velocity.";
                return false;
            }

            // A valid gap selects the gap-aware conversion overload; otherwise the overload that
            // takes only the instrument is used.
            double velocity = gap.IsGapValid
                ? ArInstrumentConversion.ShearRateToVelocity(sr, gap, this)
                : ArInstrumentConversion.ShearRateToVelocity(sr, this);

            // Infinite and NaN results are turned into an error here so they never reach the
            // caller as a velocity.
            if (double.IsNaN(velocity) || double.IsInfinity(velocity))
            {
                error = "Shear rate could not be converted to angular velocity (check geometry and gap).";
                return false;
            }

            velocityRadPerSec = velocity;
            return true;
        }


        /// <summary>
        /// Maps the internal <see cref="BearingMode"/> to the wire string: Stiff→"locked", Soft→"unlocked".
        /// Instruments without bearing mode support, and any other mode, report "locked".
        /// </summary>
        private string HrRestMapBearingModeToWire(BearingMode mode)
        {
            // Instruments without bearing mode support report "locked" no matter what value is
            // passed in.
            if (!this.SupportsBearingMode)
                return "locked";

            switch (mode)
            {
                case BearingMode.Stiff:
                    return "locked";
                case BearingMode.Soft:
                    return "unlocked";
                default:
                    return "locked";
            }
        }

        /// <summary>
        /// Parses the bearing mode wire string into a <see cref="BearingMode"/>.
        /// Accepts "locked", "unlocked" and "on" (case-insensitive).
        /// </summary>
        private static bool HrRestTryParseBearingModeWire(string wire, out BearingMode mode, out string error)
        {
            // The mode stays Unknown on every failure path, so callers must check the return value
            // before using it.
            mode = BearingMode.Unknown;
            error = null;
            if (string.IsNullOrWhiteSpace(wire))
            {
                error = "mode is required.";
                return false;
            }

            if (string.Equals(wire, "locked", StringComparison.OrdinalIgnoreCase))
            {
                mode = BearingMode.Stiff;
                return true;
            }
            // "on" is an alias for "unlocked", and both map to Soft.
            if (string.Equals(wire, "unlocked", StringComparison.OrdinalIgnoreCase)
                || string.Equals(wire, "on", StringComparison.OrdinalIgnoreCase))
            {
                mode = BearingMode.Soft;
                return true;
            }

            error = "mode must be \"locked\", \"unlocked\", or \"on\".";
            return false;
        }

        /// <summary>
        /// Reports the current encoder-slot position number for Rest status (at least 1).
        /// </summary>
        private int HrRestGetReportedEncoderSlot()
        {
            // A slot number of zero or below is reported as 1; for example 0 gives 1 and 3 gives
            // 3.
            return System.Math.Max(1, this.OscillatoryMapSlotNumber);
        }

        /// <summary>Builds the <c>slot</c> sub-object for Rest status.</summary>
        private object HrRestBuildEncoderSlotSubsectionStatus()
        {
            int slot = this.HrRestGetReportedEncoderSlot();
            bool moving = false;
            // Reading status has a side effect: once the reported slot equals the pending target,
            // the pending flag is cleared and later reads report idle.
            if (this._hrRestSlotMotionPending)
            {
                if (slot == this._hrRestSlotMotionTarget)
                    this._hrRestSlotMotionPending = false;
                else
                    moving = true;
            }

            return new
            {
                number = slot,
                state = moving ? "moving" : "idle"
            };
        }

        /// <summary>
        /// Builds the <c>bearingState</c> sub-section.
        /// Instruments without bearing mode support always report locked.
        /// Returns "locked" on read failure.
        /// </summary>
        private object HrRestBuildBearingStateResponse()
        {
            // Falls back to "locked" both when bearing mode is not supported and when the read
            // fails, so status never shows a bearing error.
            if (!this.SupportsBearingMode)
                return new { mode = "locked" };

            BearingMode mode;
            var commsError = this.MotorControlBackground.ReadBearingMode(out mode);
            if (!commsError.IsNoError)
                return new { mode = "locked" };

            return new { mode = HrRestMapBearingModeToWire(mode) };
        }

        /// <summary>Builds the Rotational Status <c>rheology</c> sub-section.</summary>
        private object HrRestBuildRheologySubsectionStatus()
        {
            // One timestamp is shared by all three rheology values.
            string ts = this.HrRestIsoNow();
            // These zeros are sent whenever a read fails, no geometry is set, or a conversion
            // gives NaN or infinity.
            double measuredStrain = 0;
            double measuredShear = 0;
            double measuredTorque = 0;

            // The gap is read once and used for both the strain and the shear-rate conversion.
            GapValue gap = this.GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;

            double measuredDisplacement;
            // Converting displacement to strain needs the current geometry; without it strain
            // stays 0.
            if (this.MotorControlBackground.ReadDisplacement(out measuredDisplacement).IsNoError && this.CurrentGeometry != null)
            {
                double strain = gap.IsGapValid
                    ? ArInstrumentConversion.DisplacementToStrain(measuredDisplacement, gap, this)
                    : ArInstrumentConversion.DisplacementToStrain(measuredDisplacement, this);
                if (!double.IsNaN(strain) && !double.IsInfinity(strain))
                    measuredStrain = strain;
            }

            double measuredVelocity;
            // Shear rate is derived from the set velocity reading, using the same choice between
            // the gap and no-gap overloads.
            if (this.MotorControlBackground.ReadSetVelocity(out measuredVelocity).IsNoError && this.CurrentGeometry != null)
            {
                double shearRate = gap.IsGapValid
                    ? ArInstrumentConversion.VelocityToShearRate(measuredVelocity, gap, this)
                    : ArInstrumentConversion.VelocityToShearRate(measuredVelocity, this);
                if (!double.IsNaN(shearRate) && !double.IsInfinity(shearRate))
                    measuredShear = shearRate;
            }

            double torque;
            // The torque is sent unchanged in N.m under the shearStress key; it is not converted
            // to stress here.
            if (this.MotorControlBackground.ReadTorque(out torque).IsNoError && !double.IsNaN(torque) && !double.IsInfinity(torque))
                measuredTorque = torque;

            return new
            {
                stressMode = this._hrRestRheologyStressMode,
                strain = new { value = measuredStrain, unit = "1", timestamp = ts },
                shearRate = new { value = measuredShear, unit = "1/s", timestamp = ts },
                shearStress = new { value = measuredTorque, unit = "N.m", timestamp = ts }
            };
        }

        /// <summary>
        /// Builds the <c>rotationalAxis</c> status from the rotation snapshot, rheology, bearing state and slot sub-sections.
        /// </summary>
        private object HrRestBuildRotationalAxisStatus()
        {
            // Each sub-builder reads the instrument on its own, so the sections can come from
            // slightly different moments, and building the slot section may clear the pending
            // slot-motion flag.
            return new
            {
                rotationStatus = this.HrRestBuildRotationStatusSnapshot(),
                rheology = this.HrRestBuildRheologySubsectionStatus(),
                bearingState = this.HrRestBuildBearingStateResponse(),
                slot = this.HrRestBuildEncoderSlotSubsectionStatus()
            };
        }
    }
}
