/*
 * Turns a list of REST segment definitions, each a string-keyed dictionary, into UI segments on a
 * TMA procedure. ApplyFromSegmentDefinitions reads each definition's "type" and first tries the
 * TMA factory TryCreateTmaInstrumentSegment, falling back to
 * RestApiThermalProcedureSegments.TryCreateElsaFenegment. Each instrument segment is then
 * converted by TestService.GetUiSegmentFromInstrument, post-processed and appended. Numeric fields
 * go through TryGetDouble, so an absent or unconvertible key leaves whatever value the segment's
 * constructor set. Procedure validation is off during the rebuild and is restored afterwards with
 * one validation pass and a remaining-time refresh.
 */
using System;
using System.Collections.Generic;

using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypesTma.Segments;

namespace CalroVex.TmaTestService
{
    /// <summary>Builds TMA instrument segments from REST segment definitions.</summary>
    public static class RestApiTmaProcedureSegments
    {
        /// <summary>
        /// Maps an abort signal name to its numeric code after trimming; the match is
        /// case-sensitive. For example, " Force " gives 3, while "force", null or any unknown name
        /// falls to the default 0, which is the same code as "Time".
        /// </summary>
        public static uint ParseTmaAbortSignalToMonitor(string s)
        {
            switch (s?.Trim())
            {
                case "Time": return 0u;
                case "Temperature": return 1u;
                case "Dimension": return 2u;
                case "Force": return 3u;
                case "Sample": return 4u;
                case "Heater": return 5u;
                case "Power": return 6u;
                default: return 0u;
            }
        }

