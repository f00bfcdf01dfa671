/*
 * Defines fixed vocabularies of Immutable2 keywords, one static class per vocabulary. Each keyword
 * is built at static initialization by passing the class's Namespace constant and a member name to
 * Keyword.Intern. Most vocabularies are plain lists of fields. AttributeCardinality and
 * AttributeDataType also collect their keywords into an AllFields set. AttributeFields links these
 * together: it registers three field specifications through T.Spec.Register, and two of them limit
 * their values with an is-in-set predicate built from those AllFields sets. No member changes
 * after it is set: each one is a const or a static readonly field assigned once.
 */
using System;
using System.Text;
using T = Immutable2.Specification;

namespace CalroVex.Common.LegacyTriFileFormat
{
    #region App View Type

    /// <summary>
    /// Holds the view kinds as keywords. Unlike AttributeDataType, this class builds no AllFields
    /// set, so no predicate in this file checks values against it. Adding a view kind only needs
    /// another field with its own name string.
    /// </summary>
    public static class AppViewType
    {
        /// <summary>
        /// Every Intern call in this class takes this literal as its first argument. It is written
        /// out by hand and not derived from the C# namespace, so renaming the C# namespace leaves
        /// it unchanged, while editing it changes what each keyword is interned with. Because it is
        /// const, C# copies its value into any assembly that reads it, so those assemblies must be
        /// rebuilt after a change.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AppViewType";

        /// <summary>
        /// The second argument repeats the field's name here, but nothing enforces that. Intern
        /// receives the string, not the C# identifier, so renaming the field alone leaves the
        /// keyword as it was.
        /// </summary>
        public static readonly Immutable2.Keyword Base = Immutable2.Keyword.Intern(Namespace, "Base");

        public static readonly Immutable2.Keyword Sample = Immutable2.Keyword.Intern(Namespace, "Sample");

        public static readonly Immutable2.Keyword Geometry = Immutable2.Keyword.Intern(Namespace, "Geometry");

        public static readonly Immutable2.Keyword Procedure = Immutable2.Keyword.Intern(Namespace, "Procedure");

        public static readonly Immutable2.Keyword Graph = Immutable2.Keyword.Intern(Namespace, "Graph");

        public static readonly Immutable2.Keyword Sheet = Immutable2.Keyword.Intern(Namespace, "Sheet");

        public static readonly Immutable2.Keyword Vmb = Immutable2.Keyword.Intern(Namespace, "Vmb");

        public static readonly Immutable2.Keyword IseSrc = Immutable2.Keyword.Intern(Namespace, "IseSrc");

        public static readonly Immutable2.Keyword DeComp = Immutable2.Keyword.Intern(Namespace, "DeComp");

        public static readonly Immutable2.Keyword ScalarPool = Immutable2.Keyword.Intern(Namespace, "ScalarPool");

        public static readonly Immutable2.Keyword Splits = Immutable2.Keyword.Intern(Namespace, "Splits");

        public static readonly Immutable2.Keyword PointGraph = Immutable2.Keyword.Intern(Namespace, "PointGraph");

        public static readonly Immutable2.Keyword PointImage = Immutable2.Keyword.Intern(Namespace, "PointImage");

        public static readonly Immutable2.Keyword ExperimentDetails = Immutable2.Keyword.Intern(Namespace, "ExperimentDetails");

        public static readonly Immutable2.Keyword GeometryCalibration = Immutable2.Keyword.Intern(Namespace, "GeometryCalibration");

        public static readonly Immutable2.Keyword InstrumentCalibration = Immutable2.Keyword.Intern(Namespace, "InstrumentCalibration");

        public static readonly Immutable2.Keyword InstrumentDiagnostic = Immutable2.Keyword.Intern(Namespace, "InstrumentDiagnostic");

        public static readonly Immutable2.Keyword TemperatureSystemCalibration = Immutable2.Keyword.Intern(Namespace, "TemperatureSystemCalibration");

