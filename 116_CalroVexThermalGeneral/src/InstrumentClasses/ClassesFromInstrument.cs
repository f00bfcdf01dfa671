// The data types of a Discovery thermal instrument's interface that the experiment classes hold and
// the accessor and the thermal views read by name: a procedure's test and sample information, its
// state and calibration set, a sequence's schedule, the instrument's preferences, configuration,
// gas settings, status block and the data file header. Not part of the main build: embedded as
// CalroVex.Thermal.Discovery.ThermalGeneral.ClassesFrom<InstType>Instrument.cs and compiled at run
// time by iiAccessor.CompileInstrumentClasses, which takes the instrument's own source
// (system.getDataTypeSourceParsed) in its place when that one is newer.
// lastmodified time : 12/14/2026 09:00:00 AM
using System;
using System.Reflection;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// TestInfo's own fields are value sets or nested sections; _InstrumentMode and _TestType are
    /// XmlIgnore views over InstrumentMode and TemplateName, so only the sets they read are
    /// serialized.
    /// </summary>
    [Serializable]
    public class TestInfo : ExperimentBase
    {
        public TAListSet<string> InstrumentMode;
        public TAListSet<string> TestType;
        public TAStringSet TemplateName;
        public TAStringSet Name;
        public TAStringSet Layout;
        public TAListSet<string> BasicSignalList;
        public TAListSet<string> SignalList;
        public PostTest PostTestParams;
        public PreTest PreTestParams;

        /// <summary>
        /// _testType stays out of XML, but GetObjectFieldInfo still lists it for TestInfo because
        /// no name filter there drops it.
        /// </summary>
        [XmlIgnore]
        public TATemplateListSet _testType;

        public TestInfo() { }

        /// <summary>
        /// Through ExperimentBase this copies each public field of source, giving nested elements
        /// new ids; with source null every field stays null.
        /// </summary>
        public TestInfo(bool instOffline, object source) : base(instOffline, source) { }

        /// <summary>
        /// The selected instrument mode, e.g. "DSC.InstrumentMode.Standard".
        /// </summary>
        [XmlIgnore]
        public string _InstrumentMode
        {
            get
            {
                // No items means no mode, whatever the selections hold.
                if (InstrumentMode == null || InstrumentMode.items == null || InstrumentMode.items.Length == 0)
                    return null;
                // Only the first selection counts and none means item 0: with items {"A","B"},
                // selections {1} gives "B" and empty selections give "A". A selection past the end
                // of items throws IndexOutOfRangeException.
                int selected = InstrumentMode.selections == null || InstrumentMode.selections.Length == 0 ? 0 : InstrumentMode.selections[0];
                return InstrumentMode.items[selected];
            }
            set
            {
                // Array.IndexOf needs an exact, case-sensitive match; a value not in items, or
                // missing items, leaves the selection as it was, while a match replaces all
                // selections with that one index.
                int index = InstrumentMode == null || InstrumentMode.items == null ? -1 : Array.IndexOf(InstrumentMode.items, value);
                if (index >= 0)
                    InstrumentMode.selections = new[] { index };
            }
        }

        [XmlIgnore]
        public string _TestType
        {
            // Reads TemplateName, not the TestType list; a null or empty template name reads as
            // "Common.Template.Custom".
            get { return TemplateName == null || string.IsNullOrEmpty(TemplateName.value) ? "Common.Template.Custom" : TemplateName.value; }
            // Puts a new set in place of the old TemplateName instead of changing the old set's
            // value.
            set { TemplateName = new TAStringSet(value); }
        }
    }

    [Serializable]
    public class PreTest : ExperimentBase
    {
        public TADoubleSet LoadTemperatureMax;
        public TADoubleSet LoadTemperatureMin;
        public TABoolSet EnableLoadTemp;
        public TABoolSet WaitForStability;
        public TAStringSet Layout;

        /// <summary>
        /// XmlSerializer and CreateExperimentObject with no arguments use this parameterless
        /// constructor, which leaves every field null.
        /// </summary>
        public PreTest() { }

        public PreTest(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class PostTest : ExperimentBase
    {
        public TADoubleSet AirCoolTime;
        public TADoubleSet DelayNext;
        public TABoolSet EnableAirCool;
        public TABoolSet UnloadToWaste;
        public TAStringSet Layout;

        public PostTest() { }

        public PostTest(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class SampleInfo : ExperimentBase
    {
        public TAStringSet Layout;
        public TAStringSet Name;
        public TADoubleSet SampleSize;
        public TADoubleSet SamplePanMass;
        public TAIntSet SamplePanNumber;
        public TADoubleSet ReferenceSize;
        public TADoubleSet ReferencePanMass;
        public TAIntSet ReferencePanNumber;
        public TAListSet<string> PanType;
        public TAStringSet FilePath;
        public TAStringSet Operator;
        public TAStringSet Comments;

        public SampleInfo() { }

        public SampleInfo(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class TestState : ExperimentBase
    {
        public TABoolSet Skip;
        public TAListSet<string> PostAction;
        public TAStringSet Status;

        public TestState() { }

        public TestState(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class CalibrationSetIDs : ExperimentBase
    {
        public TAStringSet TzeroCalGUID;
        public TAStringSet TemperatureCalGUID;
        public TAStringSet HeatCapacityCalGUID;
        public TAStringSet RevHeatCapacityCalGUID;
        public TAStringSet CellConstantCalGUID;

        /// <summary>
        /// A new set starts with every calibration at "Common.Strings.CalGuidNone"; the (bool,
        /// object) constructor does not do this, so a copy from a null source has null fields.
        /// </summary>
        public CalibrationSetIDs() : this("Common.Strings.CalGuidNone") { }

        /// <summary>
        /// Every calibration of the set is the given one.
        /// </summary>
        public CalibrationSetIDs(string calibrationId)
        {
            // Each calibration gets its own TAStringSet instance, so replacing one field's set
            // does not touch the other four.
            TzeroCalGUID = new TAStringSet(calibrationId);
            TemperatureCalGUID = new TAStringSet(calibrationId);
            HeatCapacityCalGUID = new TAStringSet(calibrationId);
            RevHeatCapacityCalGUID = new TAStringSet(calibrationId);
            CellConstantCalGUID = new TAStringSet(calibrationId);
        }

        public CalibrationSetIDs(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class ScheduleTime : ExperimentBase
    {
        public TAIntSet Year;
        public TAIntSet Month;
        public TAIntSet Day;
        public TAIntSet Hour;
        public TAIntSet Minute;
        public TAIntSet Second;
        public TAStringSet Frequency;
        public TADoubleSet RetryWindow;

        public ScheduleTime() { }

        public ScheduleTime(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class Preferences : ExperimentBase
    {
        public TAStringSet InstrumentName;
        public TABoolSet ExothermDown;
        public TAListSet<string> SelectHeatFlow;
        public TAListSet<string> SelectLidType;
        public TAListSet<string> CoolerType;
        public TAStringSet CellSerialNumber;
        public TABoolSet SampleSequencingEnable;

        public Preferences() { }

        public Preferences(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class Configuration : ExperimentBase
    {
        public TAStringSet InstrumentSerialNumber;
        public TAStringSet CabinetSerialNumber;
        public TAStringSet CellSerialNumber;
        public TAListSet<string> InstrumentType;
        public TAIntSet AccessoryBits;

        public Configuration() { }

        public Configuration(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class GDM : ExperimentBase
    {
        /// <summary>
        /// The initializers give a new GDM empty sets; the copy constructor then overwrites them
        /// with copies of the source's values, null ones included.
        /// </summary>
        public TAStringSet SerialNumber = new TAStringSet();
        public TADoubleSet USBSetting_Flow1Rate = new TADoubleSet();
        public TADoubleSet USBSetting_Flow2Rate = new TADoubleSet();

        public GDM() { }

        public GDM(bool instOffline, object source) : base(instOffline, source) { }
    }

    [Serializable]
    public class CustomDataObjects : ExperimentBase
    {
        /// <summary>
        /// As in GDM, these start as empty sets and the copy constructor replaces them with copies
        /// of the source's values.
        /// </summary>
        public TADoubleSet Cell_USBSetting_StandbyTemp = new TADoubleSet();
        public TAStringSet AutoSampler_SerialNumber = new TAStringSet();

        public CustomDataObjects() { }

        public CustomDataObjects(bool instOffline, object source) : base(instOffline, source) { }
    }

    /// <summary>
    /// The instrument's status values, each named after its field, that the accessor follows.
    /// </summary>
    [Serializable]
    public class StatusBlock : ExperimentBase
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the loop below fills an
        /// existing SBParameters.
        /// </summary>
        public SBParameters StatusParameters = new SBParameters();

        /// <summary>
        /// Neither StatusBlock nor SBParameters has a (bool, object) constructor, so
        /// ExperimentBase.Copy, which creates elements that way, cannot copy them.
        /// </summary>
        public StatusBlock()
        {
            // DeclaredOnly skips the inherited id, variableNames and instOffline. Each field type
            // needs a public parameterless constructor and a Name property, or reflection throws;
            // PCAStatus, for example, gets a new TAIntSet named "PCAStatus".
            foreach (FieldInfo field in typeof(SBParameters).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                object value = Activator.CreateInstance(field.FieldType);
                field.FieldType.GetProperty("Name").SetValue(value, field.Name, null);
                field.SetValue(StatusParameters, value);
            }
        }
    }

    /// <summary>
    /// With only the implicit constructor, every field is null until StatusBlock fills it.
    /// </summary>
    [Serializable]
    public class SBParameters : ExperimentBase
    {
        public TABoolSet AutoSamplerDeviceEnable;
        public TAIntSet PCAStatus;
        public TAIntSet SamplePanNumber;
        public TAStringSet CurrentSequenceId;
        public TAStringSet CurrentProcedureId;
        public TAStringSet CurrentSegmentId;
        public TAStringSet ProcedureStatus;
        public TAStringSet InstrumentState;
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer handle these value-set types wherever a member's declared type
    /// is a base of theirs, and write their runtime type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TADoubleSet))]
    [XmlInclude(typeof(TAIntSet))]
    [XmlInclude(typeof(TAStringSet))]
    [XmlInclude(typeof(TABoolSet))]
    [XmlInclude(typeof(TAListSet<string>))]
    public class DataFileHeader : ExperimentBase
    {
        public Procedure ExperimentProcedure;
        public Preferences Preferences;
        public Configuration Configuration;
        public TAListSet<string> ExperimentLog;
        public TAListSet<string> MethodLog;
        public TAListSet<string> CalibrationLog;
        /// <summary>
        /// Written as the HeaderBytes attribute and starts as ten '0' characters.
        /// </summary>
        [XmlAttribute(AttributeName = "HeaderBytes", DataType = "string")]
        public string headerBytes = "0000000000";
        /// <summary>
        /// These attributes start as empty strings rather than null, because XmlSerializer leaves
        /// out null attributes but writes empty ones.
        /// </summary>
        [XmlAttribute]
        public string TypeID = "";
        [XmlAttribute]
        public string FileID = "";
        [XmlAttribute]
        public string FileState = "";
        /// <summary>
        /// In XML the attribute is named Language, while the field is Locale.
        /// </summary>
        [XmlAttribute(AttributeName = "Language")]
        public string Locale = "";
        [XmlAttribute]
        public string InstrumentModel = "";
        [XmlAttribute]
        public string InstrumentSerialNumber = "";
        [XmlAttribute]
        public string ExperimentTimeStamp = "";
    }
}