        static bool TryGetDouble(Dictionary<string, object> sd, string key, out double v)
        {
            // An out parameter must be assigned before any return, including the early one below.
            v = 0;
            if (!RestApiThermalProcedureSegments.TryGetSegmentDefDictValue(sd, key, out var o) || o == null)
                return false;
            try
            {
                v = Convert.ToDouble(o);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Build a segment for TMA-only types; returns null if not a TMA type.</summary>
        public static IMercurySegment TryCreateTmaInstrumentSegment(Dictionary<string, object> sd, string type)
        {
            // Null input yields null rather than throwing, which the caller treats the same as
            // "not a TMA type".
            if (string.IsNullOrEmpty(type) || sd == null)
                return null;

            // Type names compare case-insensitively, so "force" also matches. Every branch sets
            // only those properties whose keys parse.
            if (string.Equals(type, "Force", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAForce();
                if (TryGetDouble(sd, "forceN", out var f))
                    seg.Force = (float)f;
                return seg;
            }
            if (string.Equals(type, "RampForce", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMARampForce();
                if (TryGetDouble(sd, "finalRateNPerMin", out var rate))
                    seg.FinalRate = (float)rate;
                if (TryGetDouble(sd, "finalForceN", out var ff))
                    seg.FinalForce = (float)ff;
                return seg;
            }
            if (string.Equals(type, "IncrementForce", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAIncrementForce();
                if (TryGetDouble(sd, "incrementForceN", out var inc))
                    seg.ForceIncrement = (float)inc;
                return seg;
            }
            if (string.Equals(type, "Stress", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAStress();
                if (TryGetDouble(sd, "stressMPa", out var st))
                    seg.Stress = (float)st;
                return seg;
            }
            if (string.Equals(type, "RampStress", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMARampStress();
                if (TryGetDouble(sd, "stressRateMPaPerMin", out var sr))
                    seg.StressRate = (float)sr;
                if (TryGetDouble(sd, "finalStressMPa", out var fstr))
                    seg.FinalStress = (float)fstr;
                return seg;
            }
            if (string.Equals(type, "IsoStrain", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAIsoStrain();
                if (TryGetDouble(sd, "isoStrainPct", out var ie))
                    seg.IsoStrain = (float)ie;
                return seg;
            }
            if (string.Equals(type, "SetStrain", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMASetStrain();
                if (TryGetDouble(sd, "strainPct", out var e))
                    seg.Strain = (float)e;
                return seg;
            }
            if (string.Equals(type, "RampStrain", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMARampStrain();
                if (TryGetDouble(sd, "strainRatePctPerMin", out var er))
                    seg.StrainRate = (float)er;
                if (TryGetDouble(sd, "finalStrainPct", out var fe))
                    seg.FinalStrain = (float)fe;
                return seg;
            }
            if (string.Equals(type, "RampDisplacement", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMARampDisplacement();
                if (TryGetDouble(sd, "displacementRateUmPerMin", out var dr))
                    seg.DisplacementRate = (float)dr;
                if (TryGetDouble(sd, "finalDisplacementUm", out var df))
                    seg.FinalDisplacement = (float)df;
                return seg;
            }
            if (string.Equals(type, "ModulateForce", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAModulateForce();
                if (TryGetDouble(sd, "forceAmplitudeN", out var amp))
                    seg.ForceAmplitude = (float)amp;
                if (TryGetDouble(sd, "modulationFrequencyHz", out var freq))
                    seg.ModulationFrequency = (float)freq;
                return seg;
            }
            if (string.Equals(type, "DisplaceRecover", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMADisplaceRecover();
                if (TryGetDouble(sd, "displaceTimeMin", out var dt))
                    seg.DisplaceTime = (float)dt;
                if (TryGetDouble(sd, "recoverTimeMin", out var rt))
                    seg.RecoverTime = (float)rt;
                return seg;
            }
            // These segment types take no parameters, so the definition dictionary is not read for
            // them.
            if (string.Equals(type, "Measure", StringComparison.OrdinalIgnoreCase))
                return new TMAMeasure();
            if (string.Equals(type, "OpenFurnace", StringComparison.OrdinalIgnoreCase))
                return new TMAOpenFurnaceSegment();
            if (string.Equals(type, "CloseFurnace", StringComparison.OrdinalIgnoreCase))
                return new TMACloseFurnace();
            if (string.Equals(type, "ProbeUp", StringComparison.OrdinalIgnoreCase))
                return new TMAProbeUp();
            if (string.Equals(type, "ProbeDown", StringComparison.OrdinalIgnoreCase))
                return new TMAProbeDown();
            if (string.Equals(type, "FixedPower", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new TMAFixedPowerSegment();
                if (TryGetDouble(sd, "powerW", out var p))
                    seg.Power = (float)p;
                return seg;
            }
            // Abort is built as a generic MercuryAbortSegment, but its signal code comes from the
            // TMA name table above.
            if (string.Equals(type, "AbortTMA", StringComparison.OrdinalIgnoreCase))
            {
                var seg = new MercuryAbortSegment();
                // The value goes through ToString, so a non-string entry is still matched by its
                // text form.
                if (RestApiThermalProcedureSegments.TryGetSegmentDefDictValue(sd, "signalToMonitor", out var st) && st != null)
                    seg.SignalToMonitor = ParseTmaAbortSignalToMonitor(st.ToString());
                if (RestApiThermalProcedureSegments.TryGetSegmentDefDictValue(sd, "abortCondition", out var ac) && ac != null)
                {
                    var acStr = ac.ToString()?.Trim();
                    // Any condition text other than "LessThan", including an empty one, sets
                    // false. When the key is absent, the property keeps its constructor value.
                    seg.AbortWhenLessThan = string.Equals(acStr, "LessThan", StringComparison.OrdinalIgnoreCase);
                }
                if (TryGetDouble(sd, "threshold", out var thr))
                    seg.Threshold = (float)thr;
                return seg;
            }

            // Null signals the caller to try the non-TMA segment factory instead.
            return null;
        }

        /// <summary>
        /// Segments are built with <see cref="TestService.GetUiSegmentFromInstrument"/>, then <see cref="RestApiThermalProcedureSegments.ApplyThermalUiSegmentPostCreate"/>.
        /// Base types are created by <see cref="RestApiThermalProcedureSegments"/>;
        /// only TMA types use <see cref="TryCreateTmaInstrumentSegment"/>.
        /// </summary>
        public static void ApplyFromSegmentDefinitions(
            TmaProcedure procedure,
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            IList<Dictionary<string, object>> segmentDefinitions)
        {
            // An early return leaves the procedure untouched. In particular, an empty definition
            // list does not clear the existing segments.
            if (procedure == null || unitsService == null || instrumentService == null || segmentDefinitions == null || segmentDefinitions.Count == 0)
                return;

            // Validation is switched off for the rebuild. The finally block restores it even if a
            // conversion throws, then runs a single Validate(false) and refreshes the remaining
            // time.
            procedure.ValidateEnabled = false;
            try
            {
                // Existing segments are dropped first, and definitions that cannot be built are
                // skipped. The result can therefore be shorter than the input list, or empty.
                procedure.ClearSegments();
                foreach (Dictionary<string, object> sd in segmentDefinitions)
                {
                    if (!RestApiThermalProcedureSegments.TryGetSegmentDefDictValue(sd, "type", out var t)) continue;
                    // A non-string type value becomes null through "as" and is skipped, as are
                    // blank or whitespace-only names.
                    var type = (t as string)?.Trim();
                    if (string.IsNullOrEmpty(type)) continue;

                    var instrument = TryCreateTmaInstrumentSegment(sd, type);
                    // TMA types are tried first, so a name known to both factories resolves to the
                    // TMA segment. The fallback assigns instrument through its out parameter; a
                    // false return skips the definition.
                    if (instrument == null && !RestApiThermalProcedureSegments.TryCreateElsaFenegment(sd, type, out instrument))
                        continue;
                    // Guards against the fallback reporting success while still producing null.
                    if (instrument == null) continue;

                    var uiSeg = TestService.GetUiSegmentFromInstrument(instrument, unitsService, instrumentService);
                    // Definitions whose instrument segment has no UI counterpart are dropped
                    // silently.
                    if (uiSeg == null) continue;

                    // Post-processing receives the trimmed type and the raw definition, so
                    // base-type settings are applied to the UI segment before it joins the
                    // procedure.
                    RestApiThermalProcedureSegments.ApplyThermalUiSegmentPostCreate(type, sd, uiSeg);
                    procedure.Segments.Add(uiSeg);
                }
            }
            finally
            {
                procedure.ValidateEnabled = true;
                // Runs after every segment has been added, so validation sees the complete new
                // list rather than each intermediate state.
                procedure.Validate(false);
                procedure.ForceRemainingTimeRefresh();
            }
        }
    }
}
