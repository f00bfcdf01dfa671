/*
 * Translates channel names from ElectroForce data, and mover names, into variable Guids by looking
 * them up in two static tables. MatchChannel resolves most names by exact key lookup and ignores
 * the unit. Names beginning with "Axial cmd" go to MatchAxialCmd instead, which appends the unit
 * to form the key, so one command channel resolves to different variables for units V, N or mm.
 * TryMatchMover normalises the mover name before its lookup. Both tables are built once when the
 * type is initialised and are only read afterwards, so instances hold no state of their own.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables
{
    /// <summary>
    /// Every lookup goes through the static dictionaries below, so all instances behave
    /// identically.
    /// </summary>
    public class EsgVariableParser : IEsgVariableParser
    {
        /// <summary>
        /// Returns the variable id for a channel, or null when the name has no entry; the unit
        /// matters only for names starting with "Axial cmd". A null channelName throws on the
        /// StartsWith call, whereas a null unit is harmless for all other names.
        /// </summary>
        public Guid? MatchChannel(string channelName, string unit)
        {
            // StartsWith(string) compares under the current culture. The prefix also catches peak
            // and valley names such as "Axial cmd(peak)", which is why the table stores those keys
            // with the unit after the suffix.
            if (channelName.StartsWith("Axial cmd"))
            {
                // The result of MatchAxialCmd is final: there is no fallback to a lookup by the
                // bare name.
                return MatchAxialCmd(channelName, unit);
            }
            // Keys use the default case-sensitive ordinal comparer, so spacing and case must match
            // exactly: "Disp Comp" and "DispComp" are distinct keys with distinct ids, as are
            // "UserCalc 1" and "UserCalc1".
            if (!_channelToVariableId.TryGetValue(channelName, out Guid variableId))
                return null;

            return variableId;
        }

        /// <summary>
        /// Returns false, leaving variableId as Guid.Empty, when the normalised name has no entry;
        /// a null moverName throws on Trim.
        /// </summary>
        public bool TryMatchMover(string moverName, out Guid variableId)
        {
            // Trim plus ToLowerInvariant make the lookup ignore surrounding whitespace and case,
            // e.g. " Axial Counts" becomes "axial counts" and matches; this works only because the
            // keys in _moverToVariableId are stored already trimmed and lowercase.
            return _moverToVariableId.TryGetValue(moverName.Trim().ToLowerInvariant(), out variableId);
        }

        /// <summary>
        /// Builds the key by appending the unit directly to the name with no separator: "Axial cmd"
        /// with unit "N" gives "Axial cmdN", and "Axial cmd(valley)" with "mm" gives "Axial
        /// cmd(valley)mm". A unit spelled differently, e.g. "MM", finds nothing and yields null. A
        /// null unit concatenates as empty, leaving the bare name, which has no entry.
        /// </summary>
        private Guid? MatchAxialCmd(string channelName, string unit)
        {
            if (!_channelToVariableId.TryGetValue(channelName + unit, out Guid variableId))
                return null;

            return variableId;
        }

        /// <summary>
        /// Maps exact channel names, including "(peak)" and "(valley)" variants that arrive as
        /// separate channels, to variable ids. The collection initializer calls Add for each pair,
        /// so a duplicated key throws during type initialisation and makes the whole class
        /// unusable; check for an existing key before adding one. Axial cmd entries must keep the
        /// name-then-unit form that MatchAxialCmd builds. "T2_Chamber" maps to the shared
        /// VariableConstants.Temperature id, while its peak and valley entries use ElectroForce
        /// ids.
        /// </summary>
        private static readonly Dictionary<string, Guid> _channelToVariableId = new Dictionary<string, Guid>
        {
            { "Disp", ElectroForceVariableConstants.DispChannel },
            { "Disp Comp", ElectroForceVariableConstants.DispCompChannel },
            { "DispComp", ElectroForceVariableConstants.DispCompChannelDupe },
            { "Load", ElectroForceVariableConstants.LoadChannel },
            { "Accel", ElectroForceVariableConstants.AccelChannel },
            { "Load 3", ElectroForceVariableConstants.Load3Channel },
            { "Ch 4", ElectroForceVariableConstants.Ch4Channel },
            { "Temperature", ElectroForceVariableConstants.TemperatureChannel },
            { "DirCmd A", ElectroForceVariableConstants.DirCmdAChannel },
            { "Accel HADS", ElectroForceVariableConstants.AccelHADSChannel },
            { "Load Comp H", ElectroForceVariableConstants.LoadCompHChannel },
            { "E*", ElectroForceVariableConstants.EStarChannel },
            { "E'", ElectroForceVariableConstants.EPrimeChannel },
            { "E\"", ElectroForceVariableConstants.EDoublePrimeChannel },
            { "Delta", ElectroForceVariableConstants.DeltaChannel },
            { "TanDelta", ElectroForceVariableConstants.TanDeltaChannel },
            { "Load (F)", ElectroForceVariableConstants.LoadFChannel },
            { "Axial cmdV", ElectroForceVariableConstants.AxialCmdVoltsChannel },
            { "Axial cmdN", ElectroForceVariableConstants.AxialCmdLoadChannel },
            { "Axial cmdmm", ElectroForceVariableConstants.AxialCmdDispChannel },
            { "Axial err", ElectroForceVariableConstants.AxialErrChannel },
            { "Axial drv", ElectroForceVariableConstants.AxialDrvChannel },
            { "Temp cmd", ElectroForceVariableConstants.TempCmdChannel },
            { "Temp err", ElectroForceVariableConstants.TempErrChannel },
            { "Temp drv", ElectroForceVariableConstants.TempDrvChannel },
            { "Load 3(F)", ElectroForceVariableConstants.Load3FChannel },
            { "Load 2", ElectroForceVariableConstants.Load2Channel },
            { "Epsilon ONE", ElectroForceVariableConstants.EpsilonONEChannel },
            { "T1_Control", ElectroForceVariableConstants.T1ControlChannel },
            { "T2_Chamber", VariableConstants.Temperature },
            { "Elongation", ElectroForceVariableConstants.ElongationChannel },
            { "Ch 2", ElectroForceVariableConstants.Ch2Channel },
            { "Ch 3", ElectroForceVariableConstants.Ch3Channel },
            { "UserCalc 1", ElectroForceVariableConstants.UserCalc1Channel },
            { "Temp", ElectroForceVariableConstants.TempChannel },
            { "Load Comp Ac", ElectroForceVariableConstants.LoadCompAcChannel },
            { "Torque", ElectroForceVariableConstants.TorqueChannel },
            { "T3_Aux", ElectroForceVariableConstants.T3_AuxChannel },
            { "Rotation", ElectroForceVariableConstants.RotationChannel },
            { "DirCmd T", ElectroForceVariableConstants.DirCmdTChannel },
            { "UserCalc1", ElectroForceVariableConstants.UserCalc1ChannelDupe },
            { "Torsion cmd", ElectroForceVariableConstants.TorsionCmdChannel },
            { "Torsion err", ElectroForceVariableConstants.TorsionErrChannel },
            { "Torsion drv", ElectroForceVariableConstants.TorsionDrvChannel },
            { "Velocity", ElectroForceVariableConstants.LinearVelocity },
            { "Debug1", ElectroForceVariableConstants.DebugChannel1 },
            { "Debug2", ElectroForceVariableConstants.DebugChannel2 },
            { "Debug3", ElectroForceVariableConstants.DebugChannel3 },
            { "Debug4", ElectroForceVariableConstants.DebugChannel4 },
            { "Debug5", ElectroForceVariableConstants.DebugChannel5 },
            // Peak and valley value channels
            { "Disp(peak)", ElectroForceVariableConstants.DispChannelPeak },
            { "Disp(valley)", ElectroForceVariableConstants.DispChannelValley },
            { "Disp Comp(peak)", ElectroForceVariableConstants.DispCompChannelPeak },
            { "Disp Comp(valley)", ElectroForceVariableConstants.DispCompChannelValley },
            { "DispComp(peak)", ElectroForceVariableConstants.DispCompChannelDupePeak },
            { "DispComp(valley)", ElectroForceVariableConstants.DispCompChannelDupeValley },
            { "Load(peak)", ElectroForceVariableConstants.LoadChannelPeak },
            { "Load(valley)", ElectroForceVariableConstants.LoadChannelValley },
            { "Accel(peak)", ElectroForceVariableConstants.AccelChannelPeak },
            { "Accel(valley)", ElectroForceVariableConstants.AccelChannelValley },
            { "Load 3(peak)", ElectroForceVariableConstants.Load3ChannelPeak },
            { "Load 3(valley)", ElectroForceVariableConstants.Load3ChannelValley },
            { "Ch 4(peak)", ElectroForceVariableConstants.Ch4Peak },
            { "Ch 4(valley)", ElectroForceVariableConstants.Ch4Valley },
            { "Temperature(peak)", ElectroForceVariableConstants.TemperatureChannelPeak },
            { "Temperature(valley)", ElectroForceVariableConstants.TemperatureChannelValley },
            { "DirCmd A(peak)", ElectroForceVariableConstants.DirCmdAChannelPeak },
            { "DirCmd A(valley)", ElectroForceVariableConstants.DirCmdAChannelValley },
            { "Accel HADS(peak)", ElectroForceVariableConstants.AccelHADSChannelPeak },
            { "Accel HADS(valley)", ElectroForceVariableConstants.AccelHADSChannelValley },
            { "Load Comp H(peak)", ElectroForceVariableConstants.LoadCompHChannelPeak },
            { "Load Comp H(valley)", ElectroForceVariableConstants.LoadCompHChannelValley },
            { "E*(peak)", ElectroForceVariableConstants.EStarChannelPeak },
            { "E*(valley)", ElectroForceVariableConstants.EStarChannelValley },
            { "E'(peak)", ElectroForceVariableConstants.EPrimeChannelPeak },
            { "E'(valley)", ElectroForceVariableConstants.EPrimeChannelValley },
            { "E\"(peak)", ElectroForceVariableConstants.EDoublePrimeChannelPeak },
            { "E\"(valley)", ElectroForceVariableConstants.EDoublePrimeChannelValley },
            { "Delta(peak)", ElectroForceVariableConstants.DeltaChannelPeak },
            { "Delta(valley)", ElectroForceVariableConstants.DeltaChannelValley },
            { "TanDelta(peak)", ElectroForceVariableConstants.TanDeltaChannelPeak },
            { "TanDelta(valley)", ElectroForceVariableConstants.TanDeltaChannelValley },
            { "Load (F)(peak)", ElectroForceVariableConstants.LoadFChannelPeak },
            { "Load (F)(valley)", ElectroForceVariableConstants.LoadFChannelValley },
            { "Axial cmd(peak)V", ElectroForceVariableConstants.AxialCmdVoltsChannelPeak },
            { "Axial cmd(valley)V", ElectroForceVariableConstants.AxialCmdVoltsChannelValley },
            { "Axial cmd(peak)N", ElectroForceVariableConstants.AxialCmdLoadChannelPeak },
            { "Axial cmd(valley)N", ElectroForceVariableConstants.AxialCmdLoadChannelValley },
            { "Axial cmd(peak)mm", ElectroForceVariableConstants.AxialCmdDispChannelPeak },
            { "Axial cmd(valley)mm", ElectroForceVariableConstants.AxialCmdDispChannelValley },
            { "Axial err(peak)", ElectroForceVariableConstants.AxialErrChannelPeak },
            { "Axial err(valley)", ElectroForceVariableConstants.AxialErrChannelValley },
            { "Axial drv(peak)", ElectroForceVariableConstants.AxialDrvChannelPeak },
            { "Axial drv(valley)", ElectroForceVariableConstants.AxialDrvChannelValley },
            { "Temp cmd(peak)", ElectroForceVariableConstants.TempCmdChannelPeak },
            { "Temp cmd(valley)", ElectroForceVariableConstants.TempCmdChannelValley },
            { "Temp err(peak)", ElectroForceVariableConstants.TempErrChannelPeak },
            { "Temp err(valley)", ElectroForceVariableConstants.TempErrChannelValley },
            { "Temp drv(peak)", ElectroForceVariableConstants.TempDrvChannelPeak },
            { "Temp drv(valley)", ElectroForceVariableConstants.TempDrvChannelValley },
            { "Load 3(F)(peak)", ElectroForceVariableConstants.Load3FChannelPeak },
            { "Load 3(F)(valley)", ElectroForceVariableConstants.Load3FChannelValley },
            { "Load 2(peak)", ElectroForceVariableConstants.Load2ChannelPeak },
            { "Load 2(valley)", ElectroForceVariableConstants.Load2ChannelValley },
            { "Epsilon ONE(peak)", ElectroForceVariableConstants.EpsilonONEChannelPeak },
            { "Epsilon ONE(valley)", ElectroForceVariableConstants.EpsilonONEChannelValley },
            { "T1_Control(peak)", ElectroForceVariableConstants.T1ControlChannelPeak },
            { "T1_Control(valley)", ElectroForceVariableConstants.T1ControlChannelValley },
            { "T2_Chamber(peak)", ElectroForceVariableConstants.T2ChamberChannelPeak },
            { "T2_Chamber(valley)", ElectroForceVariableConstants.T2ChamberChannelValley },
            { "Elongation(peak)", ElectroForceVariableConstants.ElongationChannelPeak },
            { "Elongation(valley)", ElectroForceVariableConstants.ElongationChannelValley },
            { "Ch 2(peak)", ElectroForceVariableConstants.Ch2ChannelPeak },
            { "Ch 2(valley)", ElectroForceVariableConstants.Ch2ChannelValley },
            { "Ch 3(peak)", ElectroForceVariableConstants.Ch3ChannelPeak },
            { "Ch 3(valley)", ElectroForceVariableConstants.Ch3ChannelValley },
            { "UserCalc 1(peak)", ElectroForceVariableConstants.UserCalc1ChannelPeak },
            { "UserCalc 1(valley)", ElectroForceVariableConstants.UserCalc1ChannelValley },
            { "UserCalc1(peak)", ElectroForceVariableConstants.UserCalc1ChannelDupePeak },
            { "UserCalc1(valley)", ElectroForceVariableConstants.UserCalc1ChannelDupeValley },
            { "Temp(peak)", ElectroForceVariableConstants.TempChannelPeak },
            { "Temp(valley)", ElectroForceVariableConstants.TempChannelValley },
            { "Load Comp Ac(peak)", ElectroForceVariableConstants.LoadCompAcChannelPeak },
            { "Load Comp Ac(valley)", ElectroForceVariableConstants.LoadCompAcChannelValley },
            { "Torque(peak)", ElectroForceVariableConstants.TorqueChannelPeak },
            { "Torque(valley)", ElectroForceVariableConstants.TorqueChannelValley },
            { "T3_Aux(peak)", ElectroForceVariableConstants.T3_AuxChannelPeak },
            { "T3_Aux(valley)", ElectroForceVariableConstants.T3_AuxChannelValley },
            { "Rotation(peak)", ElectroForceVariableConstants.RotationChannelPeak },
            { "Rotation(valley)", ElectroForceVariableConstants.RotationChannelValley },
            { "DirCmd T(peak)", ElectroForceVariableConstants.DirCmdTChannelPeak },
            { "DirCmd T(valley)", ElectroForceVariableConstants.DirCmdTChannelValley },
            { "Torsion cmd(peak)", ElectroForceVariableConstants.TorsionCmdChannelPeak },
            { "Torsion cmd(valley)", ElectroForceVariableConstants.TorsionCmdChannelValley },
            { "Torsion err(peak)", ElectroForceVariableConstants.TorsionErrChannelPeak },
            { "Torsion err(valley)", ElectroForceVariableConstants.TorsionErrChannelValley },
            { "Torsion drv(peak)", ElectroForceVariableConstants.TorsionDrvChannelPeak },
            { "Torsion drv(valley)", ElectroForceVariableConstants.TorsionDrvChannelValley },
            { "Strain", ElectroForceVariableConstants.ExtensionalStrainExtensometer }
        };

        /// <summary>
        /// Keys here must be lowercase with no leading or trailing whitespace, because
        /// TryMatchMover normalises its input that way; a key containing an uppercase letter can
        /// never match.
        /// </summary>
        private static readonly Dictionary<string, Guid> _moverToVariableId = new Dictionary<string, Guid>
        {
            { "axial counts", ElectroForceVariableConstants.AxialCount },
        };
    }
}
