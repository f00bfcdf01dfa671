/*
 * Turns REST segment definitions, which are dictionaries of loosely typed values looked up by key
 * without regard to case, into procedure segments. For each definition,
 * ApplyFromSegmentDefinitions reads the type, builds an instrument segment with
 * TryCreateElsaFenegment, converts it to a UI segment through
 * TestService.GetUiSegmentFromInstrument, lets ApplyThermalUiSegmentPostCreate set a start
 * temperature, and appends the result. Definitions without a string type, with an unknown type, or
 * that produce no UI segment are skipped without notice. A missing or null optional key leaves the
 * segment's own default; SelectGas is the only type that supplies a fallback value.
 */
using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Maps rest API segment type + sd into instrument segments and into the app <see cref="Segment"/> UI types.
    /// </summary>
    public static class RestApiThermalProcedureSegments
    {
        /// <summary>
        /// Maps Rest Abort Heat Flow sensor keywords to the abort target signal codes.
        /// Default: any heat flow channel (mW).
        /// </summary>
        public static uint ParseAbortHeatFlowSensorToSignal(string s)
        {
            // The input is trimmed and then matched case-sensitively, so " B " gives 3u while "b",
            // null or unknown text falls through to 8u, the same code as "AnyMw".
            switch (s?.Trim())
            {
                case "A": return 2u;
                case "B": return 3u;
                case "C": return 4u;
                case "AnyMw": return 8u;
                case "AllMw": return 9u;
                case "AnyWPerG": return 10u;
                case "AllWPerG": return 11u;
                default: return 8u;
            }
        }

        /// <summary>First value whose key matches <paramref name="key"/>, ignoring case.</summary>
        public static bool TryGetSegmentDefDictValue(
            Dictionary<string, object> sd,
            string key,
            out object value)
        {
            // This is a linear scan using OrdinalIgnoreCase, and the first matching key in
            // enumeration order wins. It returns true even when the stored value is null, which is
            // why every caller also checks for null.
            value = null;
            if (sd == null) return false;
            foreach (KeyValuePair<string, object> pair in sd)
            {
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    value = pair.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Single instrument segment; returns false for unknown type (caller may warn and skip).</summary>
        public static bool TryCreateElsaFenegment(
            Dictionary<string, object> sd,
            string type,
            out IMercurySegment instrumentSegment)
        {
            instrumentSegment = null;
            // Type names are compared without regard to case but are not trimmed here;
            // ApplyFromSegmentDefinitions trims them before calling.
            if (string.IsNullOrEmpty(type)) return false;

            if (string.Equals(type, "Equilibrate", StringComparison.OrdinalIgnoreCase))
            {
                MercuryEquilibrateSegment e = new MercuryEquilibrateSegment();
                if (TryGetSegmentDefDictValue(sd, "temperatureC", out object v) && v != null)
                    e.EquilibrateTemperature = (float)Convert.ToDouble(v);
                instrumentSegment = e;
            }
            else if (string.Equals(type, "Ramp", StringComparison.OrdinalIgnoreCase)
                     || string.Equals(type, "Increment", StringComparison.OrdinalIgnoreCase))
            {
                MercuryRampSegment ramp = new MercuryRampSegment();
                if (TryGetSegmentDefDictValue(sd, "rampRateDegCPerMin", out object rate) && rate != null)
                    ramp.DegreesPerMinute = (float)Convert.ToDouble(rate);
                if (TryGetSegmentDefDictValue(sd, "finalTemperatureC", out object tFinal) && tFinal != null)
                    ramp.FinalTemperature = (float)Convert.ToDouble(tFinal);
                instrumentSegment = ramp;
            }
            else if (string.Equals(type, "Isothermal", StringComparison.OrdinalIgnoreCase))
            {
                MercuryIsothermalSegment iso = new MercuryIsothermalSegment();
                if (TryGetSegmentDefDictValue(sd, "isothermTimeMin", out object min) && min != null)
                    iso.IsothermTime = (float)Convert.ToDouble(min);
                instrumentSegment = iso;
            }
            else if (string.Equals(type, "Jump", StringComparison.OrdinalIgnoreCase))
            {
                MercuryJumpSegment jump = new MercuryJumpSegment();
                if (TryGetSegmentDefDictValue(sd, "temperatureC", out object v) && v != null)
                    jump.JumpTemperature = (float)Convert.ToDouble(v);
                instrumentSegment = jump;
            }
            else if (string.Equals(type, "InitialTemperature", StringComparison.OrdinalIgnoreCase))
            {
                MercuryInitialSegment init = new MercuryInitialSegment();
                if (TryGetSegmentDefDictValue(sd, "temperatureC", out object v) && v != null)
                    init.InitialTemperature = (float)Convert.ToDouble(v);
                instrumentSegment = init;
            }
            else if (string.Equals(type, "HeaterPID", StringComparison.OrdinalIgnoreCase))
            {
                // No values are read for HeaterPID here; its temperature is applied later to the
                // UI segment by ApplyThermalUiSegmentPostCreate.
                instrumentSegment = new MercuryHeaterPidSegment();
            }
            else if (string.Equals(type, "Step", StringComparison.OrdinalIgnoreCase))
            {
                MercuryStepSegment st = new MercuryStepSegment();
                if (TryGetSegmentDefDictValue(sd, "incrementC", out object inc) && inc != null)
                    st.StepSize = (float)Convert.ToDouble(inc);
                if (TryGetSegmentDefDictValue(sd, "holdTimeMin", out object hold) && hold != null)
                    st.DwellTime = (float)Convert.ToDouble(hold);
                if (TryGetSegmentDefDictValue(sd, "finalTemperatureC", out object tFinal) && tFinal != null)
                    st.FinalTemperature = (float)Convert.ToDouble(tFinal);
                instrumentSegment = st;
            }
            else if (string.Equals(type, "ModulateTemperature", StringComparison.OrdinalIgnoreCase))
            {
                MercuryModulateTemperatureSegment m = new MercuryModulateTemperatureSegment();
                if (TryGetSegmentDefDictValue(sd, "amplitudeC", out object amp) && amp != null)
                    m.ModulationAmplitude = (float)Convert.ToDouble(amp);
                if (TryGetSegmentDefDictValue(sd, "periodMin", out object period) && period != null)
                    m.ModulationPeriod = (float)(Convert.ToDouble(period) * 60d);
                instrumentSegment = m;
            }
            else if (string.Equals(type, "SelectGas", StringComparison.OrdinalIgnoreCase))
            {
                MercuryGasSelectSegment g = new MercuryGasSelectSegment();
                if (TryGetSegmentDefDictValue(sd, "gasSelect", out object gs) && gs != null)
                    g.GasSelect = (int)Convert.ToInt64(gs);
                else
                    g.GasSelect = 1;
                instrumentSegment = g;
            }
            else if (string.Equals(type, "MassFlow", StringComparison.OrdinalIgnoreCase))
            {
                MercuryGasFlowRateSegment flow = new MercuryGasFlowRateSegment();
                if (TryGetSegmentDefDictValue(sd, "flowRateMlPerMin", out object flowV) && flowV != null)
                    flow.FlowRate = (float)Convert.ToDouble(flowV);
                instrumentSegment = flow;
            }
            else if (string.Equals(type, "BalanceFlow", StringComparison.OrdinalIgnoreCase))
            {
                MercuryBalanceFlowRateSegment flow = new MercuryBalanceFlowRateSegment();
                if (TryGetSegmentDefDictValue(sd, "flowRateMlPerMin", out object flowV) && flowV != null)
                    flow.FlowRate = (float)Convert.ToDouble(flowV);
                instrumentSegment = flow;
            }
            else if (string.Equals(type, "AirCool", StringComparison.OrdinalIgnoreCase))
            {
                MercuryAirCoolSegment ac = new MercuryAirCoolSegment();
                if (TryGetSegmentDefDictValue(sd, "airCoolOn", out object on) && on != null)
                    ac.OnOff = Convert.ToBoolean(on) ? OnOffEnum.On : OnOffEnum.Off;
                instrumentSegment = ac;
            }
            else if (string.Equals(type, "Event1", StringComparison.OrdinalIgnoreCase))
            {
                MercuryEvent1Segment e1 = new MercuryEvent1Segment();
                if (TryGetSegmentDefDictValue(sd, "eventOn", out object on) && on != null)
                    e1.OnOff = Convert.ToBoolean(on) ? OnOffEnum.On : OnOffEnum.Off;
                instrumentSegment = e1;
            }
            else if (string.Equals(type, "Event2", StringComparison.OrdinalIgnoreCase))
            {
                MercuryEvent2Segment e2 = new MercuryEvent2Segment();
                if (TryGetSegmentDefDictValue(sd, "eventOn", out object on) && on != null)
                    e2.OnOff = Convert.ToBoolean(on) ? OnOffEnum.On : OnOffEnum.Off;
                instrumentSegment = e2;
            }
            else if (string.Equals(type, "Repeat", StringComparison.OrdinalIgnoreCase))
            {
                MercuryRepeatSegment rep = new MercuryRepeatSegment();
                if (TryGetSegmentDefDictValue(sd, "repeatToSegmentIndex", out object idx) && idx != null)
                    rep.RepeatIndex = (uint)Convert.ToInt64(idx);
                if (TryGetSegmentDefDictValue(sd, "repeatCount", out object cnt) && cnt != null)
                    rep.Count = (uint)Convert.ToInt64(cnt);
                instrumentSegment = rep;
            }
            else if (string.Equals(type, "RepeatUntil", StringComparison.OrdinalIgnoreCase))
            {
                MercuryRepeatUntilSegment ru = new MercuryRepeatUntilSegment();
                if (TryGetSegmentDefDictValue(sd, "repeatToSegmentIndex", out object idx) && idx != null)
                    ru.RepeatIndex = (uint)Convert.ToInt64(idx);
                if (TryGetSegmentDefDictValue(sd, "repeatUntilFinalTemperatureC", out object t) && t != null)
                    ru.ThresholdTemperature = (float)Convert.ToDouble(t);
                instrumentSegment = ru;
            }
            else if (string.Equals(type, "SampleInterval", StringComparison.OrdinalIgnoreCase))
            {
                MercurySampleIntervalSegment si = new MercurySampleIntervalSegment();
                if (TryGetSegmentDefDictValue(sd, "sampleIntervalSec", out object sec) && sec != null)
                    si.Interval = (float)Convert.ToDouble(sec);
                instrumentSegment = si;
            }
            else if (string.Equals(type, "Data", StringComparison.OrdinalIgnoreCase))
            {
                MercuryDataOnOffSegment d = new MercuryDataOnOffSegment();
                if (TryGetSegmentDefDictValue(sd, "dataOn", out object don) && don != null)
                    d.OnOff = Convert.ToBoolean(don) ? OnOffEnum.On : OnOffEnum.Off;
                instrumentSegment = d;
            }
            else if (string.Equals(type, "MarkEnd", StringComparison.OrdinalIgnoreCase))
            {
                instrumentSegment = new MercuryDataMarkSegment();
            }
            else if (string.Equals(type, "MoveLid", StringComparison.OrdinalIgnoreCase))
            {
                MercuryAutoSamplerMoveLidSegment ml = new MercuryAutoSamplerMoveLidSegment();
                if (TryGetSegmentDefDictValue(sd, "openLid", out object open) && open != null)
                    ml.CloseOpen = Convert.ToBoolean(open) ? MoveLidEnum.Open : MoveLidEnum.Close;
                instrumentSegment = ml;
            }
            else if (string.Equals(type, "AbortHeatFlow", StringComparison.OrdinalIgnoreCase))
            {
                MercuryAbortSegment ab = new MercuryAbortSegment();
                if (TryGetSegmentDefDictValue(sd, "abortHeatFlowMw", out object mw) && mw != null)
                    ab.Threshold = (float)Convert.ToDouble(mw);
                if (TryGetSegmentDefDictValue(sd, "abortHeatFlowSensor", out object sens) && sens != null)
                    ab.SignalToMonitor = ParseAbortHeatFlowSensorToSignal(sens.ToString());
                instrumentSegment = ab;
            }
            else
            {
                // For an unknown type, the out segment stays null.
                return false;
            }

            return true;
        }

        /// <summary>Applies start temperatures from the definition to the created UI segment (modulation base, isothermal and heater PID temperature).</summary>
        public static void ApplyThermalUiSegmentPostCreate(
            string type,
            Dictionary<string, object> sd,
            ISegment uiSegment)
        {
            // Any missing input leaves the UI segment unchanged.
            if (uiSegment == null || string.IsNullOrEmpty(type) || sd == null)
                return;
            // The three checks are independent, but a given type can match at most one of them.
            // ModulateTemperature reads baseTemperatureC, while Isothermal and HeaterPID read
            // temperatureC.
            if (string.Equals(type, "ModulateTemperature", StringComparison.OrdinalIgnoreCase)
                && TryGetSegmentDefDictValue(sd, "baseTemperatureC", out object baseTemp) && baseTemp != null)
            {
                uiSegment.StartTemperature = (float)Convert.ToDouble(baseTemp);
            }

            if (string.Equals(type, "Isothermal", StringComparison.OrdinalIgnoreCase)
                && TryGetSegmentDefDictValue(sd, "temperatureC", out object isoT) && isoT != null)
            {
                uiSegment.StartTemperature = (float)Convert.ToDouble(isoT);
            }

            if (string.Equals(type, "HeaterPID", StringComparison.OrdinalIgnoreCase)
                && TryGetSegmentDefDictValue(sd, "temperatureC", out object pidT) && pidT != null)
            {
                uiSegment.StartTemperature = (float)Convert.ToDouble(pidT);
            }
        }

        /// <summary>Rebuilds procedure segments from JSON segment definitions (no stream file).</summary>
        /// <param name="segmentDefinitions">One definition dictionary per segment, each with a <c>type</c> key.</param>
        public static void ApplyFromSegmentDefinitions(
            IProcedure procedure,
            MercuryCommonUnitsService.IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            IList<Dictionary<string, object>> segmentDefinitions)
        {
            // Returns before touching the procedure when any argument is null or the list is
            // empty, so an empty list does not clear the existing segments.
            if (procedure == null || unitsService == null || instrumentService == null
                || segmentDefinitions == null || segmentDefinitions.Count == 0)
                return;

            // Validation stays off while segments are cleared and re-added one by one, so the
            // list is not validated mid-rebuild. It is re-enabled and run once at the end, even
            // if a definition cannot be read.
            procedure.ValidateEnabled = false;
            try
            {
                procedure.ClearSegments();
                foreach (Dictionary<string, object> sd in segmentDefinitions)
                {
                    // A definition without a type key is skipped. A type value that is not a
                    // string becomes null through the as cast and is skipped as well.
                    if (!TryGetSegmentDefDictValue(sd, "type", out object typeObj))
                        continue;
                    string type = typeObj as string;
                    type = type?.Trim();
                    if (string.IsNullOrEmpty(type))
                        continue;

                    if (!TryCreateElsaFenegment(sd, type, out IMercurySegment instrumentSegment)
                        || instrumentSegment == null)
                        continue;

                    // Each instrument segment is converted using the units service and the
                    // instrument.
                    ISegment uiSegment = TestService.GetUiSegmentFromInstrument(instrumentSegment, unitsService, instrumentService);
                    if (uiSegment == null)
                        continue;

                    ApplyThermalUiSegmentPostCreate(type, sd, uiSegment);
                    // Segments are appended in definition order, and skipped definitions add
                    // nothing, so positions in procedure.Segments can differ from positions in
                    // segmentDefinitions.
                    procedure.Segments.Add(uiSegment);
                }
            }
            finally
            {
                procedure.ValidateEnabled = true;
                procedure.Validate(false);
                // The remaining time is refreshed after validation, once the full list is in
                // place.
                procedure.ForceRemainingTimeRefresh();
            }
        }
    }
}
