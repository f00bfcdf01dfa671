/*
 * Holds an experiment's preference settings as public fields of TA set types, and XmlSerializer
 * writes each field as a child element named after it. Single values use the double, bool, int and
 * string sets, while choices among options use string list sets. The parameterless constructor
 * serves deserialization, and the two-argument constructor passes the offline flag and an optional
 * source to ExperimentBase.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Preferences section of the experiment (XSD = procedure.xsd).
    /// </summary>
    [Serializable()]
    public class Preferences : ExperimentBase
    {
        public TADoubleSet SampleRate;

        public TABoolSet Event1State;

        public TABoolSet Event2State;

        /// <summary>
        /// A list set holds both the available items and the indices of the selected ones, and the
        /// other list fields below work the same way.
        /// </summary>
        public TAListSet<string> UserMode;
        
        public TAListSet<string> DataMode;

        public TADoubleSet DataModeParam;

        public TAListSet<string> GDMType;

        /// <summary>
        /// Each gas type is a separate field and so a separate XML element; adding another gas
        /// needs a new field and changes the element set.
        /// </summary>
        public TAListSet<string> Gas1Type;
        public TAListSet<string> Gas2Type;
        public TAListSet<string> Gas3Type;
        public TAListSet<string> Gas4Type;
        public TAListSet<string> GasSelector;
        public TAListSet<string> GasSelectorFlowChannel3;

        public TABoolSet StopOnFlowError;
        public TABoolSet HaltOnError;

        public TAStringSet InstrumentLocation;

        public TABoolSet SampleSequencingEnable;


        public TAListSet<string> SelectHeatFlow;
        public TAListSet<string> MDSCSelectHeatFlow;

        public TAListSet<string> SelectLidType;

        public TABoolSet ExothermDown;
        public TAStringSet ReferencePanInfo;
        public TABoolSet AutoFillCooler;
        public TADoubleSet AutoFillPercent;
        public TABoolSet AutoFillDuringRuns;
        public TABoolSet AutoUnloadPansSequenceEnd;
        public TABoolSet SecondaryPurgeEnabled;
        public TABoolSet LeaveCoolerOnBetweenRuns;
        public TABoolSet LeaveCoolerOnAfterSequence;

        public TAListSet<string> CoolerType;
        /// <summary>
        /// The calibration identifiers are kept as plain string sets rather than System.Guid
        /// values.
        /// </summary>
        public TAStringSet TzeroCalGUID;
        public TAStringSet TemperatureCalGUID;
        public TAStringSet HeatCapacityCalGUID;
        public TAStringSet CellConstantCalGUID;
        public TAStringSet RevHeatCapacityCalGUID;
        public TAStringSet CellSerialNumber;
        public TAStringSet BalanceSerialNumber;
        public TAStringSet FurnaceSerialNumber;
        public TAStringSet ThermocoupleSerialNumber;
        public TAIntSet WeightCalPanNumber1;
        public TAIntSet WeightCalPanNumber2;
        public TADoubleSet WeightDifferential;
        public TADoubleSet PanDiffRatio;
        public TABoolSet WeightCalVerify;
        public TAStringSet InstrumentName;
        public TADoubleSet R;
        public TADoubleSet AR;
        public TADoubleSet S;
        public TADoubleSet AS;
        public TADoubleSet ENTl;
        public TADoubleSet ENCl;
        public TADoubleSet ENTh;
        public TADoubleSet ENCh;
        public TADoubleSet EHTl;
        public TADoubleSet EHCl;
        public TADoubleSet EHTh;
        public TADoubleSet EHCh;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it assigns no fields itself,
        /// so each setting stays null until the XML or a caller supplies it.
        /// </summary>
        public Preferences()
        { }

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public Preferences(bool instOffline, Preferences source)
            : base(instOffline, source)
        {
            // Assigned after the base constructor has run, so the flag ends up equal to the
            // argument whatever the base did with source.
            this.instOffline = instOffline;
        }

    }
}