        public static readonly Immutable2.Keyword AccessoryCalibration = Immutable2.Keyword.Intern(Namespace, "AccessoryCalibration");

        public static readonly Immutable2.Keyword Service = Immutable2.Keyword.Intern(Namespace, "Service");

        /// <summary>
        /// Like every member of this class, this field is set once during static initialization and
        /// is never reassigned.
        /// </summary>
        public static readonly Immutable2.Keyword SyteRobleView = Immutable2.Keyword.Intern(Namespace, "SyteRobleView");

        public static readonly Immutable2.Keyword ThermalHistoryView = Immutable2.Keyword.Intern(Namespace, "ThermalHistoryView");

        public static readonly Immutable2.Keyword ThermalExperimentDetails = Immutable2.Keyword.Intern(Namespace, "ThermalExperimentDetails");

        public static readonly Immutable2.Keyword ThermalCalExperiment = Immutable2.Keyword.Intern(Namespace, "ThermalCalExperiment");

        public static readonly Immutable2.Keyword Verification = Immutable2.Keyword.Intern(Namespace, "Verification");

        public static readonly Immutable2.Keyword PhaseCalibration = Immutable2.Keyword.Intern(Namespace, "PhaseCalibration");

        public static readonly Immutable2.Keyword FilterCalibration = Immutable2.Keyword.Intern(Namespace, "FilterCalibration");

        public static readonly Immutable2.Keyword TZeroCalibration = Immutable2.Keyword.Intern(Namespace, "TZeroCalibration");

        public static readonly Immutable2.Keyword TempCellConst = Immutable2.Keyword.Intern(Namespace, "TempCellConst");

        public static readonly Immutable2.Keyword HeatCapCalibration = Immutable2.Keyword.Intern(Namespace, "HeatCapCalibration");

        public static readonly Immutable2.Keyword TempCellConstSet = Immutable2.Keyword.Intern(Namespace, "TempCellConstSet");

        public static readonly Immutable2.Keyword OrcheTestView = Immutable2.Keyword.Intern(Namespace, "OrcheTestView");

        public static readonly Immutable2.Keyword ThermalCalHistoryView = Immutable2.Keyword.Intern(Namespace, "ThermalCalHistoryView");

        public static readonly Immutable2.Keyword TGAWeightCalibration = Immutable2.Keyword.Intern(Namespace, "TGAWeightCalibration");

        public static readonly Immutable2.Keyword TGATare = Immutable2.Keyword.Intern(Namespace, "TGATare");

        public static readonly Immutable2.Keyword TGAPreWeigh = Immutable2.Keyword.Intern(Namespace, "TGAPreWeigh");

        public static readonly Immutable2.Keyword TGAAutoWeight = Immutable2.Keyword.Intern(Namespace, "TGAAutoWeight");

        public static readonly Immutable2.Keyword TGACycleTest = Immutable2.Keyword.Intern(Namespace, "TGACycleTest");

        public static readonly Immutable2.Keyword ADGainCalibration = Immutable2.Keyword.Intern(Namespace, "ADGainCalibration");

        public static readonly Immutable2.Keyword TGATempCalibration = Immutable2.Keyword.Intern(Namespace, "TGATempCalibration");

        public static readonly Immutable2.Keyword ResultsLog = Immutable2.Keyword.Intern(Namespace, "ResultsLog");

        public static readonly Immutable2.Keyword SAWeightCalibration = Immutable2.Keyword.Intern(Namespace, "SAWeightCalibration");

        public static readonly Immutable2.Keyword SATare = Immutable2.Keyword.Intern(Namespace, "SATare");

        public static readonly Immutable2.Keyword SAPreWeigh = Immutable2.Keyword.Intern(Namespace, "SAPreWeigh");

        public static readonly Immutable2.Keyword SAAutoWeight = Immutable2.Keyword.Intern(Namespace, "SAAutoWeight");

        public static readonly Immutable2.Keyword SACycleTest = Immutable2.Keyword.Intern(Namespace, "SACycleTest");

