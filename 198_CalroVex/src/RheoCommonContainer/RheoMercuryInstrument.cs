/*
 * Answers every query of the Mercury instrument base class from the single enum value given to the
 * constructor: only GetInstrumentType and the two type-name members read it. Every capability
 * check returns false with an empty reason, each list member builds a new empty list, id and enum
 * lookups return -1 or 0, and the segment factory, default pan and procedure lookups return null,
 * so callers must test those for null.
 */
using System.Collections.Generic;
using CalroVex.InstrumentMercury;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.RheoCommonContainer
{
    /// <summary>
    /// The Mercury instrument service a rheometer hands to the shared Prism modules through
    /// RheoCommonInstrument. The rheometer runs its tests through its own instrument, so this
    /// service only names the instrument type: it has no comms link, signals, pans, segments or
    /// procedures, and runs no test mode.
    /// </summary>
    public class RheoMercuryInstrument : MercuryInstrument
    {
        /// <summary>
        /// Set once in the constructor and never changed; it is the instance's only state.
        /// </summary>
        private readonly MercuryInstrumentTypes instrumentType;

        public RheoMercuryInstrument(MercuryInstrumentTypes instrumentType)
        {
            this.instrumentType = instrumentType;
        }

        /// <summary>
        /// Enum ToString gives the member's identifier, or its number as text for a value the enum
        /// does not define; GetInstrumentTypeUserString returns the same string, unlocalized.
        /// </summary>
        public override string InstrumentTypeName { get { return instrumentType.ToString(); } }

        /// <summary>Runs no test: its nodes (it has none, no Cortex either) are not checked.</summary>
        public override bool ValidateInstrumentCanRun() { return false; }

        /// <summary>
        /// The out reason is always assigned, as C# requires, but left empty, so a caller showing
        /// why a mode cannot run has no text to display.
        /// </summary>
        public override bool CanRunMode(MercuryTestMode mode, out string localizedReason)
        {
            localizedReason = string.Empty;
            return false;
        }

        public override bool CanRunSegment(IMercurySegment segment, out string localizedReason)
        {
            localizedReason = string.Empty;
            return false;
        }

        public override bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason)
        {
            localizedReason = string.Empty;
            return false;
        }

        /// <summary>
        /// A new list on each call, so a caller adding to it changes nothing seen by later calls.
        /// </summary>
        public override List<int> GetAccessoryBasedSignals() { return new List<int>(); }

        public override IInstrumentItemSegmentFactory SegmentFactory { get { return null; } }

        public override bool CanTare { get { return false; } }

        public override List<int> MfgSignals { get { return new List<int>(); } }

        public override List<string> GetSupportedSignalNames() { return new List<string>(); }

        public override List<MercuryPanType> PanTypesList { get { return new List<MercuryPanType>(); } }

        public override MercuryPanType GetDefaultPanType() { return null; }

        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType) { return 0; }

        public override MercuryInstrumentTypes GetInstrumentType { get { return instrumentType; } }

        public override string GetInstrumentTypeUserString { get { return instrumentType.ToString(); } }

        /// <summary>
        /// Returns -1 for every name, the same value the temperature, control temperature and
        /// weight enum getters give.
        /// </summary>
        public override int SignalNameToId(string name) { return -1; }

        public override string SignalIdToName(int id) { return string.Empty; }

        /// <summary>
        /// Null for every procedure type; the temperature limits are neither read nor checked.
        /// </summary>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperTempLimitC, float lowerTempLimitC)
        {
            return null;
        }

        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel) { return new List<int>(); }

        public override int GetTemperatureEnum() { return -1; }

        public override int GetControlTemperatureEnum() { return -1; }

        public override int GetWeightEnum() { return -1; }

        public override string GetSignalEnumToString(int signalEnum) { return string.Empty; }

        public override int MaxPanNumber { get { return 0; } }

        public override int MinPanNumber { get { return 0; } }

        /// <summary>
        /// The idle temperature, idle force and default flow are all 0, not NaN, so they read as
        /// real zero values.
        /// </summary>
        public override float GetIdleTemperature() { return 0f; }

        public override float GetIdleForce() { return 0f; }

        public override float GetDefaultGdmFlow() { return 0f; }
    }
}
