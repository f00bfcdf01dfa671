/*
 * Maps ElectroForce oscillation column names to variable Guids and keeps, per Guid, the factor
 * that converts the instrument's unit. The private constructor fills both dictionaries once
 * through add. After that, callers use GetId to resolve a name and GetScaleFactor to find the
 * factor for the resulting id. Names are lower-cased both when stored and when looked up, so
 * matching ignores case.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Singleton dictionary to convert oscillation data names to Guid's.
    /// 
    /// Also holds the scale factor from instrument units to display units for each variable
    /// (mm to meters, degrees to radians, otherwise 1.0).
    /// </summary>
    class ElectroForceOscDictionary
    {
        public static ElectroForceOscDictionary Instance  
        {
            get { return LocalInstance; }
        }
        /// <summary>
        /// Static readonly, so the table is built once when the type is first used and is only read
        /// afterwards.
        /// </summary>
        private static readonly ElectroForceOscDictionary LocalInstance = new ElectroForceOscDictionary();

        private readonly Dictionary<string, Guid> varDict;
        private readonly Dictionary<Guid, double> scalingDict;

        /// <summary>
        /// Multiplying by toMeters turns 2.5 mm into 0.0025 m. Multiplying by toRadians turns 90
        /// degrees into about 1.5708 rad.
        /// </summary>
        private const double toMeters = 0.001;
        private const double toRadians = (Math.PI / 180.0);

        //--------------------------------------------------------------------------------

        private ElectroForceOscDictionary()
        {
            varDict = new Dictionary<string, Guid>();
            scalingDict = new Dictionary<Guid, double>();

            add("time", VariableConstants.ExperimentTimeSeconds);

            // Oscillation
            add("frequency", VariableConstants.Frequency);
            add("DesiredTemp", ElectroForceVariableConstants.DesiredTemp);
            add("OscAxialDispCmd", ElectroForceVariableConstants.DesiredOscillationDisplacement, toMeters);
            add("DesiredMeanDisp", ElectroForceVariableConstants.DesiredMeanDeflection, toMeters);
            add("OscAxialForceCmd", ElectroForceVariableConstants.DesiredOscillationForce);
            add("DesiredNormalForce", ElectroForceVariableConstants.DesiredMeanForce);
            add("OscAxialDisp", RheologyVariableConstants.OscAxialDisp, toMeters);
            add("DispMean", ElectroForceVariableConstants.DispMean, toMeters);
            add("Offset", ElectroForceVariableConstants.Offset, toMeters);    
            add("StaticDisp", ElectroForceVariableConstants.StaticDisp, toMeters);
            add("OscForce", RheologyVariableConstants.OscForce);
            add("NormalForce", ElectroForceVariableConstants.MeanForce);
            add("Temperature", VariableConstants.Temperature);
            add("PhaseAngle", VariableConstants.Delta, toRadians);            // Convert from degrees to radians
            add("DisplacementTHDN", ElectroForceVariableConstants.DisplacementTHDN);
            add("LoadTHDN", ElectroForceVariableConstants.LoadTHDN);
            add("DwellatMean", ElectroForceVariableConstants.DwellAtMean);
            add("PreCycles", ElectroForceVariableConstants.PreCycles);
            add("DwellatTemp", ElectroForceVariableConstants.DwellAtTemp);
            add("LoadHoldValue", ElectroForceVariableConstants.LoadHoldValue);
            add("DispHoldValue", ElectroForceVariableConstants.DispHoldValue);
            add("HoldValueDwell", ElectroForceVariableConstants.HoldValueDwell);
            add("Series", RheologyVariableConstants.ZoneIndex);
            add("ControlTemp", ElectroForceVariableConstants.ControlTemp);
            add("DesiredFrcTrkPct", ElectroForceVariableConstants.CommandedForceTrackPct);
            add("AuxTemp", ElectroForceVariableConstants.AuxTemp);
        }
        //--------------------------------------------------------------------------------

        private void add(string name, Guid id, double scaleFactor = 1.0)
        {
            // Dictionary.Add throws on a duplicate key. Every name must therefore be unique
            // ignoring case, and every id may appear only once, or building the shared instance
            // fails.
            varDict.Add(name.ToLower(), id);
            scalingDict.Add(id, scaleFactor);
        }

        public Guid GetId(string varStr)
        {
            // Lower-casing matches the keys stored by add, so "oscaxialdisp" and "OscAxialDisp"
            // resolve alike. An unknown name gives Guid.Empty rather than throwing.
            varStr = varStr.ToLower();
            if (!varDict.ContainsKey(varStr))
            {
                return Guid.Empty;
            }

            return varDict[varStr];
        }

        public double GetScaleFactor(Guid id)
        {
            // Ids with no entry, including Guid.Empty from an unknown name, get a factor of 1.0,
            // which leaves values unchanged.
            if (!scalingDict.ContainsKey(id))
            {
                return 1.0;
            }

            return scalingDict[id];
        }
    }
}