        public static readonly Immutable2.Keyword SATempCalibration = Immutable2.Keyword.Intern(Namespace, "SATempCalibration");

        public static readonly Immutable2.Keyword SDTWtCalibration = Immutable2.Keyword.Intern(Namespace, "SDTWtCalibration");

        /// <summary>
        /// This keyword is interned and exposed exactly like its neighbours. Nothing in this class
        /// excludes it or treats it differently.
        /// </summary>
        public static readonly Immutable2.Keyword Deprecated = Immutable2.Keyword.Intern(Namespace, "Deprecated");

        public static readonly Immutable2.Keyword SplinePhaseCalibration = Immutable2.Keyword.Intern(Namespace, "SplinePhaseCalibration");

        public static readonly Immutable2.Keyword OspPhaseCalibration = Immutable2.Keyword.Intern(Namespace, "OspPhaseCalibration");

        public static readonly Immutable2.Keyword OspForcePosCalibration = Immutable2.Keyword.Intern(Namespace, "OspForcePosCalibration");

        public static readonly Immutable2.Keyword DMAForcePosCalibration = Immutable2.Keyword.Intern(Namespace, "DMAForcePosCalibration");

        public static readonly Immutable2.Keyword SimpleStep = Immutable2.Keyword.Intern(Namespace, "SimpleStep");

        public static readonly Immutable2.Keyword ThermalSchedule = Immutable2.Keyword.Intern(Namespace, "ThermalSchedule");

        public static readonly Immutable2.Keyword DMAForcePosAnalysis = Immutable2.Keyword.Intern(Namespace, "DMAForcePosAnalysis");

        public static readonly Immutable2.Keyword DMAInertiaPhaseAnalysis = Immutable2.Keyword.Intern(Namespace, "DMAInertiaPhaseAnalysis");

        public static readonly Immutable2.Keyword MercuryExperiments = Immutable2.Keyword.Intern(Namespace, "MercuryExperiments");

        public static readonly Immutable2.Keyword MercuryHistory = Immutable2.Keyword.Intern(Namespace, "MercuryHistory");

        public static readonly Immutable2.Keyword MercuryCalibration = Immutable2.Keyword.Intern(Namespace, "MercuryCalibration");

        public static readonly Immutable2.Keyword T1Calibration = Immutable2.Keyword.Intern(Namespace, "T1Calibration");

        public static readonly Immutable2.Keyword DMAInertiaMassCalibration = Immutable2.Keyword.Intern(Namespace, "DMAInertiaMassCalibration");

        public static readonly Immutable2.Keyword SDTBaselineCalibration = Immutable2.Keyword.Intern(Namespace, "SDTBaselineCalibration");

        public static readonly Immutable2.Keyword SDTHeatFlowCalibration = Immutable2.Keyword.Intern(Namespace, "SDTHeatFlowCalibration");

        public static readonly Immutable2.Keyword DMAEncoderCorrCalibration = Immutable2.Keyword.Intern(Namespace, "DMAEncoderCorrCalibration");

        public static readonly Immutable2.Keyword TGAMagnetCalibration = Immutable2.Keyword.Intern(Namespace, "TGAMagnetCalibration");

        public static readonly Immutable2.Keyword DMAThermocoupleCalibration = Immutable2.Keyword.Intern(Namespace, "DMAThermocoupleCalibration");

        /// <summary>
        /// This one and ExperimentDetails are interned from different name strings under the same
        /// Namespace, so Intern receives different arguments for them.
        /// </summary>
        public static readonly Immutable2.Keyword LegacyExperimentDetails = Immutable2.Keyword.Intern(Namespace, "LegacyExperimentDetails");

        public static readonly Immutable2.Keyword TGADTACalibration = Immutable2.Keyword.Intern(Namespace, "TGADTACalibration");

        public static readonly Immutable2.Keyword Report = Immutable2.Keyword.Intern(Namespace, "Report");

        public static readonly Immutable2.Keyword Blockly = Immutable2.Keyword.Intern(Namespace, "Blockly");

        public static readonly Immutable2.Keyword Python = Immutable2.Keyword.Intern(Namespace, "Python");

        public static readonly Immutable2.Keyword Force = Immutable2.Keyword.Intern(Namespace, "Force");

        public static readonly Immutable2.Keyword TMATempCalibration = Immutable2.Keyword.Intern(Namespace, "TMATempCalibration");

        public static readonly Immutable2.Keyword TMACTECalibration = Immutable2.Keyword.Intern(Namespace, "TMACTECalibration");

        public static readonly Immutable2.Keyword TMAProbe = Immutable2.Keyword.Intern(Namespace, "TMAProbe");

        public static readonly Immutable2.Keyword TMAPhase = Immutable2.Keyword.Intern(Namespace, "TMAPhase");

        public static readonly Immutable2.Keyword TMACompliance = Immutable2.Keyword.Intern(Namespace, "TMACompliance");

        public static readonly Immutable2.Keyword TMAMTMACTECalibration = Immutable2.Keyword.Intern(Namespace, "TMAMTMACTECalibration");

        public static readonly Immutable2.Keyword SAHumidityVerification = Immutable2.Keyword.Intern(Namespace, "SAHumidityVerification");

        public static readonly Immutable2.Keyword DebugView = Immutable2.Keyword.Intern(Namespace, "DebugView");

        public static readonly Immutable2.Keyword BqrMethod = Immutable2.Keyword.Intern(Namespace, "BqrMethod");

        /// <summary>
        /// No set is built from this class, so members can be added in any position without an
        /// ordering concern.
        /// </summary>
        public static readonly Immutable2.Keyword IsothermalKCellCalibration = Immutable2.Keyword.Intern(Namespace, "IsothermalKCellCalibration");
    }

    #endregion App View Type

    #region Arrowhead Style

    /// <summary>
    /// None is an ordinary keyword here, distinct from a null field. The absence of an arrowhead is
    /// therefore expressed by a value of this vocabulary.
    /// </summary>
    public static class ArrowheadStyle
    {
        /// <summary>
        /// Each class has its own Namespace literal. For example, ArrowheadStyle.None and
        /// AttachmentType.None are both interned with the name "None" but with different namespace
        /// strings.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ArrowheadStyle";

        public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");

        public static readonly Immutable2.Keyword SmallArrow = Immutable2.Keyword.Intern(Namespace, "SmallArrow");

        public static readonly Immutable2.Keyword LargeArrow = Immutable2.Keyword.Intern(Namespace, "LargeArrow");

        public static readonly Immutable2.Keyword Circle = Immutable2.Keyword.Intern(Namespace, "Circle");

        public static readonly Immutable2.Keyword Target = Immutable2.Keyword.Intern(Namespace, "Target");

        public static readonly Immutable2.Keyword VerticalLine = Immutable2.Keyword.Intern(Namespace, "VerticalLine");

        public static readonly Immutable2.Keyword HorizontalLine = Immutable2.Keyword.Intern(Namespace, "HorizontalLine");
    }

    #endregion Arrowhead Style

    #region Attachment Type

    /// <summary>
    /// Like ArrowheadStyle, this vocabulary carries its own None member instead of relying on null.
    /// </summary>
    public static class AttachmentType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AttachmentType";

        /// <summary>
        /// The name "None" appears in several classes. Only this class's Namespace, passed
        /// alongside it, tells the calls apart.
        /// </summary>
        public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");

        public static readonly Immutable2.Keyword ResultsMatrix = Immutable2.Keyword.Intern(Namespace, "ResultsMatrix");

        public static readonly Immutable2.Keyword Image = Immutable2.Keyword.Intern(Namespace, "Image");

        public static readonly Immutable2.Keyword TextDocument = Immutable2.Keyword.Intern(Namespace, "TextDocument");

        public static readonly Immutable2.Keyword WordDocument = Immutable2.Keyword.Intern(Namespace, "WordDocument");

        public static readonly Immutable2.Keyword Native = Immutable2.Keyword.Intern(Namespace, "Native");

        public static readonly Immutable2.Keyword Video = Immutable2.Keyword.Intern(Namespace, "Video");
    }

    #endregion Attachment Type

    #region Attachment Video Format

    /// <summary>
    /// This class is separate from AttachmentType and is interned under its own Namespace. Its four
    /// members share no keyword with AttachmentType.Video.
    /// </summary>
    public static class AttachmentVideoFormat
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AttachmentVideoFormat";

        public static readonly Immutable2.Keyword Avi = Immutable2.Keyword.Intern(Namespace, "Avi");

        public static readonly Immutable2.Keyword MultiPageTiff = Immutable2.Keyword.Intern(Namespace, "MultiPageTiff");

        public static readonly Immutable2.Keyword Mpg4 = Immutable2.Keyword.Intern(Namespace, "Mpg4");

        public static readonly Immutable2.Keyword MultipleImages = Immutable2.Keyword.Intern(Namespace, "MultipleImages");
    }

    #endregion Attachment Video Format

    #region Attachment Visual Notification

    /// <summary>
    /// Expresses a yes/no choice as two keywords instead of a bool, so it is stored and compared
    /// the same way as the other vocabularies in this file.
    /// </summary>
    public static class AttachmentVisualNotification
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AttachmentVisualNotification";

        public static readonly Immutable2.Keyword No = Immutable2.Keyword.Intern(Namespace, "No");

        public static readonly Immutable2.Keyword Yes = Immutable2.Keyword.Intern(Namespace, "Yes");
    }

    #endregion Attachment Visual Notification

    #region Attribute Cardinality

    /// <summary>
    /// Uses the "Encoding.EAV" family of namespaces rather than the per-contract prefix above.
    /// AttributeFields.Cardinality reads this class's AllFields set to validate values.
    /// </summary>
    public static class AttributeCardinality
    {
        /// <summary>
        /// This namespace is one level below AttributeFields.Namespace. Changing it changes the
        /// keywords that the Cardinality predicate accepts.
        /// </summary>
        public const string Namespace = "Encoding.EAV.AttributeCardinality";

        public static readonly Immutable2.Keyword One = Immutable2.Keyword.Intern(Namespace, "One");

        public static readonly Immutable2.Keyword Many = Immutable2.Keyword.Intern(Namespace, "Many");

        /// <summary>
        /// C# runs static field initializers in textual order, so this set can read One and Many
        /// only because they are declared above it. If a member is moved below this line, the set
        /// reads it before it is assigned.
        /// </summary>
        public static readonly Immutable2.IImmutableSet AllFields = Immutable2.ImmutableSet.Create(One, Many);
    }

    #endregion Attribute Cardinality

    #region Attribute Data Type

    /// <summary>
    /// Member names such as String, DateTime, Guid and Keyword shadow the matching type names
    /// inside this class. That is why the field types are written fully as Immutable2.Keyword.
    /// </summary>
    public static class AttributeDataType
    {
        /// <summary>
        /// AttributeFields.DataType accepts only keywords from this vocabulary, through the
        /// AllFields set below.
        /// </summary>
        public const string Namespace = "Encoding.EAV.AttributeDataType";

        /// <summary>
        /// Each data-type keyword is interned under the Namespace above with its own name string.
        /// These are keywords, not .NET types.
        /// </summary>
        public static readonly Immutable2.Keyword Boolean = Immutable2.Keyword.Intern(Namespace, "Boolean");

        public static readonly Immutable2.Keyword String = Immutable2.Keyword.Intern(Namespace, "String");

        public static readonly Immutable2.Keyword DateTime = Immutable2.Keyword.Intern(Namespace, "DateTime");

        public static readonly Immutable2.Keyword Keyword = Immutable2.Keyword.Intern(Namespace, "Keyword");

        public static readonly Immutable2.Keyword Symbol = Immutable2.Keyword.Intern(Namespace, "Symbol");

        public static readonly Immutable2.Keyword UInt8 = Immutable2.Keyword.Intern(Namespace, "UInt8");

        public static readonly Immutable2.Keyword Int16 = Immutable2.Keyword.Intern(Namespace, "Int16");

        public static readonly Immutable2.Keyword UInt16 = Immutable2.Keyword.Intern(Namespace, "UInt16");

        public static readonly Immutable2.Keyword Int32 = Immutable2.Keyword.Intern(Namespace, "Int32");

        public static readonly Immutable2.Keyword UInt32 = Immutable2.Keyword.Intern(Namespace, "UInt32");

        public static readonly Immutable2.Keyword Int64 = Immutable2.Keyword.Intern(Namespace, "Int64");

        public static readonly Immutable2.Keyword Double = Immutable2.Keyword.Intern(Namespace, "Double");

        public static readonly Immutable2.Keyword Single = Immutable2.Keyword.Intern(Namespace, "Single");

        public static readonly Immutable2.Keyword Guid = Immutable2.Keyword.Intern(Namespace, "Guid");

        public static readonly Immutable2.Keyword EntityReference = Immutable2.Keyword.Intern(Namespace, "EntityReference");

        public static readonly Immutable2.Keyword ExternalDataReference = Immutable2.Keyword.Intern(Namespace, "ExternalDataReference");

        /// <summary>
        /// This set lists all sixteen members declared above it, in declaration order. A new data
        /// type must be declared above this line and also added here; otherwise
        /// AttributeFields.DataType's is-in-set predicate will not accept it.
        /// </summary>
        public static readonly Immutable2.IImmutableSet AllFields = Immutable2.ImmutableSet.Create(Boolean, String, DateTime, Keyword, Symbol, UInt8, Int16, UInt16, Int32, UInt32, Int64, Double, Single, Guid, EntityReference, ExternalDataReference);
    }

    #endregion Attribute Data Type

    #region Attribute Fields

    /// <summary>
    /// Registers the attribute field specifications. Each call to T.Spec.Register takes this class
    /// as the owning type, a keyword under "Encoding.EAV", and a factory delegate for the
    /// predicate. The result of each call is wrapped in an Immutable2.Field of Keyword.
    /// </summary>
    public static class AttributeFields
    {
        /// <summary>
        /// This namespace is the parent of the AttributeCardinality and AttributeDataType
        /// namespaces. The three field keywords Name, DataType and Cardinality are interned
        /// directly under it.
        /// </summary>
        public const string Namespace = "Encoding.EAV";

        /// <summary>
        /// The predicate is passed as a lambda, not as a value, so it is built only when the
        /// delegate is invoked. For Name, the lambda returns a reference to IsKeywordPredicate
        /// rather than a set-membership check, so any keyword passes that reference, not just one
        /// from a fixed vocabulary.
        /// </summary>
        public static readonly Immutable2.Field<Immutable2.Keyword> Name = new Immutable2.Field<Immutable2.Keyword>(T.Spec.Register(typeof(AttributeFields), Immutable2.Keyword.Intern(Namespace, "Name"), (() => { return T.Spec.CreateReference(T.Spec.IsKeywordPredicate); })));

        /// <summary>
        /// Method used to encode attribute's value.
        /// </summary>
        public static readonly Immutable2.Field<Immutable2.Keyword> DataType = new Immutable2.Field<Immutable2.Keyword>(T.Spec.Register(typeof(AttributeFields), Immutable2.Keyword.Intern(Namespace, "DataType"), (() => { return T.Spec.CreateIsInSetPredicate(CalroVex.Common.LegacyTriFileFormat.AttributeDataType.AllFields); })));

        /// <summary>
        /// This works like DataType but validates against AttributeCardinality.AllFields, which
        /// allows only One and Many. The set is read inside the lambda, so AttributeCardinality is
        /// initialized, if it has not been already, only when the delegate runs.
        /// </summary>
        public static readonly Immutable2.Field<Immutable2.Keyword> Cardinality = new Immutable2.Field<Immutable2.Keyword>(T.Spec.Register(typeof(AttributeFields), Immutable2.Keyword.Intern(Namespace, "Cardinality"), (() => { return T.Spec.CreateIsInSetPredicate(CalroVex.Common.LegacyTriFileFormat.AttributeCardinality.AllFields); })));
    }

    #endregion Attribute Fields

    #region Auto Size Type

    /// <summary>
    /// Both is interned from its own name. Nothing here builds it by combining X and Y, so it is a
    /// separate value of the vocabulary.
    /// </summary>
    public static class AutoSizeType
    {
        /// <summary>
        /// This namespace is separate from AxisLinePosition and AxisScalingMode, even though all
        /// three concern layout on the same graph.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AutoSizeType";

        public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");

        public static readonly Immutable2.Keyword X = Immutable2.Keyword.Intern(Namespace, "X");

        public static readonly Immutable2.Keyword Y = Immutable2.Keyword.Intern(Namespace, "Y");

        public static readonly Immutable2.Keyword Both = Immutable2.Keyword.Intern(Namespace, "Both");
    }

    #endregion Auto Size Type

    #region Axis Line Position

    /// <summary>
    /// Each value names two sides at once, so one keyword covers both the horizontal-axis case and
    /// the vertical-axis case.
    /// </summary>
    public static class AxisLinePosition
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AxisLinePosition";

        public static readonly Immutable2.Keyword TopOrRight = Immutable2.Keyword.Intern(Namespace, "TopOrRight");

        public static readonly Immutable2.Keyword BottomOrLeft = Immutable2.Keyword.Intern(Namespace, "BottomOrLeft");
    }

    #endregion Axis Line Position

    #region Axis Scaling Mode

    /// <summary>
    /// Each scaling mode is a single keyword, not a set of flags. Variants such as ExpandableBoth
    /// and ExpandableBothAfterInitial are separate members and must each be listed where they are
    /// needed.
    /// </summary>
    public static class AxisScalingMode
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AxisScalingMode";

        public static readonly Immutable2.Keyword Log = Immutable2.Keyword.Intern(Namespace, "Log");

        public static readonly Immutable2.Keyword Nice = Immutable2.Keyword.Intern(Namespace, "Nice");

        public static readonly Immutable2.Keyword FullScale = Immutable2.Keyword.Intern(Namespace, "FullScale");

        /// <summary>
        /// The three Expandable members differ only in their name strings. Each is a separate
        /// keyword, not a base mode plus an option.
        /// </summary>
        public static readonly Immutable2.Keyword ExpandableMax = Immutable2.Keyword.Intern(Namespace, "ExpandableMax");

        public static readonly Immutable2.Keyword ExpandableMin = Immutable2.Keyword.Intern(Namespace, "ExpandableMin");

        public static readonly Immutable2.Keyword ExpandableBoth = Immutable2.Keyword.Intern(Namespace, "ExpandableBoth");

        /// <summary>
        /// The AfterInitial variants are interned under their own names, apart from the plain
        /// Expandable members above.
        /// </summary>
        public static readonly Immutable2.Keyword ExpandableMaxAfterInitial = Immutable2.Keyword.Intern(Namespace, "ExpandableMaxAfterInitial");

        public static readonly Immutable2.Keyword ExpandableMinAfterInitial = Immutable2.Keyword.Intern(Namespace, "ExpandableMinAfterInitial");

        public static readonly Immutable2.Keyword ExpandableBothAfterInitial = Immutable2.Keyword.Intern(Namespace, "ExpandableBothAfterInitial");

        /// <summary>
        /// FullScaleExpanded is the last mode and is separate from FullScale. No AllFields set is
        /// built for this class, so adding a mode needs no further update here.
        /// </summary>
        public static readonly Immutable2.Keyword FullScaleExpanded = Immutable2.Keyword.Intern(Namespace, "FullScaleExpanded");
    }

    #endregion Axis Scaling Mode
}
