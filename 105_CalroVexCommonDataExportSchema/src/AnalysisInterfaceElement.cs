/*
 * Declares a fixed catalog of typed fields for the AnalysisInterfaceElement namespace and a lookup
 * from scalar Guid to those fields. Each public static readonly field pairs one value type
 * (string, int, double, bool or Guid) with a keyword interned from the namespace text and the
 * field's own name. After every field exists, one last initializer builds an immutable
 * Guid-to-field dictionary from explicit Guid and field pairs. It passes that dictionary, with the
 * namespace text, through GeneralScalarFieldsFactory and stores whatever that call returns. Static
 * readonly initializers run in textual order, so that dictionary has to stay below every field it
 * names.
 */
using System;
using Immutable2;
using CalroVex.Common.DataExportSchema.ScalarBasedFields;

#pragma warning disable 1591

namespace CalroVex.Common.DataExportSchema
{
    public static class AnalysisInterfaceElement
    {
        /// <summary>
        /// A compile-time constant holding the same text that every Keyword.Intern call below and
        /// the final factory call pass as their own literals. A C# const is copied into each
        /// assembly that reads it, so changing the value means rebuilding those callers. The
        /// initializers repeat the literal and do not read this constant, so editing the constant
        /// alone changes no keyword; keep the constant and the literals in step. Reading this
        /// constant never triggers the static initialization of the type.
        /// </summary>
        public const string Namespace = "AnalysisInterfaceElement";
        /// <summary>
        /// A string-typed field whose keyword is interned with the name Type. Unlike most fields
        /// here, it has no pair in the explicit Guid list at the bottom. A Guid lookup through
        /// FieldByScalarId can reach it only if the factory call adds it, which this class cannot
        /// show, so Guid-driven code should not assume it is there.
        /// </summary>
        public static readonly IField<string> Type = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Type"));
        /// <summary>
        /// The same shape as Type: a string field interned as Name, with no pair in the explicit
        /// Guid list. The keyword text comes from the string argument, not from the C# identifier.
        /// Renaming the identifier alone therefore keeps the keyword text as it is, but every C#
        /// reference to the field must follow the new name.
        /// </summary>
        public static readonly IField<string> Name = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Name"));
        /// <summary>
        /// The first field that does get a Guid pair, and it is typed int. The dictionary's values
        /// are typed only as IField, so code that resolves this field by Guid gets back the
        /// non-generic view. It must recover the IField&lt;int&gt; form before it can treat the
        /// value as an integer. The first pair in the list maps its Guid to this object.
        /// </summary>
        public static readonly IField<int> Iterations = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "Iterations"));
        /// <summary>
        /// A double-typed field. Every field here follows one pattern: new Field&lt;T&gt; around
        /// Keyword.Intern with the namespace literal and a name literal. T is declared only here,
        /// so changing T on a field that already has a Guid pair changes the type that every lookup
        /// by that Guid resolves to. Data written under the old type would then meet a field of the
        /// new one.
        /// </summary>
        public static readonly IField<double> SignalMaxY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMaxY"));
        /// <summary>
        /// The fourth of TGAAutoWeightLoss1 to TGAAutoWeightLoss4. All four are doubles and each
        /// has its own Guid pair. The digit is part of the keyword text, so the four are
        /// independent fields, and nothing in this class links them or checks that they are set
        /// together. The parallel TGAAutoWeightLossPresent1 to 4 are bools and
        /// TGAAutoWeightLossPercent1 to 4 are doubles.
        /// </summary>
        public static readonly IField<double> TGAAutoWeightLoss4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLoss4"));
        /// <summary>
        /// A double-typed field. The Guid pairs below follow the declaration order of these fields,
        /// with Type and Name left out, so a new field is easiest to check when its pair goes at
        /// the matching position. Lookups by key do not depend on that order, so the only ordering
        /// rule that affects behavior is that the dictionary comes after all the fields.
        /// </summary>
        public static readonly IField<double> SignalMinOverMagnitude = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMinOverMagnitude"));
        /// <summary>
        /// One of three double fields named TOnsetCrossLinking, TOnsetZeroPercentCrossLinked and
        /// TOnsetHundredPercentCrossLinked. The ShapeFactor and TC groups follow the same naming.
        /// Each keyword keeps the exact casing of its literal, for example TcZeroPercentCrossLinked
        /// next to TCCrossLinking and TCHundredPercentCrossLinked. Any consumer that matches names
        /// by exact text has to use those casings.
        /// </summary>
        public static readonly IField<double> TOnsetCrossLinking = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TOnsetCrossLinking"));
        /// <summary>
        /// A double field. PowderCompressibilityAtX is declared separately with its own Guid, so
        /// the two keywords never share a value through this class. Any link between them has to be
        /// made by the code that fills and reads them.
        /// </summary>
        public static readonly IField<double> PowderCompressibility = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderCompressibility"));
        /// <summary>
        /// The X half of the TransitionTangentEndpoint pair. TransitionTangentEndpointY is a
        /// separate double, and TransitionTangentType is a string. The Onset, Endset and End
        /// tangents repeat this shape: an X and a Y endpoint as doubles plus a string type, each
        /// with its own Guid.
        /// </summary>
        public static readonly IField<double> TransitionTangentEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TransitionTangentEndpointX"));
        /// <summary>
        /// EndsetX sits with EndsetY, EndsetTime and EndsetTemperature, all doubles. The Time and
        /// Temperature members are declared at the bottom of the class, and their Guid keys are
        /// written with Guid.Parse instead of the Guid constructor. Both produce Guid values of the
        /// same kind, so the lookup treats all four alike.
        /// </summary>
        public static readonly IField<double> EndsetX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetX"));
        /// <summary>
        /// One of fifteen FindPeaks fields: Peak1 to Peak5, each with an X and a Y typed double and
        /// a Found typed bool. Every one is its own keyword with its own Guid. Nothing here ties
        /// Peak2X to Peak2Found, so code that reads the coordinates only when Found is true must
        /// enforce that itself.
        /// </summary>
        public static readonly IField<double> FindPeaks_Peak2X = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak2X"));
        /// <summary>
        /// A bool field in the RunInt group. RunInt_Normalized and RunInt_Inverted are bools;
        /// RunInt_TotalArea, RunInt_HfIntegral and RunInt_NormHfIntegral are doubles;
        /// RunInt_IntegralType and RunInt_BaselineType are strings. The underscore is plain text
        /// inside the keyword name and carries no structure for the Keyword.Intern call, which
        /// receives the whole literal as one name.
        /// </summary>
        public static readonly IField<bool> RunInt_Normalized = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_Normalized"));
        /// <summary>
        /// The first of ten double fields ending in RSquared, the others being Cross, Casson,
        /// Sisko, Carreau, CarreauYasuda, HerschelBulkley, Williamson, Newtonian and Bingham. The
        /// PowerLaw group also has PowerLawExponent and PowerLawMultiplier. Each of these gets its
        /// own Guid, so adding another fit result here means adding both a declaration and a pair
        /// below.
        /// </summary>
        public static readonly IField<double> PowerLawRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowerLawRSquared"));
        /// <summary>
        /// The first of the YieldLocus group. Every YieldLocus field is a double except
        /// YieldLocusShearDataProrating, which is a string. A string field stores whatever text the
        /// producer writes, so any check on which values are allowed has to happen outside this
        /// class.
        /// </summary>
        public static readonly IField<double> YieldLocusPreshearStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusPreshearStress"));
        public static readonly IField<bool> RunInt_Inverted = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_Inverted"));
        public static readonly IField<double> FindPeaks_Peak3Y = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak3Y"));
        /// <summary>
        /// An int field next to DividePeak (bool), DividePeakVariable (string), DividePeakByValue
        /// (double), DividePeakType (string) and PeakDivideAtValue (double). Because this one is
        /// int, a fractional count cannot be carried through the typed field, while the value
        /// fields remain doubles.
        /// </summary>
        public static readonly IField<int> DividePeakIntoCount = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "DividePeakIntoCount"));
        /// <summary>
        /// A double field in the PeakMax group. PeakMaxTime, PeakMaxTemperature, PeakMaxX,
        /// PeakMaxXSignal and PeakMaxY are doubles, PeakMaxSense is a string and
        /// PeakMaxSuppressBaseline is a bool. Each is keyed separately, so consumers find them one
        /// by one and not as a group.
        /// </summary>
        public static readonly IField<double> PeakMaxTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxTime"));
        /// <summary>
        /// One of six DividedIntegral doubles: Area, AreaUnsigned, Enthalpy, EnthalpyUnsigned,
        /// EnthalpyNormalized and EnthalpyNormalizedUnsigned. This class holds each as a separate
        /// keyword. Any relation between a signed value and its Unsigned partner is up to the
        /// producer, because nothing here computes one from the other.
        /// </summary>
        public static readonly IField<double> DividedIntegralEnthalpyNormalized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralEnthalpyNormalized"));
        /// <summary>
        /// Separate from IsoThermTemperature, declared further down. The two literals differ, so
        /// they intern to different keywords and carry different Guids, and a value written under
        /// one is not found under the other.
        /// </summary>
        public static readonly IField<double> SaIsoThermTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaIsoThermTemperature"));
        public static readonly IField<bool> TGAAutoWeightLossPresent3 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPresent3"));
        public static readonly IField<double> SignalMaxX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMaxX"));
        public static readonly IField<double> EndX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndX"));
        /// <summary>
        /// A string field; the choice it records is held as free text here and not as an
        /// enumeration. A typo in the stored value is not rejected by the field's type.
        /// </summary>
        public static readonly IField<string> DividePeakVariable = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "DividePeakVariable"));
        /// <summary>
        /// TGAAutoResidueWeightPercent and TGAAutoResidueWeight (further down) are two separate
        /// doubles. Holding both means a consumer can read either without converting. Keeping the
        /// two consistent is left to the code that writes them.
        /// </summary>
        public static readonly IField<double> TGAAutoResidueWeightPercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoResidueWeightPercent"));
        /// <summary>
        /// The first of the TGAReset group: WeightPercentOverride, MeasuredWeight,
        /// MeasuredWeightPercent, ReferenceWeight, ReferenceWeightOverride and
        /// DesiredWeightPercent. All six are doubles. Because the Override values are plain doubles
        /// and not nullable types, the field type alone cannot tell an override of zero from no
        /// override at all.
        /// </summary>
        public static readonly IField<double> TGAReset_WeightPercentOverride = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_WeightPercentOverride"));
        public static readonly IField<double> PeakDivisionEnthalpyNormalized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionEnthalpyNormalized"));
        public static readonly IField<double> FindPeaks_Peak4Y = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak4Y"));
        /// <summary>
        /// Many members named Calculate... are result values typed double, not actions. Among them
        /// are CalculateInfiniteStressViscosity, CalculateZeroStressViscosity, CalculateGCrossover
        /// and CalculateLambda1. The exceptions are CalculateOnset, which is a bool, and
        /// CalculateOnsetUsing, which is a string. Read the declared type, not the verb in the
        /// name, to know what a lookup returns.
        /// </summary>
        public static readonly IField<double> CalculateInfiniteStressViscosity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateInfiniteStressViscosity"));
        /// <summary>
        /// The first of the WtChng group. Every WtChng field is a double except
        /// WtChng_OverrideStart, which is a bool. Weight and percent variants (WeightStart and
        /// WeightPercentStart, and so on) are separate keywords, so a reader of one gets nothing
        /// from the other through this class.
        /// </summary>
        public static readonly IField<double> WtChng_WeightChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightChange"));
        /// <summary>
        /// Part of the SpecialAreaCalculation group: SpecialAreaCalculation itself is a bool,
        /// SpecialAreaCalculationType is a string, and the rest (HeatPerMole, HeatPerMoleCal,
        /// StandardHeat, PercentCured, PercentCrystallized) are doubles. HeatPerMole and
        /// HeatPerMoleCal are separate keys with separate Guids.
        /// </summary>
        public static readonly IField<double> SpecialAreaCalculationHeatPerMoleCal = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationHeatPerMoleCal"));
        public static readonly IField<double> DSCAutoEnthalpyPeakTemperature3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPeakTemperature3"));
        public static readonly IField<double> PowerLawExponent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowerLawExponent"));
        /// <summary>
        /// An int field. NumberOfPolynomialTerms, also int, is declared separately with its own
        /// Guid. Nothing here checks either count against the eight fields PolynomialTerm0 to
        /// PolynomialTerm7. A count larger than eight therefore has no matching term field in this
        /// class.
        /// </summary>
        public static readonly IField<int> NumberOfTerms = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "NumberOfTerms"));
        /// <summary>
        /// The keyword casing differs across this group: TmaAlphaLowerTemp, TmaAlphaUpperTemp and
        /// TmaAlphaTemperature use Tma, while TMAAlphaSlope, TMAAlphaIntercept and TMAAlphaX1Width
        /// use TMA. The TMAReset fields use TMA as well. Each literal is its own keyword text.
        /// </summary>
        public static readonly IField<double> TmaAlphaLowerTemp = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TmaAlphaLowerTemp"));
        public static readonly IField<double> PeakDivideAtValue = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivideAtValue"));
        public static readonly IField<bool> RheologyTg_TransitionFound2 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TransitionFound2"));
        /// <summary>
        /// A string field. Only PeakMaxSuppressBaseline in the PeakMax group is a bool; this sense
        /// setting is held as text.
        /// </summary>
        public static readonly IField<string> PeakMaxSense = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxSense"));
        /// <summary>
        /// One of several statistics stored as separate doubles: RelativeStandardDeviation,
        /// Variance, StandardDeviation, StandardError and RMSE. This class does not compute any of
        /// them from the others. If a producer fills Variance but not StandardDeviation, a consumer
        /// sees only the first.
        /// </summary>
        public static readonly IField<double> RelativeStandardDeviation = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RelativeStandardDeviation"));
        public static readonly IField<bool> TGAAutoArrows = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoArrows"));
        public static readonly IField<double> Variance = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Variance"));
        /// <summary>
        /// A string field with its own Guid, stored as text like the other string members.
        /// </summary>
        public static readonly IField<string> AnalysisAnnotation = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "AnalysisAnnotation"));
        public static readonly IField<double> DSCAutoEnthalpyUnsigned2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyUnsigned2"));
        /// <summary>
        /// An int field in the PeakDivision group. The group also holds PeakDivisionLeftX and
        /// PeakDivisionRightX, Area, AreaUnsigned, AreaPercentage, Enthalpy, EnthalpyUnsigned,
        /// EnthalpyNormalized and EnthalpyNormalizedUnsigned, all doubles. It sits beside
        /// DividePeakIntoCount, a separate int keyword.
        /// </summary>
        public static readonly IField<int> PeakDivisionCount = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionCount"));
        public static readonly IField<double> CrossRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CrossRSquared"));
        /// <summary>
        /// Part of the Onset group. OnsetX, OnsetY, OnsetTime, OnsetTemperature, OnsetXSignal,
        /// OnsetSlope, OnsetTimeSlope, OnsetTemperatureSlope, OnsetTemperatureSlopeUnnormalized and
        /// the endpoint and tangent-endpoint X and Y values are doubles. OnsetType and
        /// OnsetTangentType are strings, and OnsetPresent is a bool.
        /// </summary>
        public static readonly IField<double> OnsetEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetEndpointY"));
        public static readonly IField<double> DSCAutoEnthalpyOnsetX3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyOnsetX3"));
        public static readonly IField<double> RheologyTg_LossModulusPeakX2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakX2"));
        public static readonly IField<double> CalculateZeroStressViscosity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateZeroStressViscosity"));
        public static readonly IField<double> DSCAutoEnthalpyUnsigned3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyUnsigned3"));
        public static readonly IField<double> ReferenceEnthalpy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReferenceEnthalpy"));
        /// <summary>
        /// One of four tangent-type strings: TransitionTangentType, OnsetTangentType,
        /// EndsetTangentType and EndTangentType. Each has its own Guid and its own keyword, so a
        /// consumer reading one never gets another's value by accident.
        /// </summary>
        public static readonly IField<string> TransitionTangentType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "TransitionTangentType"));
        public static readonly IField<double> TGAAutoWeightLoss2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLoss2"));
        public static readonly IField<double> EndsetTangentEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetTangentEndpointY"));
        public static readonly IField<double> SpecialAreaCalculationStandardHeat = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationStandardHeat"));
        /// <summary>
        /// A Guid-typed field. Its value is a Guid, which is unrelated to the Guid used as its key
        /// in FieldByScalarId. The key finds the field; the value is whatever Guid the producer
        /// stores. PassFailParameterId1 and PassFailParameterId2 follow the same pattern.
        /// </summary>
        public static readonly IField<Guid> PassFailParameterId3 = new Field<Guid>(Keyword.Intern("AnalysisInterfaceElement", "PassFailParameterId3"));
        public static readonly IField<double> TGAAutoWeightLoss3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLoss3"));
        public static readonly IField<double> DSCAutoEnthalpy1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpy1"));
        public static readonly IField<double> TGAAutoPeakDerivativeX3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoPeakDerivativeX3"));
        /// <summary>
        /// The first of eight doubles, PolynomialTerm0 to PolynomialTerm7. Because the indexes
        /// start at 0, a count of n terms covers PolynomialTerm0 to PolynomialTerm(n-1). For
        /// example, a count of 3 uses Term0, Term1 and Term2, and a count of 9 would need a Term8
        /// that does not exist here.
        /// </summary>
        public static readonly IField<double> PolynomialTerm0 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm0"));
        public static readonly IField<double> DSCAutoEnthalpyNormalized2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalized2"));
        public static readonly IField<double> PowderAnalysisTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisTemperature"));
        public static readonly IField<double> PolynomialTerm4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm4"));
        public static readonly IField<double> PeakMaxTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxTemperature"));
        /// <summary>
        /// One of four doubles, DLPCoeff1 to DLPCoeff4, numbered from 1 unlike the polynomial
        /// terms, which start at 0. The same split appears elsewhere: Malkin_C0 and Malkin_C1 start
        /// at 0, while Kamal_K1 and Kamal_K2 start at 1.
        /// </summary>
        public static readonly IField<double> DLPCoeff2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DLPCoeff2"));
        public static readonly IField<double> DividePeakByValue = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividePeakByValue"));
        public static readonly IField<bool> FindPeaks_Peak3Found = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak3Found"));
        public static readonly IField<double> OnsetTemperatureSlopeUnnormalized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTemperatureSlopeUnnormalized"));
        /// <summary>
        /// One of eight int fields, TGAAutoColor1 to TGAAutoColor8, alongside the bool
        /// TGAAutoIndividualColors. Colors are held as int here, so any packing of channels into
        /// that int is defined by whoever writes and reads the value, not by this class.
        /// </summary>
        public static readonly IField<int> TGAAutoColor6 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor6"));
        /// <summary>
        /// The base of the Change group. Change, ChangeUnsigned, ChangeNormalized,
        /// ChangeNormalizedUnsigned, ChangeNormalizedPercent and ChangeNormalizedPercentUnsigned
        /// are six doubles. ChangeFromType and ChangeToType are strings. All are independent keys.
        /// </summary>
        public static readonly IField<double> Change = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Change"));
        public static readonly IField<double> TGAReset_MeasuredWeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_MeasuredWeight"));
        public static readonly IField<double> ChangeNormalized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ChangeNormalized"));
        public static readonly IField<double> WtChng_WeightPercentCurr = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentCurr"));
        /// <summary>
        /// A string field. A result stored as text keeps any wording the producer chooses, so
        /// comparing it against expected values means matching strings outside this class.
        /// </summary>
        public static readonly IField<string> BaselineVerificationResult = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "BaselineVerificationResult"));
        public static readonly IField<double> FindPeaks_Peak1X = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak1X"));
        public static readonly IField<double> SignalMaxOverMagnitude = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMaxOverMagnitude"));
        /// <summary>
        /// Three baseline-type strings exist as separate keys: LinearBaselineType, BaselineType and
        /// RunInt_BaselineType. BaselineEndpointX, BaselineEndpointY and BaselineSlope are doubles.
        /// A value stored under one type key is not visible under another.
        /// </summary>
        public static readonly IField<string> LinearBaselineType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "LinearBaselineType"));
        /// <summary>
        /// An int field; its name says index, but this class puts no lower or upper bound on it.
        /// Range checks belong to whoever uses the value.
        /// </summary>
        public static readonly IField<int> TGAAutoSelectedBankIndex = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoSelectedBankIndex"));
        public static readonly IField<double> YieldLocusTangentPointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusTangentPointY"));
        public static readonly IField<double> CalculateArrheniusTemperatureCoefficient = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateArrheniusTemperatureCoefficient"));
        public static readonly IField<double> DividedIntegralAreaUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralAreaUnsigned"));
        public static readonly IField<double> DSCAutoEnthalpyNormalizedUnsigned1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalizedUnsigned1"));
        public static readonly IField<double> FindPeaks_Peak1Y = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak1Y"));
        public static readonly IField<double> DSCAutoEnthalpyNormalizedUnsigned2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalizedUnsigned2"));
        public static readonly IField<double> YieldLocusPreshearNormalStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusPreshearNormalStress"));
        /// <summary>
        /// One of a run of doubles: GABParamC and GABParamK, BETConstant, LangmuirConstant,
        /// HenryConstant and MonolayerCapacity. They are declared in different places but keyed in
        /// the same way, each with its own Guid.
        /// </summary>
        public static readonly IField<double> GABParamC = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "GABParamC"));
        public static readonly IField<double> YieldLocusSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusSlope"));
        public static readonly IField<double> DLPCoeff4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DLPCoeff4"));
        public static readonly IField<double> RheologyTg_LossModulusPeakX1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakX1"));
        public static readonly IField<double> DSCAutoEnthalpy3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpy3"));
        public static readonly IField<double> SpecialAreaCalculationPercentCured = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationPercentCured"));
        /// <summary>
        /// Part of the Curve group: CurveX, CurveY, CurveYInput, CurveTime and CurveTemperature,
        /// all doubles. CurveY and CurveYInput are distinct keywords, so writing one leaves the
        /// other empty.
        /// </summary>
        public static readonly IField<double> CurveY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CurveY"));
        public static readonly IField<int> TGAAutoColor1 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor1"));
        /// <summary>
        /// The first of the PowderAnalysis doubles, along with PowderAnalysisTemperature, the
        /// TotalFlow, TotalForce and TotalTorque energies, the WallFriction values and the
        /// NormalStress values. PowderAnalysisFlowabilityStepType is the one string in that group.
        /// PowderFlowabilityRateIndex and PowderFlowabilityStabilityIndex use a shorter prefix and
        /// are separate keys.
        /// </summary>
        public static readonly IField<double> PowderAnalysisShearPeakStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisShearPeakStress"));
        public static readonly IField<double> MinConversionModulus = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "MinConversionModulus"));
        public static readonly IField<double> WtChng_WeightPercentOverride = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentOverride"));
        /// <summary>
        /// The keyword is the literal text exactly as written here, letter for letter. A consumer
        /// that looks fields up by name and not by Guid must spell it the same way, and changing
        /// the literal would change the keyword while the Guid pair still points at the same field
        /// object.
        /// </summary>
        public static readonly IField<double> SignalChangeOverMagitudeValue = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalChangeOverMagitudeValue"));
        public static readonly IField<double> CurveYInput = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CurveYInput"));
        public static readonly IField<double> CalculateGCrossover = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateGCrossover"));
        /// <summary>
        /// One of three drift doubles: DimensionChangeDriftOver10Sec, DimensionDrift and
        /// DimensionDriftTolerance. Nothing here compares drift with tolerance; any pass or fail
        /// decision is made by the code that reads both.
        /// </summary>
        public static readonly IField<double> DimensionChangeDriftOver10Sec = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DimensionChangeDriftOver10Sec"));
        public static readonly IField<int> TGAAutoColor3 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor3"));
        public static readonly IField<double> OnsetTimeSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTimeSlope"));
        public static readonly IField<double> DLPCoeff1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DLPCoeff1"));
        public static readonly IField<double> FindPeaks_Peak5Y = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak5Y"));
        public static readonly IField<double> SpecialAreaCalculationHeatPerMole = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationHeatPerMole"));
        public static readonly IField<double> TGAAutoWeightLossPercent2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPercent2"));
        /// <summary>
        /// One of three doubles suffixed AtMisIsoTime: SampleTemperature, HeaterTemperature and
        /// MidheaterTemperature. TemperatureDifferenceOverIso and TemperatureCheck20 are separate
        /// doubles nearby. Each has its own Guid.
        /// </summary>
        public static readonly IField<double> SampleTemperatureAtMisIsoTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SampleTemperatureAtMisIsoTime"));
        public static readonly IField<double> StandardError = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "StandardError"));
        public static readonly IField<double> CalculateFrequencyIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateFrequencyIndex"));
        public static readonly IField<double> EndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndpointY"));
        public static readonly IField<bool> RheologyTg_TransitionFound3 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TransitionFound3"));
        public static readonly IField<double> DividedIntegralEnthalpyNormalizedUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralEnthalpyNormalizedUnsigned"));
        public static readonly IField<double> ShapeFactorZeroPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ShapeFactorZeroPercentCrossLinked"));
        public static readonly IField<bool> DSCAutoEnthalpyPresent2 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPresent2"));
        public static readonly IField<double> TcZeroPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TcZeroPercentCrossLinked"));
        /// <summary>
        /// A string field naming a calculation type, while SpecialAreaCalculation is the bool
        /// beside it. Both are keyed separately, so a stored type string with the bool set to false
        /// is not prevented by anything here.
        /// </summary>
        public static readonly IField<string> SpecialAreaCalculationType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationType"));
        public static readonly IField<double> TMAAlphaSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAAlphaSlope"));
        public static readonly IField<double> DSCAutoEnthalpyOnsetX2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyOnsetX2"));
        public static readonly IField<double> CalculatePowerLawStressConsistency = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculatePowerLawStressConsistency"));
        public static readonly IField<double> BaselineEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BaselineEndpointY"));
        /// <summary>
        /// A string field. Together with the bool CalculateOnset it is one of the two Calculate
        /// members that are not doubles.
        /// </summary>
        public static readonly IField<string> CalculateOnsetUsing = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "CalculateOnsetUsing"));
        public static readonly IField<double> OnsetTangentEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTangentEndpointY"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakX2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakX2"));
        public static readonly IField<double> TGAReset_ReferenceWeightOverride = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_ReferenceWeightOverride"));
        public static readonly IField<double> HenryConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "HenryConstant"));
        public static readonly IField<double> TmaAlphaTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TmaAlphaTemperature"));
        public static readonly IField<double> Midpoint = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Midpoint"));
        public static readonly IField<double> PolynomialTerm3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm3"));
        public static readonly IField<double> DSCAutoEnthalpyNormalized1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalized1"));
        public static readonly IField<int> NumberOfPolynomialTerms = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "NumberOfPolynomialTerms"));
        public static readonly IField<double> OnsetXSignal = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetXSignal"));
        public static readonly IField<double> YieldLocusEffectiveAngleOfInternalFriction = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusEffectiveAngleOfInternalFriction"));
        public static readonly IField<double> EndTangentEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndTangentEndpointY"));
        public static readonly IField<double> PeakMaxY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxY"));
        public static readonly IField<double> EndTangentEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndTangentEndpointX"));
        public static readonly IField<double> TCCrossLinking = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TCCrossLinking"));
        public static readonly IField<bool> DSCAutoTgPresent2 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgPresent2"));
        public static readonly IField<double> PowerLawMultiplier = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowerLawMultiplier"));
        public static readonly IField<double> TemperatureDifferenceOverIso = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TemperatureDifferenceOverIso"));
        public static readonly IField<double> FindPeaks_Peak5X = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak5X"));
        public static readonly IField<double> FindPeaks_Peak2Y = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak2Y"));
        public static readonly IField<string> RheologyTg_Summary = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_Summary"));
        /// <summary>
        /// A string field next to the double Midpoint. DSCAutoTgMidPointType1 and
        /// DSCAutoTgMidPointType2 repeat the same split with the double DSCAutoTgMidPoint1 and
        /// DSCAutoTgMidPoint2.
        /// </summary>
        public static readonly IField<string> MidpointType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "MidpointType"));
        public static readonly IField<int> TGAAutoColor2 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor2"));
        public static readonly IField<double> TGAAutoThreshold = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoThreshold"));
        public static readonly IField<int> TGAAutoColor7 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor7"));
        public static readonly IField<double> WtChng_WeightPercentGain = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentGain"));
        public static readonly IField<double> PowderAnalysisTotalFlowEnergy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisTotalFlowEnergy"));
        public static readonly IField<double> PeakDivisionLeftX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionLeftX"));
        public static readonly IField<double> CalculateStressIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateStressIndex"));
        public static readonly IField<string> DSCAutoTgMidPointType1 = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgMidPointType1"));
        public static readonly IField<double> PowderAnalysisWallFrictionIntercept = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisWallFrictionIntercept"));
        public static readonly IField<double> PeakWidthAtHalfHeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakWidthAtHalfHeight"));
        public static readonly IField<double> EndY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndY"));
        public static readonly IField<double> TMAReset_DimensionChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAReset_DimensionChange"));
        public static readonly IField<string> OnsetType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "OnsetType"));
        /// <summary>
        /// A Guid-typed value field, the first of PassFailParameterId1 to PassFailParameterId3. A
        /// Guid field holds Guid.Empty when nothing else is set, which is a valid Guid, so absence
        /// cannot be told apart from an all-zero identifier by the type alone.
        /// </summary>
        public static readonly IField<Guid> PassFailParameterId1 = new Field<Guid>(Keyword.Intern("AnalysisInterfaceElement", "PassFailParameterId1"));
        /// <summary>
        /// ExponentialA, ExponentialB and ExponentialC are three doubles declared in different
        /// places, as are StraightLineA and StraightLineB. Each has its own Guid, so a consumer
        /// that needs all of a group's coefficients must look up each key.
        /// </summary>
        public static readonly IField<double> ExponentialA = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ExponentialA"));
        public static readonly IField<bool> TGAAutoWeightLossPresent2 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPresent2"));
        public static readonly IField<double> RheologyTg_LossModulusPeakX3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakX3"));
        public static readonly IField<double> YieldLocusAngleOfInternalFrictionSteadyState = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusAngleOfInternalFrictionSteadyState"));
        public static readonly IField<double> DLPCoeff3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DLPCoeff3"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakX1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakX1"));
        /// <summary>
        /// A string field, distinct from LinearBaselineType and RunInt_BaselineType; the three do
        /// not share storage.
        /// </summary>
        public static readonly IField<string> BaselineType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "BaselineType"));
        public static readonly IField<double> CassonRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CassonRSquared"));
        public static readonly IField<double> OnsetTemperatureSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTemperatureSlope"));
        public static readonly IField<double> DSCAutoTgMidPoint1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgMidPoint1"));
        public static readonly IField<double> TGAReset_DesiredWeightPercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_DesiredWeightPercent"));
        public static readonly IField<bool> PeakMaxSuppressBaseline = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxSuppressBaseline"));
        public static readonly IField<double> FindPeaks_Peak3X = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak3X"));
        public static readonly IField<double> CalculateSpriggsAlpha = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateSpriggsAlpha"));
        public static readonly IField<double> TGAReset_ReferenceWeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_ReferenceWeight"));
        /// <summary>
        /// Part of the WaxContent group: WaxContentTotal, WaxContentAppearanceTemperature and
        /// WaxContentAt0F are doubles, and WaxContentType is a string.
        /// </summary>
        public static readonly IField<double> WaxContentTotal = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WaxContentTotal"));
        public static readonly IField<double> TOnsetZeroPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TOnsetZeroPercentCrossLinked"));
        public static readonly IField<double> SignalChangeX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalChangeX"));
        public static readonly IField<double> TransitionTangentEndpointY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TransitionTangentEndpointY"));
        public static readonly IField<double> PowderAnalysisNormalStressAtShearPeakStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisNormalStressAtShearPeakStress"));
        public static readonly IField<string> PowderAnalysisFlowabilityStepType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisFlowabilityStepType"));
        /// <summary>
        /// A bool next to the double DivideRunningIntegralAt, the bool ShowRunningIntegral and the
        /// bool RunningIntegralAsPercentage. The flags and the position are independent keys, so a
        /// producer may set the position even when this flag is false.
        /// </summary>
        public static readonly IField<bool> DivideRunningIntegral = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DivideRunningIntegral"));
        public static readonly IField<double> SampleSizeForNormalization = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SampleSizeForNormalization"));
        public static readonly IField<double> SiskoRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SiskoRSquared"));
        /// <summary>
        /// The DSCAuto group holds three numbered sets. Enthalpy, EnthalpyUnsigned,
        /// EnthalpyNormalized, EnthalpyNormalizedUnsigned, EnthalpyOnsetX and
        /// EnthalpyPeakTemperature run 1 to 3 as doubles, and EnthalpyPresent runs 1 to 3 as bools.
        /// Tg runs only 1 to 2. This Summary is a string.
        /// </summary>
        public static readonly IField<string> DSCAutoSummary = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoSummary"));
        public static readonly IField<double> ShapeFactorCrossLinking = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ShapeFactorCrossLinking"));
        public static readonly IField<double> TGAAutoWeightLossPercent4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPercent4"));
        /// <summary>
        /// A bool field. It has its own Guid like every other entry, and the type alone gives it
        /// two values, true and false.
        /// </summary>
        public static readonly IField<bool> IsExothermDownForAnalysis = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "IsExothermDownForAnalysis"));
        public static readonly IField<double> FindPeaks_Peak4X = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak4X"));
        public static readonly IField<bool> OnsetPresent = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "OnsetPresent"));
        public static readonly IField<bool> FindPeaks_Peak5Found = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak5Found"));
        public static readonly IField<double> CalculateLambda1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateLambda1"));
        public static readonly IField<double> MaxMinDifference = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "MaxMinDifference"));
        public static readonly IField<double> ShapeFactorHundredPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ShapeFactorHundredPercentCrossLinked"));
        public static readonly IField<double> RheologyTg_LossModulusPeakY2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakY2"));
        public static readonly IField<double> CarreauRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CarreauRSquared"));
        public static readonly IField<double> TGAAutoWeightLoss1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLoss1"));
        public static readonly IField<double> RheologyTg_StorageModulusOnsetX3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_StorageModulusOnsetX3"));
        public static readonly IField<double> MaxConversionModulus = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "MaxConversionModulus"));
        public static readonly IField<double> DSCAutoEnthalpyOnsetX1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyOnsetX1"));
        public static readonly IField<double> SaSurfaceArea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaSurfaceArea"));
        public static readonly IField<double> CalculateTransitionIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateTransitionIndex"));
        public static readonly IField<double> PowderAnalysisNormalStressAtPreshearSteadyStateStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisNormalStressAtPreshearSteadyStateStress"));
        public static readonly IField<double> CalculateEta1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateEta1"));
        public static readonly IField<double> CurveTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CurveTemperature"));
        public static readonly IField<bool> DSCAutoEnthalpyPresent1 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPresent1"));
        public static readonly IField<double> TimeAtConversionPercentage = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TimeAtConversionPercentage"));
        public static readonly IField<double> EndsetTangentEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetTangentEndpointX"));
        public static readonly IField<double> YieldLocusIntercept = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusIntercept"));
        public static readonly IField<double> PeakDivisionArea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionArea"));
        public static readonly IField<double> PowderAnalysisTotalForceEnergy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisTotalForceEnergy"));
        public static readonly IField<double> PeakDivisionAreaPercentage = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionAreaPercentage"));
        public static readonly IField<double> RheologyTg_StorageModulusOnsetX1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_StorageModulusOnsetX1"));
        public static readonly IField<double> WtChng_WeightStart = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightStart"));
        /// <summary>
        /// Typed string even though its name reads like a flag, so a lookup yields text and not a
        /// bool. Comparing it as a bool requires the reader to parse or match the text; the same
        /// applies to Purity_UseDeltaH and Purity_UseTMelt.
        /// </summary>
        public static readonly IField<string> Enabled = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Enabled"));
        public static readonly IField<string> OnsetTangentType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTangentType"));
        public static readonly IField<double> ConversionPercentage = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionPercentage"));
        /// <summary>
        /// The first of StraightLineA and StraightLineB, two doubles declared apart from each
        /// other.
        /// </summary>
        public static readonly IField<double> StraightLineA = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "StraightLineA"));
        public static readonly IField<double> TGAAutoPeakDerivativeX2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoPeakDerivativeX2"));
        public static readonly IField<double> TGAAutoWeightLossPercent1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPercent1"));
        public static readonly IField<bool> DSCAutoTgPresent1 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgPresent1"));
        public static readonly IField<double> OnsetX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetX"));
        public static readonly IField<string> DSCAutoTgMidPointType2 = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgMidPointType2"));
        public static readonly IField<double> PolynomialTerm1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm1"));
        public static readonly IField<double> TGAAutoPeakDerivativeX4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoPeakDerivativeX4"));
        public static readonly IField<double> OnsetTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTime"));
        public static readonly IField<double> YieldLocusCohesion = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusCohesion"));
        public static readonly IField<double> LangmuirConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "LangmuirConstant"));
        public static readonly IField<double> CalculateEllisConsistency = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateEllisConsistency"));
        public static readonly IField<double> TMAAlphaX1Width = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAAlphaX1Width"));
        public static readonly IField<double> TMAReset_InitialLength = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAReset_InitialLength"));
        public static readonly IField<double> CalculateRateIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateRateIndex"));
        public static readonly IField<double> PeakDivisionEnthalpy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionEnthalpy"));
        /// <summary>
        /// A double in the RunInt group. The two bools in that group, RunInt_Normalized and
        /// RunInt_Inverted, are stored beside the numbers and do not change how the values are
        /// keyed.
        /// </summary>
        public static readonly IField<double> RunInt_TotalArea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_TotalArea"));
        public static readonly IField<int> TGAAutoColor8 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor8"));
        public static readonly IField<double> PolynomialTerm5 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm5"));
        public static readonly IField<int> TGAAutoColor5 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor5"));
        public static readonly IField<double> BETConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BETConstant"));
        public static readonly IField<double> DSCAutoEnthalpyPeakTemperature1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPeakTemperature1"));
        public static readonly IField<bool> CalculateOnset = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "CalculateOnset"));
        public static readonly IField<double> BaselineEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BaselineEndpointX"));
        public static readonly IField<double> TOnsetHundredPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TOnsetHundredPercentCrossLinked"));
        public static readonly IField<double> HeaterTemperatureAtMisIsoTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "HeaterTemperatureAtMisIsoTime"));
        public static readonly IField<double> SignalMinX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMinX"));
        public static readonly IField<double> TMAReset_NormalizedDimensionChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAReset_NormalizedDimensionChange"));
        /// <summary>
        /// The plain ShapeFactor sits beside ShapeFactorCrossLinking,
        /// ShapeFactorZeroPercentCrossLinked and ShapeFactorHundredPercentCrossLinked, four
        /// separate doubles with four Guids.
        /// </summary>
        public static readonly IField<double> ShapeFactor = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ShapeFactor"));
        public static readonly IField<double> PeakMaxXSignal = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxXSignal"));
        public static readonly IField<double> DivideRunningIntegralAt = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DivideRunningIntegralAt"));
        public static readonly IField<double> DividedIntegralEnthalpyUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralEnthalpyUnsigned"));
        public static readonly IField<double> EndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndpointX"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakY2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakY2"));
        public static readonly IField<double> OnsetTangentEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTangentEndpointX"));
        public static readonly IField<double> PowderAnalysisPreshearSteadyStateStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisPreshearSteadyStateStress"));
        public static readonly IField<double> TGAReset_MeasuredWeightPercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAReset_MeasuredWeightPercent"));
        public static readonly IField<int> TGAAutoColor4 = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoColor4"));
        public static readonly IField<double> TGAAutoResidueWeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoResidueWeight"));
        public static readonly IField<double> StraightLineB = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "StraightLineB"));
        public static readonly IField<double> DSCAutoEnthalpyUnsigned1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyUnsigned1"));
        public static readonly IField<double> SaNetHeatOfAdsorption = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaNetHeatOfAdsorption"));
        public static readonly IField<double> SaKineticsInitialWeightPercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaKineticsInitialWeightPercent"));
        public static readonly IField<double> TmaAlphaUpperTemp = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TmaAlphaUpperTemp"));
        public static readonly IField<double> PolynomialTerm6 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm6"));
        public static readonly IField<double> CalculateConsistency = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateConsistency"));
        public static readonly IField<double> WtChng_WeightEnd = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightEnd"));
        public static readonly IField<double> CalculatePowerLawViscosityConsistency = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculatePowerLawViscosityConsistency"));
        public static readonly IField<double> YieldLocusUnconfinedYieldStrength = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusUnconfinedYieldStrength"));
        /// <summary>
        /// A double; only its pairing with the other drift fields in the reader's code gives it
        /// meaning, since nothing here compares values.
        /// </summary>
        public static readonly IField<double> DimensionDriftTolerance = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DimensionDriftTolerance"));
        public static readonly IField<double> TGAAutoWeightLossPercent3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPercent3"));
        public static readonly IField<bool> FindPeaks_Peak2Found = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak2Found"));
        public static readonly IField<double> WtChng_WeightPercentStart = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentStart"));
        public static readonly IField<bool> FindPeaks_Peak4Found = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak4Found"));
        public static readonly IField<double> RheologyTg_StorageModulusOnsetX2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_StorageModulusOnsetX2"));
        public static readonly IField<double> CurveX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CurveX"));
        public static readonly IField<double> RheologyTg_LossModulusPeakY3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakY3"));
        public static readonly IField<double> GABParamK = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "GABParamK"));
        public static readonly IField<double> WaxContentAppearanceTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WaxContentAppearanceTemperature"));
        public static readonly IField<string> WaxContentType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "WaxContentType"));
        public static readonly IField<double> PeakDivisionEnthalpyUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionEnthalpyUnsigned"));
        public static readonly IField<double> SignalThreshold = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalThreshold"));
        public static readonly IField<double> ChangeNormalizedPercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ChangeNormalizedPercent"));
        public static readonly IField<double> WtChng_WeightCurr = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightCurr"));
        public static readonly IField<bool> TGAAutoWeightLossPresent4 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPresent4"));
        public static readonly IField<double> PowderAnalysisTotalTorqueEnergy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisTotalTorqueEnergy"));
        public static readonly IField<double> AverageCrossLinking = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "AverageCrossLinking"));
        public static readonly IField<double> PolynomialTerm2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm2"));
        public static readonly IField<bool> WtChng_OverrideStart = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_OverrideStart"));
        public static readonly IField<double> DividedIntegralArea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralArea"));
        public static readonly IField<double> SaAbsorbateMolecularWeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaAbsorbateMolecularWeight"));
        public static readonly IField<double> CalculateZeroRateViscosity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateZeroRateViscosity"));
        public static readonly IField<bool> RheologyTg_TransitionFound1 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TransitionFound1"));
        public static readonly IField<double> PowderAnalysisWallFrictionAngle = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisWallFrictionAngle"));
        /// <summary>
        /// A bool flag in the running-integral group, keyed separately from DivideRunningIntegral
        /// and RunningIntegralAsPercentage.
        /// </summary>
        public static readonly IField<bool> ShowRunningIntegral = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "ShowRunningIntegral"));
        public static readonly IField<double> PeakDivisionEnthalpyNormalizedUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionEnthalpyNormalizedUnsigned"));
        public static readonly IField<double> DSCAutoEnthalpyPeakTemperature2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPeakTemperature2"));
        /// <summary>
        /// A string field, stored as text and not as an enumeration, like the other ...Type
        /// members.
        /// </summary>
        public static readonly IField<string> SigmoidalEndpointType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "SigmoidalEndpointType"));
        public static readonly IField<double> CalculateYield = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateYield"));
        public static readonly IField<double> TCHundredPercentCrossLinked = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TCHundredPercentCrossLinked"));
        /// <summary>
        /// A Guid-typed value field. Like PassFailParameterId1 to 3, its value is a reference Guid
        /// unrelated to its own key in FieldByScalarId.
        /// </summary>
        public static readonly IField<Guid> RelatedAnalysis = new Field<Guid>(Keyword.Intern("AnalysisInterfaceElement", "RelatedAnalysis"));
        public static readonly IField<double> SignalMeanY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMeanY"));
        public static readonly IField<string> EndsetTangentType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "EndsetTangentType"));
        public static readonly IField<double> EndsetY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetY"));
        public static readonly IField<string> TGAAutoSummary = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoSummary"));
        public static readonly IField<double> OnsetSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetSlope"));
        public static readonly IField<double> YieldLocusMajorPrincipalStress = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusMajorPrincipalStress"));
        public static readonly IField<bool> DividePeak = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DividePeak"));
        public static readonly IField<double> PeakDivisionAreaUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionAreaUnsigned"));
        public static readonly IField<double> PowderCompressibilityAtX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderCompressibilityAtX"));
        public static readonly IField<double> PowderFlowabilityRateIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderFlowabilityRateIndex"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakY3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakY3"));
        public static readonly IField<double> ExponentialC = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ExponentialC"));
        public static readonly IField<double> BaselineSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BaselineSlope"));
        public static readonly IField<double> ChangeNormalizedUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ChangeNormalizedUnsigned"));
        public static readonly IField<bool> FindPeaks_Peak1Found = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "FindPeaks_Peak1Found"));
        public static readonly IField<double> ChangeUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ChangeUnsigned"));
        public static readonly IField<double> PowderFlowabilityStabilityIndex = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderFlowabilityStabilityIndex"));
        public static readonly IField<double> SignalMinY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMinY"));
        /// <summary>
        /// A string field, followed by the string ASTMMethodRef. Both hold free text, so length and
        /// content are whatever the producer writes.
        /// </summary>
        public static readonly IField<string> SourceFileName = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "SourceFileName"));
        public static readonly IField<string> ASTMMethodRef = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ASTMMethodRef"));
        public static readonly IField<double> PeakMaxX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakMaxX"));
        public static readonly IField<string> EndTangentType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "EndTangentType"));
        public static readonly IField<double> DividedIntegralEnthalpy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DividedIntegralEnthalpy"));
        public static readonly IField<double> DimensionDrift = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DimensionDrift"));
        public static readonly IField<bool> DSCAutoEnthalpyPresent3 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyPresent3"));
        public static readonly IField<double> YieldLocusAngleOfInternalFriction = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusAngleOfInternalFriction"));
        public static readonly IField<double> CalculateViscosity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateViscosity"));
        public static readonly IField<string> ChangeFromType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ChangeFromType"));
        /// <summary>
        /// The bool switch of the SpecialAreaCalculation group. It is keyed on its own Guid,
        /// separate from the type string and the result doubles.
        /// </summary>
        public static readonly IField<bool> SpecialAreaCalculation = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculation"));
        public static readonly IField<double> SpecialAreaCalculationPercentCrystallized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SpecialAreaCalculationPercentCrystallized"));
        public static readonly IField<double> WtChng_WeightPercentEnd = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentEnd"));
        public static readonly IField<double> HerschelBulkleyRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "HerschelBulkleyRSquared"));
        public static readonly IField<double> CalculateOscillationConsistency = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateOscillationConsistency"));
        public static readonly IField<double> PeakHeight = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakHeight"));
        public static readonly IField<double> YieldLocusMax = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusMax"));
        public static readonly IField<double> RunInt_HfIntegral = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_HfIntegral"));
        public static readonly IField<double> PeakDivisionRightX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PeakDivisionRightX"));
        public static readonly IField<double> TMAAlphaIntercept = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAAlphaIntercept"));
        public static readonly IField<double> WilliamsonRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WilliamsonRSquared"));
        public static readonly IField<double> RheologyTg_LossModulusPeakY1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_LossModulusPeakY1"));
        public static readonly IField<double> ModulusAtConversionPercentage = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ModulusAtConversionPercentage"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakY1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakY1"));
        public static readonly IField<double> SaAbsorbateCrossSectionalArea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaAbsorbateCrossSectionalArea"));
        /// <summary>
        /// A string field next to the double CalculateGCrossover and the double
        /// CalculateXCrossover. The technique text and the results are stored under different keys.
        /// </summary>
        public static readonly IField<string> GCrossoverTechnique = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "GCrossoverTechnique"));
        public static readonly IField<double> TGAAutoPeakDerivativeX1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoPeakDerivativeX1"));
        public static readonly IField<double> MidheaterTemperatureAtMisIsoTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "MidheaterTemperatureAtMisIsoTime"));
        public static readonly IField<double> WaxContentAt0F = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WaxContentAt0F"));
        public static readonly IField<double> ExponentialB = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ExponentialB"));
        public static readonly IField<double> WtChng_WeightPercentChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightPercentChange"));
        public static readonly IField<double> WtChng_ResiduePercent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_ResiduePercent"));
        public static readonly IField<double> DSCAutoEnthalpyNormalized3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalized3"));
        public static readonly IField<double> DSCAutoEnthalpyNormalizedUnsigned3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpyNormalizedUnsigned3"));
        public static readonly IField<string> RunInt_IntegralType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_IntegralType"));
        public static readonly IField<double> SaKineticsRateConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaKineticsRateConstant"));
        public static readonly IField<double> NewtonianRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "NewtonianRSquared"));
        public static readonly IField<double> WtChng_Residue = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_Residue"));
        public static readonly IField<double> DSCAutoTgMidPoint2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoTgMidPoint2"));
        public static readonly IField<bool> TGAAutoIndividualColors = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoIndividualColors"));
        public static readonly IField<double> ReferenceEnthalpyNormalized = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReferenceEnthalpyNormalized"));
        public static readonly IField<double> BinghamRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BinghamRSquared"));
        public static readonly IField<double> RunInt_NormHfIntegral = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_NormHfIntegral"));
        public static readonly IField<double> RheologyTg_TanDeltaPeakX3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RheologyTg_TanDeltaPeakX3"));
        /// <summary>
        /// A double field whose name ends in a number. The 20 is part of the keyword literal and is
        /// not a parameter this class uses.
        /// </summary>
        public static readonly IField<double> TemperatureCheck20 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TemperatureCheck20"));
        public static readonly IField<double> PolynomialTerm7 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PolynomialTerm7"));
        public static readonly IField<double> DSCAutoEnthalpy2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "DSCAutoEnthalpy2"));
        public static readonly IField<double> CarreauYasudaRSquared = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CarreauYasudaRSquared"));
        public static readonly IField<double> YieldLocusTangentPointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusTangentPointX"));
        public static readonly IField<bool> RunningIntegralAsPercentage = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "RunningIntegralAsPercentage"));
        public static readonly IField<Guid> PassFailParameterId2 = new Field<Guid>(Keyword.Intern("AnalysisInterfaceElement", "PassFailParameterId2"));
        public static readonly IField<double> CurveTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CurveTime"));
        public static readonly IField<double> StandardDeviation = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "StandardDeviation"));
        public static readonly IField<double> SignalChangeY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalChangeY"));
        /// <summary>
        /// A double, one of the separately keyed fit statistics beside Variance and StandardError.
        /// </summary>
        public static readonly IField<double> RMSE = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RMSE"));
        public static readonly IField<double> CalculateArrheniusViscosityCoefficient = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateArrheniusViscosityCoefficient"));
        public static readonly IField<bool> TGAAutoWeightLossPresent1 = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "TGAAutoWeightLossPresent1"));
        public static readonly IField<double> OnsetY = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetY"));
        public static readonly IField<double> WtChng_WeightGain = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "WtChng_WeightGain"));
        public static readonly IField<double> PowderAnalysisWallFrictionSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PowderAnalysisWallFrictionSlope"));
        public static readonly IField<double> TMAReset_DesiredNormalizedDimensionChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TMAReset_DesiredNormalizedDimensionChange"));
        public static readonly IField<string> DividePeakType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "DividePeakType"));
        public static readonly IField<double> CalculateInfiniteRateViscosity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateInfiniteRateViscosity"));
        /// <summary>
        /// The one string in the YieldLocus group; all other YieldLocus fields are doubles.
        /// </summary>
        public static readonly IField<string> YieldLocusShearDataProrating = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusShearDataProrating"));
        public static readonly IField<string> RunInt_BaselineType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "RunInt_BaselineType"));
        public static readonly IField<double> YieldLocusFlowFunction = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "YieldLocusFlowFunction"));
        public static readonly IField<double> CalculateLambda2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateLambda2"));
        public static readonly IField<double> MonolayerCapacity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "MonolayerCapacity"));
        public static readonly IField<string> ChangeToType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ChangeToType"));
        public static readonly IField<double> OnsetEndpointX = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetEndpointX"));
        public static readonly IField<double> CalculateXCrossover = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CalculateXCrossover"));
        public static readonly IField<double> ChangeNormalizedPercentUnsigned = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ChangeNormalizedPercentUnsigned"));
        public static readonly IField<double> SaKineticsWeightChange = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SaKineticsWeightChange"));
        /// <summary>
        /// The first of the Purity group. Most are doubles; Purity_MethodType, Purity_UseDeltaH and
        /// Purity_UseTMelt are strings, Purity_NumAreas is an int and Purity_ContrainCorr is a
        /// bool. Purity_TM, Purity_TMPure, Purity_TMCalc and Purity_TMeltDepression are four
        /// separate doubles.
        /// </summary>
        public static readonly IField<double> Purity_TMPure = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_TMPure"));
        /// <summary>
        /// A string field. The choice of mode is held as free text with its own Guid, like the
        /// other mode and type strings in the kinetics part of the catalog.
        /// </summary>
        public static readonly IField<string> CrystallizationCalcMode = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "CrystallizationCalcMode"));
        /// <summary>
        /// Avrami_K_min sits beside Avrami_K and Avrami_N, three doubles; the _min suffix is part
        /// of the literal, so it is a separate keyword and not a derived value.
        /// </summary>
        public static readonly IField<double> Avrami_K_min = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Avrami_K_min"));
        /// <summary>
        /// Part of the BDKin group: BDKin_ConvMin, BDKin_ConvMax and BDKin_RxnOrderFixed are
        /// doubles, BDKin_NumIntervals is an int and BDKin_RxnMode is a string.
        /// </summary>
        public static readonly IField<double> BDKin_ConvMax = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BDKin_ConvMax"));
        /// <summary>
        /// One of TGAConversionLevel1 to TGAConversionLevel5, five doubles. TGAConversionLevels,
        /// declared later, is also a double and a separate keyword, not a collection of the five;
        /// its declared type holds one number.
        /// </summary>
        public static readonly IField<double> TGAConversionLevel4 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevel4"));
        /// <summary>
        /// A double field. It is keyed separately from IsoArr_Ea, declared later. A value written
        /// under one keyword does not appear under the other.
        /// </summary>
        public static readonly IField<double> ActivationEnergy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ActivationEnergy"));
        public static readonly IField<double> ReactionEnthalpy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionEnthalpy"));
        /// <summary>
        /// Typed string despite the word index in its name, as is IsoArr_EqnIndex. A reader that
        /// needs a number must parse the text, and text that does not parse has to be handled by
        /// that reader.
        /// </summary>
        public static readonly IField<string> IsoKin_EqnIndex = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_EqnIndex"));
        /// <summary>
        /// Part of the kinetics temperature fields: KineticsTempLower and KineticsTempUpper are
        /// doubles, KineticsTempType is a string, and ASTMKin_KineticsTempType is a separate string
        /// keyword. Nothing here checks that the lower value is below the upper one.
        /// </summary>
        public static readonly IField<double> KineticsTempLower = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "KineticsTempLower"));
        /// <summary>
        /// LogPreExpFactor, PreExpFactor and LnPreExpFactor are three independent doubles. This
        /// class computes none of them from another, so the producer must fill each one it means to
        /// export.
        /// </summary>
        public static readonly IField<double> LogPreExpFactor = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "LogPreExpFactor"));
        public static readonly IField<string> Purity_MethodType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MethodType"));
        public static readonly IField<double> IsoKin_N = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_N"));
        public static readonly IField<double> ConversionMin = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionMin"));
        public static readonly IField<double> ConversionHeatingRate = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionHeatingRate"));
        public static readonly IField<double> CrystallinityMaximum = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CrystallinityMaximum"));
        public static readonly IField<string> KineticsTempType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "KineticsTempType"));
        /// <summary>
        /// Kamal_N sits with Kamal_K1, Kamal_K2 and Kamal_M, four doubles keyed separately.
        /// </summary>
        public static readonly IField<double> Kamal_N = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Kamal_N"));
        /// <summary>
        /// The first of the IsoArr group: K, Ea, M and N are doubles, Model and EqnIndex are
        /// strings and Adjust is a bool. The IsoKin group (K, M, N, Model, EqnIndex, Adjust)
        /// mirrors it under different keywords.
        /// </summary>
        public static readonly IField<double> IsoArr_K = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_K"));
        public static readonly IField<double> IsoArr_Ea = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_Ea"));
        /// <summary>
        /// One of the conversion setting strings: ConversionStepType, ConversionLimitType,
        /// ConversionTGALimitType and ConvRangeType. ConvRangeMin and ConvRangeMax are doubles, as
        /// are ConversionMin and ConversionMax, all keyed independently.
        /// </summary>
        public static readonly IField<string> ConversionStepType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ConversionStepType"));
        /// <summary>
        /// An int field in the BDKin group. The type admits zero and negative numbers, so any
        /// minimum interval count is enforced elsewhere.
        /// </summary>
        public static readonly IField<int> BDKin_NumIntervals = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "BDKin_NumIntervals"));
        public static readonly IField<string> ConversionLimitType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ConversionLimitType"));
        /// <summary>
        /// A double field. The formula in its name is not applied here; the class only stores
        /// whatever value the producer supplies under this keyword.
        /// </summary>
        public static readonly IField<double> NegOneOverIsoTempR = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "NegOneOverIsoTempR"));
        public static readonly IField<double> Purity_MaxPeakFrac = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MaxPeakFrac"));
        public static readonly IField<double> KineticsTempUpper = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "KineticsTempUpper"));
        public static readonly IField<double> PreExpFactor = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "PreExpFactor"));
        /// <summary>
        /// The one int in the Purity group. Like the other int fields it cannot carry a fractional
        /// value through its typed form.
        /// </summary>
        public static readonly IField<int> Purity_NumAreas = new Field<int>(Keyword.Intern("AnalysisInterfaceElement", "Purity_NumAreas"));
        public static readonly IField<double> Kamal_K2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Kamal_K2"));
        public static readonly IField<double> TGAConversionLevel3 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevel3"));
        public static readonly IField<double> ReactionUnreacted = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionUnreacted"));
        public static readonly IField<double> CharacteristicRateKinetics = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CharacteristicRateKinetics"));
        public static readonly IField<double> ThermalResistance = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ThermalResistance"));
        public static readonly IField<double> BDKin_ConvMin = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BDKin_ConvMin"));
        public static readonly IField<double> Purity_PeakHtEnd = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_PeakHtEnd"));
        /// <summary>
        /// A bool field; IsoArr_Adjust, declared later, is the matching flag for the other group,
        /// with its own Guid.
        /// </summary>
        public static readonly IField<bool> IsoKin_Adjust = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_Adjust"));
        public static readonly IField<string> IsoArr_Model = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_Model"));
        public static readonly IField<string> ConvRangeType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ConvRangeType"));
        public static readonly IField<double> ConversionTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionTime"));
        /// <summary>
        /// Typed string although its name reads like a flag, the same as Purity_UseTMelt. The
        /// reader decides how text maps to a choice.
        /// </summary>
        public static readonly IField<string> Purity_UseDeltaH = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Purity_UseDeltaH"));
        public static readonly IField<bool> IsoArr_Adjust = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_Adjust"));
        public static readonly IField<double> CrystallizationEnthalpy = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CrystallizationEnthalpy"));
        public static readonly IField<double> IsoThermTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoThermTemperature"));
        /// <summary>
        /// ArrheniusLnK1 and ArrheniusLnK are separate doubles with separate Guids. The trailing
        /// digit makes a distinct keyword, not an index into one value.
        /// </summary>
        public static readonly IField<double> ArrheniusLnK1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ArrheniusLnK1"));
        public static readonly IField<double> ReactionInitial = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionInitial"));
        public static readonly IField<double> ReactionRate = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionRate"));
        public static readonly IField<double> IsoArr_M = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_M"));
        public static readonly IField<string> EnthalpyLimitType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "EnthalpyLimitType"));
        public static readonly IField<double> Purity_PeakHtStart = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_PeakHtStart"));
        /// <summary>
        /// Part of the TempLag group: TempLagRefRate, TempLagSlope and TempLagOffset, three doubles
        /// keyed separately.
        /// </summary>
        public static readonly IField<double> TempLagRefRate = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TempLagRefRate"));
        public static readonly IField<string> Purity_UseTMelt = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "Purity_UseTMelt"));
        public static readonly IField<double> ReactionConversion = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionConversion"));
        public static readonly IField<double> LnPreExpFactor = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "LnPreExpFactor"));
        public static readonly IField<double> TempLagSlope = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TempLagSlope"));
        public static readonly IField<double> Purity_MinAreaCorr = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MinAreaCorr"));
        public static readonly IField<double> CrystallinityMinimum = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "CrystallinityMinimum"));
        public static readonly IField<double> Kamal_K1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Kamal_K1"));
        public static readonly IField<double> IsoKin_K = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_K"));
        public static readonly IField<double> ReactionFinal = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionFinal"));
        public static readonly IField<double> TGAConversionLevel1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevel1"));
        public static readonly IField<double> TGAConversionLevel2 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevel2"));
        public static readonly IField<double> Purity_TM = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_TM"));
        public static readonly IField<double> Purity_DeltaH = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_DeltaH"));
        public static readonly IField<double> RateConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "RateConstant"));
        public static readonly IField<double> Purity_Percent = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_Percent"));
        public static readonly IField<double> ArrheniusLnK = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ArrheniusLnK"));
        public static readonly IField<double> Avrami_K = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Avrami_K"));
        /// <summary>
        /// One of the Reaction doubles: Enthalpy, Unreacted, Initial, Rate, Conversion, Final,
        /// TimeMax and Order. ReactionConversion is a separate keyword from ConversionPercentage
        /// and ReferenceConversion.
        /// </summary>
        public static readonly IField<double> ReactionTimeMax = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionTimeMax"));
        public static readonly IField<double> ReactionOrder = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReactionOrder"));
        /// <summary>
        /// HalfLife and HalfLife60MinTemp are independent doubles; the 60 is part of the keyword
        /// literal only.
        /// </summary>
        public static readonly IField<double> HalfLife = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "HalfLife"));
        public static readonly IField<double> ReferenceConversion = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ReferenceConversion"));
        public static readonly IField<string> ConversionTGALimitType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ConversionTGALimitType"));
        /// <summary>
        /// The one bool in the Purity group. Purity_MinAreaCorr, Purity_MaxAreaCorr and
        /// Purity_AreaCorr are doubles stored beside it, and this class does not hold the area
        /// value within that minimum and maximum.
        /// </summary>
        public static readonly IField<bool> Purity_ContrainCorr = new Field<bool>(Keyword.Intern("AnalysisInterfaceElement", "Purity_ContrainCorr"));
        public static readonly IField<double> ConvRangeMin = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConvRangeMin"));
        public static readonly IField<double> TempLagOffset = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TempLagOffset"));
        public static readonly IField<double> IsoKin_M = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_M"));
        public static readonly IField<double> Purity_AreaCorr = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_AreaCorr"));
        public static readonly IField<string> BDKin_RxnMode = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "BDKin_RxnMode"));
        /// <summary>
        /// Malkin_C0 and Malkin_C1 are two doubles numbered from zero, like PolynomialTerm0.
        /// </summary>
        public static readonly IField<double> Malkin_C0 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Malkin_C0"));
        public static readonly IField<string> ASTMKin_KineticsTempType = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ASTMKin_KineticsTempType"));
        public static readonly IField<double> ConversionTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionTemperature"));
        public static readonly IField<double> ConversionMax = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConversionMax"));
        public static readonly IField<double> Crystallinity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Crystallinity"));
        public static readonly IField<double> FractionalCrystallinity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "FractionalCrystallinity"));
        public static readonly IField<double> Purity_MinPeakFrac = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MinPeakFrac"));
        /// <summary>
        /// A string field in the ASTMKin group, next to the string ASTMKin_KineticsTempType and the
        /// double ASTMKin_ThermalRes.
        /// </summary>
        public static readonly IField<string> ASTMKin_CalcMethod = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ASTMKin_CalcMethod"));
        /// <summary>
        /// A single double, despite the plural name. It does not collect TGAConversionLevel1 to 5,
        /// and a lookup by its Guid returns one number.
        /// </summary>
        public static readonly IField<double> TGAConversionLevels = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevels"));
        public static readonly IField<double> Purity_MolarImpurity = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MolarImpurity"));
        public static readonly IField<double> Purity_MW = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MW"));
        /// <summary>
        /// A string field, separate from the IsoArr_Model and IsoKin_Model strings.
        /// </summary>
        public static readonly IField<string> ArrheniusReactionModel = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "ArrheniusReactionModel"));
        public static readonly IField<double> ConvRangeMax = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ConvRangeMax"));
        public static readonly IField<double> TGAConversionLevel5 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "TGAConversionLevel5"));
        public static readonly IField<double> Avrami_N = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Avrami_N"));
        public static readonly IField<double> BDKin_RxnOrderFixed = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "BDKin_RxnOrderFixed"));
        public static readonly IField<double> IsoArr_N = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_N"));
        public static readonly IField<double> Purity_MaxAreaCorr = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_MaxAreaCorr"));
        public static readonly IField<double> Kamal_M = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Kamal_M"));
        public static readonly IField<double> Purity_TMCalc = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_TMCalc"));
        /// <summary>
        /// A string field named as an index; a reader needing a number must parse the text, as for
        /// IsoKin_EqnIndex.
        /// </summary>
        public static readonly IField<string> IsoArr_EqnIndex = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "IsoArr_EqnIndex"));
        public static readonly IField<string> IsoKin_Model = new Field<string>(Keyword.Intern("AnalysisInterfaceElement", "IsoKin_Model"));
        public static readonly IField<double> Purity_TMeltDepression = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_TMeltDepression"));
        /// <summary>
        /// A double field separate from ThermalResistance, declared earlier; the two keywords do
        /// not share a value.
        /// </summary>
        public static readonly IField<double> ASTMKin_ThermalRes = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "ASTMKin_ThermalRes"));
        public static readonly IField<double> Purity_DeltaHCalc = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Purity_DeltaHCalc"));
        public static readonly IField<double> LnRateConstant = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "LnRateConstant"));
        /// <summary>
        /// A double field. The value in its name is part of the keyword literal and is not used by
        /// this class.
        /// </summary>
        public static readonly IField<double> HalfLife60MinTemp = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "HalfLife60MinTemp"));
        public static readonly IField<double> Malkin_C1 = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "Malkin_C1"));
        /// <summary>
        /// The first of eleven fields, SignalMaxTime through EndTemperature, declared last and
        /// keyed last. Their Guid keys are written with Guid.Parse in upper-case hex, while the
        /// others use the Guid constructor in lower case. Guid parsing ignores letter case, so both
        /// forms give equal Guid values, and lookups do not depend on how a key was written.
        /// </summary>
        public static readonly IField<double> SignalMaxTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMaxTime"));
        public static readonly IField<double> SignalMaxTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMaxTemperature"));
        public static readonly IField<double> SignalMinTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMinTime"));
        /// <summary>
        /// SignalMinTime and SignalMinTemperature add time and temperature forms to SignalMinX and
        /// SignalMinY. They are separate doubles, and nothing here fills one from another.
        /// </summary>
        public static readonly IField<double> SignalMinTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalMinTemperature"));
        public static readonly IField<double> SignalChangeTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalChangeTime"));
        public static readonly IField<double> SignalChangeTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "SignalChangeTemperature"));
        /// <summary>
        /// OnsetTemperature is a separate double from OnsetX and OnsetTime and from
        /// OnsetTemperatureSlope. Its Guid is among those written with Guid.Parse.
        /// </summary>
        public static readonly IField<double> OnsetTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "OnsetTemperature"));
        public static readonly IField<double> EndsetTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetTime"));
        public static readonly IField<double> EndsetTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndsetTemperature"));
        /// <summary>
        /// EndTime and EndTemperature complete the End group with EndX and EndY. All four are
        /// doubles with separate Guids.
        /// </summary>
        public static readonly IField<double> EndTime = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndTime"));
        public static readonly IField<double> EndTemperature = new Field<double>(Keyword.Intern("AnalysisInterfaceElement", "EndTemperature"));

        /// <summary>
        /// Builds the Guid-to-field map once, during type initialization.
        /// ImmutableDictionary.Create receives alternating arguments: a Guid key, then the field
        /// for that key. Every field named here must already hold its object, which is why this
        /// initializer comes after all the declarations; moved above them, it would capture nulls.
        /// If any Guid literal fails to parse, the constructor or Guid.Parse throws a
        /// FormatException. The runtime then raises a TypeInitializationException when a static
        /// field is first used, and the type stays unusable. The dictionary and the namespace text
        /// go to GeneralScalarFieldsFactory, and only the dictionary that call returns is stored
        /// here.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId = GeneralScalarFieldsFactory.AddGeneralScalarFieldsAndValidateForUniqueness(ImmutableDictionary<Guid, IField>.Create(
            new Guid("be4c37b9-3d13-4ffb-8d39-fcca580bf842"), Iterations,
            new Guid("4634642f-9536-44e3-8e7b-11933802938c"), SignalMaxY,
            new Guid("6381b243-e588-4adf-8ed1-b8cf3aa0cdfc"), TGAAutoWeightLoss4,
            new Guid("074ecd05-7d7b-4425-8643-b09fd8448480"), SignalMinOverMagnitude,
            new Guid("d99df981-924e-475b-8d81-46b71b978eda"), TOnsetCrossLinking,
            new Guid("09858a44-dcb0-4885-818c-e5ceb406bda1"), PowderCompressibility,
            new Guid("b0994cce-1374-4adf-a5d9-f497cc3f18d1"), TransitionTangentEndpointX,
            new Guid("84e7c824-18e8-4750-9729-14b55c9fd054"), EndsetX,
            new Guid("b9a2c291-b71e-4157-94e7-99564bcf0806"), FindPeaks_Peak2X,
            new Guid("a28e0ec5-a194-4dfa-94ba-e48a512c95ff"), RunInt_Normalized,
            new Guid("cf2c4710-d60f-4f2b-a531-0205ccdad37a"), PowerLawRSquared,
            new Guid("48d39e0a-cf4e-4616-a16d-e166c5842b5d"), YieldLocusPreshearStress,
            new Guid("858c99d3-ec0a-4c33-bb5d-4a1b74cdb0e1"), RunInt_Inverted,
            new Guid("9e5ec9b2-df3a-4c0d-9f05-1d01cc607dfe"), FindPeaks_Peak3Y,
            new Guid("26450020-76d1-4147-b339-5861a313ba86"), DividePeakIntoCount,
            new Guid("faf5f369-4fe2-4c7d-94b2-7bc83eb2cb15"), PeakMaxTime,
            new Guid("c0f7f8bc-7c69-4737-afc6-563283e43e2a"), DividedIntegralEnthalpyNormalized,
            new Guid("21052f5a-5ee6-43d3-9add-9d71adf3388b"), SaIsoThermTemperature,
            new Guid("1c7513cd-5b1a-4f37-91b6-633b2e4b94d8"), TGAAutoWeightLossPresent3,
            new Guid("5d4fc4e5-a851-4d4a-8ffe-0bf137fa99ad"), SignalMaxX,
            new Guid("81ad78bd-3320-49fa-9920-b2e3ccfbccc5"), EndX,
            new Guid("407d09cc-e55e-4429-99a5-58b54db8f767"), DividePeakVariable,
            new Guid("bff39131-95ac-4bdf-a8c3-289f4ab770ec"), TGAAutoResidueWeightPercent,
            new Guid("6e56ce5b-94cd-4854-8855-7fd531383e2d"), TGAReset_WeightPercentOverride,
            new Guid("d878467b-dc54-40a0-bcdf-4863de91daf9"), PeakDivisionEnthalpyNormalized,
            new Guid("b6447b04-3c2a-45b7-8e9a-871d741c1731"), FindPeaks_Peak4Y,
            new Guid("9841b82a-e9a7-43f4-8845-e461d7600fbc"), CalculateInfiniteStressViscosity,
            new Guid("807c4652-db85-498f-b041-767282c6ae5f"), WtChng_WeightChange,
            new Guid("ec131e64-e1c7-4e85-b907-cd8c34db8ee2"), SpecialAreaCalculationHeatPerMoleCal,
            new Guid("8e0c4681-ac55-42ef-8aac-59f8bb048f4d"), DSCAutoEnthalpyPeakTemperature3,
            new Guid("d815d9d2-61ee-45f0-b338-a980d4a94661"), PowerLawExponent,
            new Guid("11f85dac-c28f-44e5-8b0a-2ed0f48e794a"), NumberOfTerms,
            new Guid("2a7e8afb-bad3-43fd-9a0d-3b3fae598485"), TmaAlphaLowerTemp,
            new Guid("e256c6d4-26a0-43e5-bf0b-877f0304c7f2"), PeakDivideAtValue,
            new Guid("105a5384-2595-4250-8fd6-336f5285e417"), RheologyTg_TransitionFound2,
            new Guid("c3f7fe5d-841e-435d-8fe6-3fa8b87658c3"), PeakMaxSense,
            new Guid("e5464377-6ef6-4e18-81fb-02d5961a488c"), RelativeStandardDeviation,
            new Guid("421e1ded-add6-4fc5-87c4-420a38f15b2b"), TGAAutoArrows,
            new Guid("219700c8-5f34-461f-b16a-51db95010cf4"), Variance,
            new Guid("fa1a4646-2971-48e3-a516-24805fb39b26"), AnalysisAnnotation,
            new Guid("2aafdd77-a71c-420e-ad9b-39ee5dedae7a"), DSCAutoEnthalpyUnsigned2,
            new Guid("c15da909-685e-4e19-b927-acd3a1785213"), PeakDivisionCount,
            new Guid("5530eb6c-01de-488d-9b95-77507eceef42"), CrossRSquared,
            new Guid("75e2e1d2-363a-4a3b-be20-cc76aff07a4a"), OnsetEndpointY,
            new Guid("906977b7-a07e-4395-9d4d-4fa737510926"), DSCAutoEnthalpyOnsetX3,
            new Guid("4dd68213-a5ae-42a3-b014-74c522f84fb4"), RheologyTg_LossModulusPeakX2,
            new Guid("c62411b5-01af-4581-ba90-3ba794ca3d30"), CalculateZeroStressViscosity,
            new Guid("baf0db44-38c9-4f43-8d62-671995ab6923"), DSCAutoEnthalpyUnsigned3,
            new Guid("1e3a041d-189a-40ce-a89c-21218e162e57"), ReferenceEnthalpy,
            new Guid("686e4b3c-e38a-4fad-885a-17991eaa9035"), TransitionTangentType,
            new Guid("5d06d4dd-1226-44b8-8952-1d4c443cccc1"), TGAAutoWeightLoss2,
            new Guid("dfe11da0-d852-4d85-9adb-08871996e681"), EndsetTangentEndpointY,
            new Guid("b5959df2-1b1d-44fc-9aab-4dc9b95efd0a"), SpecialAreaCalculationStandardHeat,
            new Guid("8edb6fd4-516f-4e65-8461-dc68f80db0f5"), PassFailParameterId3,
            new Guid("3a187b5a-5a16-4e76-962a-0e92e66c7c68"), TGAAutoWeightLoss3,
            new Guid("31e4bea8-3a12-439c-83db-b528db899fb0"), DSCAutoEnthalpy1,
            new Guid("693b4ec4-719e-4330-be81-e11985a4d410"), TGAAutoPeakDerivativeX3,
            new Guid("2aed5cf9-faad-4a7a-90d8-bd7d7e2114e7"), PolynomialTerm0,
            new Guid("12329549-d925-4f84-9580-5302dd78eea9"), DSCAutoEnthalpyNormalized2,
            new Guid("d1e6773f-f81d-4d1f-9e58-fe6d41ad07a4"), PowderAnalysisTemperature,
            new Guid("576950bf-0529-4a99-b097-1bb26a006a82"), PolynomialTerm4,
            new Guid("ba6aa79a-ea38-4751-993a-c62c977c6dee"), PeakMaxTemperature,
            new Guid("2bdf85ac-6c12-412f-afd3-eb66bf3a71c6"), DLPCoeff2,
            new Guid("3914c270-4bbe-42fb-ab0d-cc7da8aeaaee"), DividePeakByValue,
            new Guid("8fd27b56-e173-4b23-87a3-b99eafbba2b0"), FindPeaks_Peak3Found,
            new Guid("f9aca8f8-b219-40c4-afed-0ae259b34dd9"), OnsetTemperatureSlopeUnnormalized,
            new Guid("30f0565f-7f82-47d0-8d5c-36a13db48baa"), TGAAutoColor6,
            new Guid("8a97b96e-0fdd-40dd-a30e-27d0fcad25d6"), Change,
            new Guid("aacfe92a-a85e-48a5-ab33-8377398bc50a"), TGAReset_MeasuredWeight,
            new Guid("69baae84-2cd6-4495-a588-86ffc92e8934"), ChangeNormalized,
            new Guid("b22d76d6-5b78-4c88-bcf7-81b0ba7a521b"), WtChng_WeightPercentCurr,
            new Guid("192bac10-23cc-4e8a-be45-5b2ada62367f"), BaselineVerificationResult,
            new Guid("4514c4ff-e4b7-4f80-98b5-d29feebdb15a"), FindPeaks_Peak1X,
            new Guid("ac7f793d-dc6a-4eb4-906f-cbcf672cf3cc"), SignalMaxOverMagnitude,
            new Guid("eb5a29d6-5879-4a3a-8892-048fd804a449"), LinearBaselineType,
            new Guid("d0fa43de-945e-48cd-95c1-488b141b60f6"), TGAAutoSelectedBankIndex,
            new Guid("7d40c0b9-e02c-4448-824b-cc8ebb3e74f7"), YieldLocusTangentPointY,
            new Guid("ff817c59-ab7c-4c1e-8c9f-45153c82a041"), CalculateArrheniusTemperatureCoefficient,
            new Guid("4a5fc3f9-9238-4be9-99b2-bd03fe4f5b36"), DividedIntegralAreaUnsigned,
            new Guid("ef42d8f7-e084-44ac-b1f9-4fdad2dd691d"), DSCAutoEnthalpyNormalizedUnsigned1,
            new Guid("dbf788fa-c9b8-4cf6-834e-aeb54ec9b14a"), FindPeaks_Peak1Y,
            new Guid("de797e24-e084-46aa-a6cd-393ddf10e168"), DSCAutoEnthalpyNormalizedUnsigned2,
            new Guid("3060bdcc-f5d2-4c6c-a8aa-c4099989bf46"), YieldLocusPreshearNormalStress,
            new Guid("ba4b9fe1-faef-4d57-bcf6-5530fe646390"), GABParamC,
            new Guid("db9d2297-4689-4051-9393-4f345cd155a0"), YieldLocusSlope,
            new Guid("50633ced-c9b0-4e22-9e00-9902757c5749"), DLPCoeff4,
            new Guid("12da6ae2-55bc-4a6f-b0ff-097c291bcc8a"), RheologyTg_LossModulusPeakX1,
            new Guid("fa81e44f-0073-4d7a-bc3e-4f22e8ce37d2"), DSCAutoEnthalpy3,
            new Guid("1bc49864-5719-4e25-b73d-178c218e3c66"), SpecialAreaCalculationPercentCured,
            new Guid("7d5fb78f-36ca-41fe-862b-3db18eec4016"), CurveY,
            new Guid("42a01dc3-66d6-430c-b571-2d89afeb0e48"), TGAAutoColor1,
            new Guid("1f32fd93-f434-4f7e-a49c-6f5fca88762a"), PowderAnalysisShearPeakStress,
            new Guid("023157bd-4a8e-4054-b5ab-c7efae16952e"), MinConversionModulus,
            new Guid("17ef8552-7ec3-4287-a0f6-4feb999b1432"), WtChng_WeightPercentOverride,
            new Guid("a9aacdf2-1387-4d16-a466-8530b45897ac"), SignalChangeOverMagitudeValue,
            new Guid("c1ea9cc2-32d1-4824-a32b-38aa88c65c6e"), CurveYInput,
            new Guid("1e222750-56ce-423e-aea3-b438897d1d26"), CalculateGCrossover,
            new Guid("8eea124a-49f6-4ba2-a6d1-c5eac5d10480"), DimensionChangeDriftOver10Sec,
            new Guid("44f97514-212f-405f-8e49-dc9bd92725e3"), TGAAutoColor3,
            new Guid("db9a2be7-ab68-4542-8187-d5b21b5d71ad"), OnsetTimeSlope,
            new Guid("515a5a64-3112-488a-a400-e52fffb51ec6"), DLPCoeff1,
            new Guid("d8dbea6e-018b-48cc-8ed1-b65541e140ca"), FindPeaks_Peak5Y,
            new Guid("750a4af6-2ae2-4ca9-8731-7ee0afb2b9f7"), SpecialAreaCalculationHeatPerMole,
            new Guid("a1717a0b-0332-489e-a9b0-8f154fb1017d"), TGAAutoWeightLossPercent2,
            new Guid("551baaaf-c166-44e3-b0e2-b6dae6dcf3a4"), SampleTemperatureAtMisIsoTime,
            new Guid("c2935441-9ee1-47ae-a150-02f8e524e9c7"), StandardError,
            new Guid("7f7e3634-adbc-41da-92ff-d155f3819ec6"), CalculateFrequencyIndex,
            new Guid("3d028e31-9085-4926-9f44-af0bf90f295f"), EndpointY,
            new Guid("25cfa684-6f1f-412b-ae75-bf3d1a2dcde7"), RheologyTg_TransitionFound3,
            new Guid("2a667a86-f8aa-42e9-baa3-0639726c4266"), DividedIntegralEnthalpyNormalizedUnsigned,
            new Guid("fa854a7a-4105-4e61-9c2d-afecb754df72"), ShapeFactorZeroPercentCrossLinked,
            new Guid("bbfc8cb4-2a02-4c3f-8883-4b70a56923e2"), DSCAutoEnthalpyPresent2,
            new Guid("34707de6-3f81-4994-bce0-e4b0e338e9db"), TcZeroPercentCrossLinked,
            new Guid("d05a6ea7-c2b0-4be0-9b14-a9d985d4942e"), SpecialAreaCalculationType,
            new Guid("6ca14452-ff73-4fda-9bc1-33765f6428e1"), TMAAlphaSlope,
            new Guid("947c4807-03c3-4fa4-8c58-d099258a950a"), DSCAutoEnthalpyOnsetX2,
            new Guid("00593d36-fb58-42d6-b0b2-e322f46a3f09"), CalculatePowerLawStressConsistency,
            new Guid("128cc4ab-b06b-4817-bb12-ba43f4449616"), BaselineEndpointY,
            new Guid("51a8404a-59e2-4c17-994f-8252027201f7"), CalculateOnsetUsing,
            new Guid("c88648e7-680a-4064-91ac-c81e44539169"), OnsetTangentEndpointY,
            new Guid("904071a5-b66c-404e-90c2-3d2ea025d6e1"), RheologyTg_TanDeltaPeakX2,
            new Guid("5757dbe7-58fe-4604-802b-675e449fcfc9"), TGAReset_ReferenceWeightOverride,
            new Guid("8821e046-35ba-4d55-9888-fd08c3d1ee59"), HenryConstant,
            new Guid("78f4b4da-2387-4594-8da0-85350db6fec4"), TmaAlphaTemperature,
            new Guid("c9c29cc0-1ee0-4615-b729-b5c338f339df"), Midpoint,
            new Guid("af4fe4d9-52a8-4ef5-84b4-bf651c192786"), PolynomialTerm3,
            new Guid("1126f3a0-2064-4d96-b3d0-8eabffc6a8dc"), DSCAutoEnthalpyNormalized1,
            new Guid("e2af9b34-7ac0-4497-bb0b-4ba2e0424789"), NumberOfPolynomialTerms,
            new Guid("b5a054b5-e633-437f-b540-2a1a93b47480"), OnsetXSignal,
            new Guid("fb25d58c-801e-4ec9-b65d-b5e8fb42762f"), YieldLocusEffectiveAngleOfInternalFriction,
            new Guid("76b22197-a020-4aa5-8043-5c41dee3f558"), EndTangentEndpointY,
            new Guid("e561046a-7db0-4f6f-b0f8-6761c348818f"), PeakMaxY,
            new Guid("589cb5b9-f144-45c7-a3be-4dba91239c75"), EndTangentEndpointX,
            new Guid("54f250d2-eafc-4c81-b8be-022c09b71078"), TCCrossLinking,
            new Guid("80c53b8d-84f2-4325-b189-47952373d483"), DSCAutoTgPresent2,
            new Guid("a443368e-df74-4651-82ca-9e4ea341a534"), PowerLawMultiplier,
            new Guid("f60db31c-b219-4217-8564-3367b4712b40"), TemperatureDifferenceOverIso,
            new Guid("d0ce98c9-98cb-458a-9635-b124451a38e8"), FindPeaks_Peak5X,
            new Guid("55f738e1-881e-4617-bd58-67f50c7767dd"), FindPeaks_Peak2Y,
            new Guid("3a4a3310-5a04-4166-a659-982ba7af2a3d"), RheologyTg_Summary,
            new Guid("33f188e0-30d8-4290-a675-510d2fff281b"), MidpointType,
            new Guid("75befd20-2f3c-470b-9588-e7f95ef08480"), TGAAutoColor2,
            new Guid("a31ea7a7-5e30-487d-94d6-d6253a0adc91"), TGAAutoThreshold,
            new Guid("5fdbe8f1-f36a-4004-b43e-58cb8ccc7bd9"), TGAAutoColor7,
            new Guid("ffea5fcf-7555-4fbe-9a69-78e5aaa950bd"), WtChng_WeightPercentGain,
            new Guid("9d0795d2-9ce0-47c5-9eb8-b498508a2a3b"), PowderAnalysisTotalFlowEnergy,
            new Guid("d5dbc4a1-7ea1-4ae7-bd65-d4c899f021ca"), PeakDivisionLeftX,
            new Guid("97056906-b1db-4657-a2b5-dec619392e1d"), CalculateStressIndex,
            new Guid("b2c1c49a-f58f-4387-94bf-d606b4e13571"), DSCAutoTgMidPointType1,
            new Guid("dfcbfd77-dfd3-4608-a00e-bafd0dce5c13"), PowderAnalysisWallFrictionIntercept,
            new Guid("dacd3813-88a5-4f74-9fd0-dc5090b4f8cb"), PeakWidthAtHalfHeight,
            new Guid("46f71088-c25f-44c1-b19d-a4e099c828e4"), EndY,
            new Guid("b1795a7d-8603-4a52-b5e1-b3f2d06853c2"), TMAReset_DimensionChange,
            new Guid("01ce96a6-3b95-43f2-a665-f04bd71f8a59"), OnsetType,
            new Guid("c13db3d9-8b33-4a29-b080-301fa57837dd"), PassFailParameterId1,
            new Guid("f1bdf9b3-68df-4866-bf1f-be67d8d61198"), ExponentialA,
            new Guid("72057b66-5e37-4afa-b22e-a72a38e1f471"), TGAAutoWeightLossPresent2,
            new Guid("403a076c-905e-4d2f-b510-46a376dbe04e"), RheologyTg_LossModulusPeakX3,
            new Guid("817b7434-c19f-46c2-8a36-377228e8a4db"), YieldLocusAngleOfInternalFrictionSteadyState,
            new Guid("69b12b8e-073e-4937-8496-d22426722394"), DLPCoeff3,
            new Guid("94af52cb-6b17-4cb2-a18e-a80d212004b4"), RheologyTg_TanDeltaPeakX1,
            new Guid("498fe245-e16d-4939-882e-8d93765ab0d1"), BaselineType,
            new Guid("7a0fcd0b-5425-41dd-bcc7-ae83b4f57e98"), CassonRSquared,
            new Guid("ed01f538-de3a-4d3f-b957-4d3f68917269"), OnsetTemperatureSlope,
            new Guid("9e280c26-986e-48c7-81e5-d9f6f59ce88f"), DSCAutoTgMidPoint1,
            new Guid("7be9c6fb-69eb-4e27-b14c-aa2bb2797252"), TGAReset_DesiredWeightPercent,
            new Guid("e09de23b-e73e-4af5-9e7f-a24710c6b960"), PeakMaxSuppressBaseline,
            new Guid("790a1b1d-60f1-4260-b93d-f6e562620653"), FindPeaks_Peak3X,
            new Guid("e2e690c0-a749-41f6-8814-2530e2e5ceb8"), CalculateSpriggsAlpha,
            new Guid("92d199d7-b8ea-4c94-a4c4-0d56c845bded"), TGAReset_ReferenceWeight,
            new Guid("d7f2c27f-3ea1-44ce-8f18-44d6ccc456bf"), WaxContentTotal,
            new Guid("005fdaae-8a05-447d-843b-9e71a4adaddd"), TOnsetZeroPercentCrossLinked,
            new Guid("165dcfcf-746b-4977-aa39-5d55a35ca4d6"), SignalChangeX,
            new Guid("2658a6e0-9e61-4438-9786-eb96d67b8476"), TransitionTangentEndpointY,
            new Guid("3a322731-f7a8-491f-a534-8c7b986633c0"), PowderAnalysisNormalStressAtShearPeakStress,
            new Guid("0695dfbc-747e-4cd4-8b69-5475b77a0266"), PowderAnalysisFlowabilityStepType,
            new Guid("6b19ad80-5086-422d-b6bb-74e8f8c11f23"), DivideRunningIntegral,
            new Guid("c76c1527-bd25-4666-91b3-0a359f5a8fef"), SampleSizeForNormalization,
            new Guid("6334e698-1817-4286-87d6-57c7fb433a31"), SiskoRSquared,
            new Guid("2ed0fbfe-99a8-4380-8cc1-7ae3a1acafd1"), DSCAutoSummary,
            new Guid("37d032e6-4211-47e9-89b1-c304c1ecc320"), ShapeFactorCrossLinking,
            new Guid("720bcc3c-2b6b-4db3-bf98-706a9889e300"), TGAAutoWeightLossPercent4,
            new Guid("e4ef1d10-755c-4709-9a65-1a5748420436"), IsExothermDownForAnalysis,
            new Guid("101aba55-6093-4cac-ab0e-34904ddf6296"), FindPeaks_Peak4X,
            new Guid("6a807ad4-4a1c-48a6-8f79-9dacd58e1ffd"), OnsetPresent,
            new Guid("beb8a146-0216-4601-a9bf-7113f6bcd868"), FindPeaks_Peak5Found,
            new Guid("3f783026-6567-4730-8c0a-8d805c599c39"), CalculateLambda1,
            new Guid("0f1a9d5f-60f5-4272-bdb4-399b2de2c962"), MaxMinDifference,
            new Guid("9ef94e60-9690-4964-b456-d93b8fd5496b"), ShapeFactorHundredPercentCrossLinked,
            new Guid("ab9f9559-1a55-463b-a51d-250ff7fb6c0d"), RheologyTg_LossModulusPeakY2,
            new Guid("19df26e8-dddd-4694-ae23-e4d431975c6c"), CarreauRSquared,
            new Guid("fb870ee3-1f1a-4e0d-9fb3-c4c8ab96ac9e"), TGAAutoWeightLoss1,
            new Guid("8667ab57-8841-471d-9f38-2e40739149da"), RheologyTg_StorageModulusOnsetX3,
            new Guid("81af49d8-4844-4d23-9a96-8d8de1cb202b"), MaxConversionModulus,
            new Guid("22b6042b-8b3f-4870-acc1-f8d38e5162ab"), DSCAutoEnthalpyOnsetX1,
            new Guid("e08415a5-ade1-45fe-8df4-93c1145ddbab"), SaSurfaceArea,
            new Guid("1bba2051-b23f-4d85-b69f-1cb6a5f67344"), CalculateTransitionIndex,
            new Guid("03097008-3046-4d01-90f4-bb6e575f47f9"), PowderAnalysisNormalStressAtPreshearSteadyStateStress,
            new Guid("bc9d0f70-a68a-4145-8896-fedb08b1e425"), CalculateEta1,
            new Guid("1fc5d6ca-bb4f-401c-bba2-9434da786be6"), CurveTemperature,
            new Guid("7728e474-3ed6-4a4b-b702-3277003f1caf"), DSCAutoEnthalpyPresent1,
            new Guid("1a8303ef-f7e4-4108-b190-0cd4e95f7c17"), TimeAtConversionPercentage,
            new Guid("4cc284c6-2940-4f00-a017-2911d085d9d6"), EndsetTangentEndpointX,
            new Guid("aae5393b-cbae-46b7-9dac-7a1e99e016bc"), YieldLocusIntercept,
            new Guid("b624659b-f638-4245-b55b-c03d79e0c28e"), PeakDivisionArea,
            new Guid("e28f395d-409a-468d-8bea-fc0ca3bafca0"), PowderAnalysisTotalForceEnergy,
            new Guid("0c51469d-41a3-4116-be9f-e8f6dcf6ad1b"), PeakDivisionAreaPercentage,
            new Guid("1f5b4b0d-b0ea-405c-aede-db9f983e9481"), RheologyTg_StorageModulusOnsetX1,
            new Guid("153d7cce-57e4-4f30-8536-7c66c8922d0e"), WtChng_WeightStart,
            new Guid("ae0e2152-6d0b-44e6-9f0d-ba16ce9ea985"), Enabled,
            new Guid("3c7145b4-e2fd-4438-87c8-d6322572c4dd"), OnsetTangentType,
            new Guid("b1266858-4605-4eb1-a8cb-d803a28047b8"), ConversionPercentage,
            new Guid("15e1fd1f-6fae-4322-9c19-72710576174c"), StraightLineA,
            new Guid("99209cb0-3b6f-42e8-b592-9605a5eafea9"), TGAAutoPeakDerivativeX2,
            new Guid("6d7cb612-76ba-44b9-b014-ab64d995985a"), TGAAutoWeightLossPercent1,
            new Guid("2b97dad8-6fe6-4940-83db-eab9e13c4a09"), DSCAutoTgPresent1,
            new Guid("ad566dce-7c2e-494d-bfbd-71ffc6659711"), OnsetX,
            new Guid("bc1cfa1b-e716-4f30-b8db-dabfa0b96a39"), DSCAutoTgMidPointType2,
            new Guid("211d04ae-a4a7-4dc5-b984-42e3b8417259"), PolynomialTerm1,
            new Guid("4e92ada0-4677-4cbb-b4ba-ed1740dcd729"), TGAAutoPeakDerivativeX4,
            new Guid("1b154f66-ef64-4e8a-a70b-6e37e38e4b9e"), OnsetTime,
            new Guid("ba6c8348-ede9-4132-87e9-f84d2c89c268"), YieldLocusCohesion,
            new Guid("a09b6c0e-e29c-46b4-9076-af9e57347ac8"), LangmuirConstant,
            new Guid("7ba0fabc-120e-4883-9286-78e26d70df4d"), CalculateEllisConsistency,
            new Guid("9e9030ac-5312-4ed3-99f0-0d9d403a480d"), TMAAlphaX1Width,
            new Guid("318cb93f-a6df-4b75-959f-02edcbe62ff8"), TMAReset_InitialLength,
            new Guid("4b09e1fb-ffac-4a43-aace-9f5ce74ce4aa"), CalculateRateIndex,
            new Guid("a51415c0-d6f0-4eba-a03a-9f1612b90528"), PeakDivisionEnthalpy,
            new Guid("c38ab984-6b2f-4a4b-ab96-1a5bd54a783d"), RunInt_TotalArea,
            new Guid("bb52ffc4-0b48-47de-b16b-5b2868459e29"), TGAAutoColor8,
            new Guid("499f446b-61b5-4430-af6f-0d2ff060f528"), PolynomialTerm5,
            new Guid("038a4ebc-9de2-42f5-aa7d-e7babde9b33a"), TGAAutoColor5,
            new Guid("c255b720-c7fc-43d0-b9e7-bf159069cb23"), BETConstant,
            new Guid("20b7f444-0288-48e4-87c5-92967c3c5053"), DSCAutoEnthalpyPeakTemperature1,
            new Guid("80075ac5-64da-4b66-8d8b-62c36e7e91f0"), CalculateOnset,
            new Guid("9ace0758-ac16-4ac8-bb13-b2855245bdc3"), BaselineEndpointX,
            new Guid("aba56ecc-a2ec-4f4e-a420-a7f9553d81f1"), TOnsetHundredPercentCrossLinked,
            new Guid("f4b193c6-b473-4a2a-84a0-cd2b305d485f"), HeaterTemperatureAtMisIsoTime,
            new Guid("1a65ab64-f87a-46b6-a731-de8f2ea36c61"), SignalMinX,
            new Guid("a507310b-a243-48ed-b6c8-c4c895cd3735"), TMAReset_NormalizedDimensionChange,
            new Guid("2dc4a71e-5e39-49de-9599-165f302381d3"), ShapeFactor,
            new Guid("6faed0b6-fa1b-4aec-892b-911b7a72d6c9"), PeakMaxXSignal,
            new Guid("aa7d7a3f-392d-4009-adac-21402cbad0a5"), DivideRunningIntegralAt,
            new Guid("659e932c-6bca-4550-b1cd-160d308b9ecf"), DividedIntegralEnthalpyUnsigned,
            new Guid("e5ae12df-aec0-49b0-955a-dd471f25905c"), EndpointX,
            new Guid("fa92c001-4936-435a-a432-adaa37fc3408"), RheologyTg_TanDeltaPeakY2,
            new Guid("ee1e4959-06b2-4a11-a2ee-486b066fda1b"), OnsetTangentEndpointX,
            new Guid("2164b72d-5867-4b1d-a753-03caac3d1844"), PowderAnalysisPreshearSteadyStateStress,
            new Guid("9c46fa22-8f4c-42bd-8416-f2093095be0b"), TGAReset_MeasuredWeightPercent,
            new Guid("08996d8a-78b9-4409-adc0-a08f9fbca097"), TGAAutoColor4,
            new Guid("3f291eb0-ab3d-4b02-8efa-f5043ba53006"), TGAAutoResidueWeight,
            new Guid("628ad196-3147-44d7-8f28-57dd6b7a9895"), StraightLineB,
            new Guid("5de67448-e369-4151-8d0a-ebd5b493f7cd"), DSCAutoEnthalpyUnsigned1,
            new Guid("caa112bf-5663-4044-b1cf-04e76dabd46f"), SaNetHeatOfAdsorption,
            new Guid("5ad8e0e0-c124-4b77-ab24-b694ab417503"), SaKineticsInitialWeightPercent,
            new Guid("0535c3ca-02b6-4b72-b3a8-e14253c0648d"), TmaAlphaUpperTemp,
            new Guid("2cb0ec72-80e9-4cc8-bfce-0adc5756506f"), PolynomialTerm6,
            new Guid("d820224b-9b3a-4b0d-b514-5e4b51a91113"), CalculateConsistency,
            new Guid("68a6124d-b34b-47a9-b8f3-35774c671311"), WtChng_WeightEnd,
            new Guid("b9fcac24-590f-4e1b-8b2d-30584031e52a"), CalculatePowerLawViscosityConsistency,
            new Guid("33346957-4de3-4fb4-8f77-53ad04468f56"), YieldLocusUnconfinedYieldStrength,
            new Guid("506d1102-1b4d-4e49-b5e5-88c1a4418e1e"), DimensionDriftTolerance,
            new Guid("5e9df201-a4c8-4d0f-bb9d-b1a91f994a9b"), TGAAutoWeightLossPercent3,
            new Guid("2f3598cd-061b-4bdb-88a9-26368ba63da3"), FindPeaks_Peak2Found,
            new Guid("f0c42f41-ed83-43b1-a5fc-1f1c73d943e6"), WtChng_WeightPercentStart,
            new Guid("eb763c19-7609-4cae-9b43-2f7350fc9381"), FindPeaks_Peak4Found,
            new Guid("e47a0977-8d26-4d72-ac67-adef520a6173"), RheologyTg_StorageModulusOnsetX2,
            new Guid("a9a5d5ff-c6bd-41fe-9e30-ef864df52397"), CurveX,
            new Guid("09cd6939-2cf5-486e-baac-eb0b55369a41"), RheologyTg_LossModulusPeakY3,
            new Guid("fc1d4ffe-be06-4aea-ae79-7bb0c80a29c2"), GABParamK,
            new Guid("1954c5d9-a685-4751-847f-351d125a8bde"), WaxContentAppearanceTemperature,
            new Guid("f2f97c15-5803-4635-bac6-869cefc8de96"), WaxContentType,
            new Guid("3f7ad46e-b848-425a-8175-77032f2d6ae2"), PeakDivisionEnthalpyUnsigned,
            new Guid("c144cb1b-57ea-4027-a080-d69d651e200a"), SignalThreshold,
            new Guid("6608e28e-fed4-4157-9d80-9c978b93e1ef"), ChangeNormalizedPercent,
            new Guid("3315a323-ec03-4c3b-978b-8ffada53face"), WtChng_WeightCurr,
            new Guid("e1a2c878-3eb1-483c-8a9e-4613553d10b3"), TGAAutoWeightLossPresent4,
            new Guid("2200c780-0589-4e0d-9f64-f395e5446ffa"), PowderAnalysisTotalTorqueEnergy,
            new Guid("392622d0-6579-43cd-aec4-ef75bb699b8a"), AverageCrossLinking,
            new Guid("8e541473-44c2-499d-b77d-91d843b34d19"), PolynomialTerm2,
            new Guid("61baaf0e-6899-416b-b66c-637a47030432"), WtChng_OverrideStart,
            new Guid("c06e1a0f-a776-4886-a5c6-cb352a946f5e"), DividedIntegralArea,
            new Guid("52aad6a4-eef8-4809-a42c-80225c6eb45a"), SaAbsorbateMolecularWeight,
            new Guid("345dfbe6-8534-48f2-97c8-69f67d62d163"), CalculateZeroRateViscosity,
            new Guid("99edb576-87f2-4649-b27d-911f0052cfe8"), RheologyTg_TransitionFound1,
            new Guid("9c5778bd-fd59-445a-84ed-b581ba719b9f"), PowderAnalysisWallFrictionAngle,
            new Guid("442a2db6-f587-45c9-9836-4ecee6e11107"), ShowRunningIntegral,
            new Guid("318283a5-4548-4fc2-b023-a8f73416189f"), PeakDivisionEnthalpyNormalizedUnsigned,
            new Guid("4d2bbbf1-6b0b-4e01-b0f1-b312d84ee2e8"), DSCAutoEnthalpyPeakTemperature2,
            new Guid("a02b2376-2e28-4e3c-b606-597d41465072"), SigmoidalEndpointType,
            new Guid("e1b3768a-a628-40aa-be5a-c76c848e4fb8"), CalculateYield,
            new Guid("77ebace5-27f4-4a91-b793-c52808c7b8ec"), TCHundredPercentCrossLinked,
            new Guid("e492bf15-f216-48ec-83a3-fda0eb02d4e1"), RelatedAnalysis,
            new Guid("45a3e973-3cbc-42c0-ae9e-c476e58f6feb"), SignalMeanY,
            new Guid("a3793491-7c85-4b64-9c52-cd1822de2bad"), EndsetTangentType,
            new Guid("f53e4489-18e3-4773-8f47-639cab1c1a82"), EndsetY,
            new Guid("6395e49f-cf3c-4f3e-a36f-c3e2782116d9"), TGAAutoSummary,
            new Guid("8e736cf2-7c39-4faf-ae49-334982f59ec5"), OnsetSlope,
            new Guid("ad7253b0-55fd-402e-a817-6f2dd8b12746"), YieldLocusMajorPrincipalStress,
            new Guid("d91fc339-cc82-4b3f-859b-4bd8cc916d7f"), DividePeak,
            new Guid("d1f45e36-8d81-4a7e-a9a8-3fad21ac1bd1"), PeakDivisionAreaUnsigned,
            new Guid("5a785a99-56a3-4fbd-a750-025417f447dd"), PowderCompressibilityAtX,
            new Guid("1d12f699-4722-44d7-a6e2-f4f1fb2e74b7"), PowderFlowabilityRateIndex,
            new Guid("6d38a897-3874-4760-8ebb-e5b940d147ce"), RheologyTg_TanDeltaPeakY3,
            new Guid("53170d88-8c99-465e-913a-45d8c6af4e8f"), ExponentialC,
            new Guid("db4744d8-7ad9-4fd4-8503-e11ca893b475"), BaselineSlope,
            new Guid("3eb03d65-ac7b-4a34-b5a5-c86c67cd8928"), ChangeNormalizedUnsigned,
            new Guid("1404baf9-b570-4540-8bea-1461412c49c0"), FindPeaks_Peak1Found,
            new Guid("5199a4e5-967a-48e4-8b5c-dd89238f953b"), ChangeUnsigned,
            new Guid("d827172c-1129-4308-b08a-3ae172f97c7e"), PowderFlowabilityStabilityIndex,
            new Guid("9875a8b5-ff84-40c1-a520-052e9c7401ee"), SignalMinY,
            new Guid("41c322ff-394a-4613-b659-716abe9d1936"), SourceFileName,
            new Guid("68992db2-1c4b-4914-9325-3abaf128705c"), ASTMMethodRef,
            new Guid("18b2232c-0afa-4eea-8dbf-912cc6fd57dc"), PeakMaxX,
            new Guid("6429c962-a5f5-44c5-9265-f768047d329d"), EndTangentType,
            new Guid("47fa6436-2e25-4948-b3ca-bcc6499f5644"), DividedIntegralEnthalpy,
            new Guid("44bde0d0-14f1-4d71-bbaf-94d74c5a621b"), DimensionDrift,
            new Guid("07cc0645-06e9-4779-bb25-e9849e3182e6"), DSCAutoEnthalpyPresent3,
            new Guid("a230bbb7-781e-49d4-84bd-d98df1226219"), YieldLocusAngleOfInternalFriction,
            new Guid("8fdff254-cabd-4031-b9e6-d4e9a75f10df"), CalculateViscosity,
            new Guid("03ef344e-e21c-4fa6-9420-66fb51729c72"), ChangeFromType,
            new Guid("c8d593f6-0e25-4004-b212-dc8be6981348"), SpecialAreaCalculation,
            new Guid("f8523899-6567-43b6-9611-8618ce339295"), SpecialAreaCalculationPercentCrystallized,
            new Guid("098ba38b-31fb-481e-9471-3c53cf0b7e6f"), WtChng_WeightPercentEnd,
            new Guid("16a04f2d-547a-47f2-9dba-4a7a411945c4"), HerschelBulkleyRSquared,
            new Guid("5e5587e8-91ed-4fed-a65a-20c18034fa1e"), CalculateOscillationConsistency,
            new Guid("6f8cb4c1-75dd-4c8d-b50a-049b26a2cb37"), PeakHeight,
            new Guid("208c9404-712d-4869-a262-0d8fd6abf1b6"), YieldLocusMax,
            new Guid("99d84123-c1f2-40b3-b00d-a8fa6bfe23cb"), RunInt_HfIntegral,
            new Guid("650012d1-3d64-43e4-abdd-d6296de383ae"), PeakDivisionRightX,
            new Guid("9c88ec5a-917b-4d7b-9fe3-1d9f04c1e59a"), TMAAlphaIntercept,
            new Guid("93d5a82d-2379-4940-b9a2-156c1d6b3ad6"), WilliamsonRSquared,
            new Guid("b1686283-d0d2-4f35-88a6-c6e0ef36706d"), RheologyTg_LossModulusPeakY1,
            new Guid("b7b7e729-1025-49d6-b0b4-4b4eee6de584"), ModulusAtConversionPercentage,
            new Guid("8663a891-c8eb-4ac5-aff2-54a3d9a984af"), RheologyTg_TanDeltaPeakY1,
            new Guid("b763bb49-d945-4440-99d0-87cc89998652"), SaAbsorbateCrossSectionalArea,
            new Guid("86991d55-975d-42b3-88db-6f0d0680335d"), GCrossoverTechnique,
            new Guid("0e0615a9-e3e8-45d2-9bcb-c2313d702bc7"), TGAAutoPeakDerivativeX1,
            new Guid("f06bbdab-7edd-45db-8c4a-60aa9bc745cc"), MidheaterTemperatureAtMisIsoTime,
            new Guid("b18325e7-11b1-4cb4-af93-277648acb8cf"), WaxContentAt0F,
            new Guid("f4746dcb-68e8-439f-bec9-44eb4c9bea68"), ExponentialB,
            new Guid("e500493b-c138-46d2-a2c2-32c4d7cc0af5"), WtChng_WeightPercentChange,
            new Guid("37a419c5-e736-4235-b705-ff27066b888c"), WtChng_ResiduePercent,
            new Guid("686386a1-ce72-4904-85af-7113a54d6239"), DSCAutoEnthalpyNormalized3,
            new Guid("afa8f7ef-35d5-4402-8abc-d03b8cbd0c51"), DSCAutoEnthalpyNormalizedUnsigned3,
            new Guid("70e3ad97-df42-411e-abe0-f77788294a94"), RunInt_IntegralType,
            new Guid("97557bb6-e589-4ba4-ad5f-a16906b7dd8f"), SaKineticsRateConstant,
            new Guid("24df3416-5374-4491-a74e-0342cb58c75a"), NewtonianRSquared,
            new Guid("1b229b46-5fc1-4bf9-9598-9b9d1738ac42"), WtChng_Residue,
            new Guid("52f0901a-4730-49e4-b73a-d3e88782c123"), DSCAutoTgMidPoint2,
            new Guid("b15278de-ce92-4a11-9619-20137b98dbd2"), TGAAutoIndividualColors,
            new Guid("4eb5bad4-2b31-447f-8f89-f1619b9417b6"), ReferenceEnthalpyNormalized,
            new Guid("381356bd-3d05-4cc4-a4c4-83f656db2b24"), BinghamRSquared,
            new Guid("7b44f5cd-d2a3-4b52-8786-69039de32e02"), RunInt_NormHfIntegral,
            new Guid("4a7502c4-f32e-40ae-821f-f449b09234f7"), RheologyTg_TanDeltaPeakX3,
            new Guid("4bf8d1e8-3891-4eec-aa2b-2baa1fb9a8b9"), TemperatureCheck20,
            new Guid("c79d2eb9-7a6e-4dea-a9ad-33b07486168e"), PolynomialTerm7,
            new Guid("54b14027-81f4-4898-9314-90f00ac4e581"), DSCAutoEnthalpy2,
            new Guid("be81fe69-ed68-4ebb-b769-941d73ab7bec"), CarreauYasudaRSquared,
            new Guid("99ffeaff-228d-4e13-960b-53ba0cb87872"), YieldLocusTangentPointX,
            new Guid("982bc1e2-1cbe-4971-a682-242ea21dd62d"), RunningIntegralAsPercentage,
            new Guid("60cf2e3d-dd6d-4388-b418-10d25570288b"), PassFailParameterId2,
            new Guid("5b1aa016-aa1a-41a7-a0cc-4c4c633e100f"), CurveTime,
            new Guid("b5b6e0aa-1e01-41a3-a183-643052d44af7"), StandardDeviation,
            new Guid("1333831f-6cc8-418e-a7ec-cf1af25292cf"), SignalChangeY,
            new Guid("c0012737-3a72-45b4-b388-e4bf7ed868dd"), RMSE,
            new Guid("0be750d0-f997-4753-aefd-81fa149070bd"), CalculateArrheniusViscosityCoefficient,
            new Guid("6024637b-ae8f-40fc-a859-9ae633b93259"), TGAAutoWeightLossPresent1,
            new Guid("aa76ef22-0150-43b8-b0ca-ea653b6a0485"), OnsetY,
            new Guid("2bbd1522-6b0e-49e0-994e-63b4acf940dd"), WtChng_WeightGain,
            new Guid("bbd6c7af-bded-4336-a7d4-12e16277a0e6"), PowderAnalysisWallFrictionSlope,
            new Guid("22f10aad-6b8f-4246-a223-b282c5143f94"), TMAReset_DesiredNormalizedDimensionChange,
            new Guid("db8baba0-b66a-4f9b-9a76-d2d70b627244"), DividePeakType,
            new Guid("73608a19-dc0d-471b-8b4c-d6b32a18919d"), CalculateInfiniteRateViscosity,
            new Guid("e8ad64a3-6cbd-4937-bd91-8ff51847924b"), YieldLocusShearDataProrating,
            new Guid("a2e37375-9cb8-4286-b63a-5943d52eb82c"), RunInt_BaselineType,
            new Guid("50d4fcc1-a56f-41e7-a5f8-3233409f52d9"), YieldLocusFlowFunction,
            new Guid("7766932b-284a-46de-93d8-e5f3cb85020a"), CalculateLambda2,
            new Guid("8cc886eb-d812-48b7-b2e8-01234c9a3243"), MonolayerCapacity,
            new Guid("f5fe2f41-e62b-417a-ad80-1313805988a4"), ChangeToType,
            new Guid("da2313ee-40f1-4d8b-b7e9-b34d5a44ebda"), OnsetEndpointX,
            new Guid("ac2db98c-1ee0-471d-9da9-20a44ca7b64e"), CalculateXCrossover,
            new Guid("92d246b1-51a4-4dc1-933a-de8a811b680f"), ChangeNormalizedPercentUnsigned,
            new Guid("2f891ddf-09d9-4a53-8d9d-8b51575cf1f3"), SaKineticsWeightChange,
            new Guid("303dac72-51d1-41ad-8d3a-eb552d309b9f"), Purity_TMPure,
            new Guid("1c572ef1-fc08-4998-8a1f-46718dbe54c9"), CrystallizationCalcMode,
            new Guid("fc8b7c3f-74a1-48d3-a426-09886f58e1ad"), Avrami_K_min,
            new Guid("0afa974c-6aab-41f9-94a6-65ba99947234"), BDKin_ConvMax,
            new Guid("461cf9cd-a708-4ea1-b366-5bad9a6d2e0d"), TGAConversionLevel4,
            new Guid("9b5ecdb9-309e-49a0-9067-d03d2179c6db"), ActivationEnergy,
            new Guid("19aef670-6af7-4bd0-b8c8-68327165eaa2"), ReactionEnthalpy,
            new Guid("4c637e52-c6cf-4fb9-9e32-fcfb7b89ada9"), IsoKin_EqnIndex,
            new Guid("e68d8287-1201-4bc6-a44d-9eb6976d67c3"), KineticsTempLower,
            new Guid("cd0f80fd-fb1d-494f-abd0-c1951141bab1"), LogPreExpFactor,
            new Guid("bdf57670-c16f-4b45-8b7f-e07df6be5056"), Purity_MethodType,
            new Guid("ee09e218-054f-41b7-8ca0-afecdf3e890c"), IsoKin_N,
            new Guid("efbb1048-70a4-4ab9-bf89-f712f87a32f5"), ConversionMin,
            new Guid("2515004c-24af-464c-9251-4f6f863102c4"), ConversionHeatingRate,
            new Guid("575f81ae-6035-4a50-aeb3-b982fdb8cbfa"), CrystallinityMaximum,
            new Guid("64a387db-d267-47a2-82b7-2d245746ca5c"), KineticsTempType,
            new Guid("ec26ac9e-2636-4476-ad53-65f6e87fa84d"), Kamal_N,
            new Guid("5a992996-3ba5-4f12-bf8c-aec74d65edc1"), IsoArr_K,
            new Guid("2be6f5bd-43e3-43a6-98d8-a356a5be1d9e"), IsoArr_Ea,
            new Guid("2e8a2926-96ce-4908-88eb-26c469473f08"), ConversionStepType,
            new Guid("d8951644-4ac3-4669-a002-8e1f1120246b"), BDKin_NumIntervals,
            new Guid("a3fdda68-38e0-4fac-b6dd-f563bd8d22e3"), ConversionLimitType,
            new Guid("618883f4-9ed1-4163-a52f-4931f97229d0"), NegOneOverIsoTempR,
            new Guid("5cf635c0-ea2e-4f5f-93c9-513f39fc20f8"), Purity_MaxPeakFrac,
            new Guid("415bdcb6-93b9-42cc-9091-cb5a3b6abcbd"), KineticsTempUpper,
            new Guid("78db3ccb-9af3-48fb-986a-bf996581e098"), PreExpFactor,
            new Guid("35dd0094-94d9-4c70-95b3-72d95f2da42c"), Purity_NumAreas,
            new Guid("dfa58a7e-4651-42ba-b94b-449944283f2c"), Kamal_K2,
            new Guid("45745f54-4802-4f50-93ad-5c7d98ec5dcd"), TGAConversionLevel3,
            new Guid("554fc0b5-f4d5-415e-a2fb-8983d67c2982"), ReactionUnreacted,
            new Guid("002f662f-0a23-489e-9c30-4cf563b33998"), CharacteristicRateKinetics,
            new Guid("d33e4019-d270-4c88-9264-8bc6f712b57b"), ThermalResistance,
            new Guid("9e896954-5154-4888-b64d-41ef6cb155f6"), BDKin_ConvMin,
            new Guid("e4592041-e17a-4d04-a8be-736f29e85a2f"), Purity_PeakHtEnd,
            new Guid("9d0b1e78-c7d8-4d62-8558-7a329f5a0f30"), IsoKin_Adjust,
            new Guid("7ae36244-484f-42e6-ad85-b0abbc2fe6c9"), IsoArr_Model,
            new Guid("92d3a855-9576-4c31-be1c-a66181063a0f"), ConvRangeType,
            new Guid("64d4b53a-18b9-4d5b-8c43-2f3b1accd3ca"), ConversionTime,
            new Guid("e60e04b6-dd8f-41c2-8a8a-2397b4dc7b7f"), Purity_UseDeltaH,
            new Guid("4801b4e1-e4a5-46a8-a6ed-17f48b009fe2"), IsoArr_Adjust,
            new Guid("5afdae6b-5d32-426e-a4be-3a97602d3b69"), CrystallizationEnthalpy,
            new Guid("9c17be90-fecb-4056-a302-ffb6562b7d6a"), IsoThermTemperature,
            new Guid("5856a30f-8ad2-488c-8484-a97ac8b3d52f"), ArrheniusLnK1,
            new Guid("6c6d04ca-0001-481f-8483-80ea7e2610f8"), ReactionInitial,
            new Guid("3f454814-d0d7-41fe-8233-61a92b4c9dc7"), ReactionRate,
            new Guid("de8ffffa-1aaf-4621-b550-c4ca5169a696"), IsoArr_M,
            new Guid("fa6737a1-6a14-4ea0-b8d1-5da541866a6c"), EnthalpyLimitType,
            new Guid("02325524-19ed-4d9f-8d3f-8f59b0cea175"), Purity_PeakHtStart,
            new Guid("1457fe3f-0cbf-4bf1-8306-9910aacde8c0"), TempLagRefRate,
            new Guid("17db811a-82eb-4cb6-ae05-8300e88cfee2"), Purity_UseTMelt,
            new Guid("b3683e9c-790f-4052-9587-9f2c932ed320"), ReactionConversion,
            new Guid("b29cafdc-b0d8-482e-97f7-beb126f5027c"), LnPreExpFactor,
            new Guid("66e9486c-8729-4493-a92b-45e65ffa6650"), TempLagSlope,
            new Guid("35753898-d86b-49bd-84f9-224ca363764a"), Purity_MinAreaCorr,
            new Guid("61bd06fd-ed9a-4fbf-aef8-2830425c55cd"), CrystallinityMinimum,
            new Guid("cfd1f96d-6018-4b1e-946f-5ad8c7cff45c"), Kamal_K1,
            new Guid("b574c03c-0296-46ba-b545-37a0796b5149"), IsoKin_K,
            new Guid("57fd3944-9f14-4aea-98e6-c8915219b9c1"), ReactionFinal,
            new Guid("5fc8be5a-1f69-411f-ae29-8213aa5e588a"), TGAConversionLevel1,
            new Guid("f63070bd-69f6-44d9-a2b9-e514a4923114"), TGAConversionLevel2,
            new Guid("36a35426-0089-4d53-98e6-93da65cbff05"), Purity_TM,
            new Guid("3da83bb4-d3b4-49db-a8ba-5d0ff9f18d5f"), Purity_DeltaH,
            new Guid("67a7ea54-ba87-449a-83de-31a4110c2fbe"), RateConstant,
            new Guid("25a6c836-c531-4e7e-9f61-1b2a0451fcb9"), Purity_Percent,
            new Guid("94012186-ee58-4b4b-8cf1-65825e35c53c"), ArrheniusLnK,
            new Guid("09de89e1-8071-4a8f-aacb-0beab7f88c9f"), Avrami_K,
            new Guid("4cce3aa5-2649-49ba-8248-c1b4cbcb6b0d"), ReactionTimeMax,
            new Guid("eeacd4d5-5c62-4c95-bd74-57285476ce73"), ReactionOrder,
            new Guid("cdae0115-cd17-4165-b0dc-11ebf366ad03"), HalfLife,
            new Guid("c6dea2b5-0884-4d9d-a60a-8d7e5f59ed1b"), ReferenceConversion,
            new Guid("e08d79c5-f299-4990-a4c0-8448fe611521"), ConversionTGALimitType,
            new Guid("2b9c563f-edee-43e0-990b-224103b1f0eb"), Purity_ContrainCorr,
            new Guid("69901121-7cd7-4a11-8529-8b6dcdb805e4"), ConvRangeMin,
            new Guid("6d806fc5-80e4-4bb8-a594-2418e71d6fc8"), TempLagOffset,
            new Guid("24cf9488-0716-4fc0-9b5a-8baba3d656dd"), IsoKin_M,
            new Guid("40a01aa2-474d-491b-a5de-7a8ad349516c"), Purity_AreaCorr,
            new Guid("a3b8cf68-f04b-4b8b-b3a4-e74b9d49c615"), BDKin_RxnMode,
            new Guid("016a34f9-eae4-4d95-a5dc-9121f5969f5a"), Malkin_C0,
            new Guid("45acf0f6-8638-4abd-8ea1-36d81ccde033"), ASTMKin_KineticsTempType,
            new Guid("0a6071e7-c25c-41b2-acbb-e4687bb76e6c"), ConversionTemperature,
            new Guid("fa18b8f9-4786-443e-8cb1-11f93cf0ab1e"), ConversionMax,
            new Guid("542385f1-1421-48c4-bbcd-12122f0a352c"), Crystallinity,
            new Guid("ea900cd0-b37a-48dd-9f29-58830ef14937"), FractionalCrystallinity,
            new Guid("50a3733a-38e4-408e-ad40-51c52caba22e"), Purity_MinPeakFrac,
            new Guid("e8f2636e-53e7-4b7f-b9fa-a8c7364eef8a"), ASTMKin_CalcMethod,
            new Guid("ff46539e-eef4-45dd-9dc1-5526596923f8"), TGAConversionLevels,
            new Guid("8934763d-cb5b-488a-be7c-01a881ea784c"), Purity_MolarImpurity,
            new Guid("a902999d-ac8c-4dc4-b1ea-e0cadd0d39a5"), Purity_MW,
            new Guid("893dd828-8fcb-45ab-ae33-0b1dc8d6833f"), ArrheniusReactionModel,
            new Guid("699096fd-57e5-4c09-872e-5422de99d728"), ConvRangeMax,
            new Guid("67136c82-0ed6-435e-9205-878d89619220"), TGAConversionLevel5,
            new Guid("fb4e1f3a-1aed-4b8a-b76e-7efaa20dc92d"), Avrami_N,
            new Guid("fac8e6b8-effc-4f8a-9a43-f19613c16a6f"), BDKin_RxnOrderFixed,
            new Guid("ef3784e5-82b1-4653-b727-e7fa5ad3ffeb"), IsoArr_N,
            new Guid("13478e24-47a2-4439-992a-c54fff1d1e60"), Purity_MaxAreaCorr,
            new Guid("32c21d9f-8216-4929-a53b-51c1ab4222c8"), Kamal_M,
            new Guid("ff7e480e-6a31-45e9-b11b-5ccbefdb9679"), Purity_TMCalc,
            new Guid("467a0a74-99c8-4969-a6c8-4437a5875ca3"), IsoArr_EqnIndex,
            new Guid("d55eabef-d164-4894-88e4-3f19b5bf0d85"), IsoKin_Model,
            new Guid("5d78b832-e0a2-40fd-ba27-fc03d1db8fd0"), Purity_TMeltDepression,
            new Guid("526f4855-486b-44b0-bc18-e9717e6e51ba"), ASTMKin_ThermalRes,
            new Guid("bbc5b47b-84e6-4343-826a-15b1de78cb07"), Purity_DeltaHCalc,
            new Guid("fde8c3c7-2014-4853-a0fb-123f244ede2b"), LnRateConstant,
            new Guid("d73b93e4-ab2d-4cef-96da-42141e514fb4"), HalfLife60MinTemp,
            new Guid("ae39bc92-2181-47df-af59-fed15bdb9ab2"), Malkin_C1,
            Guid.Parse("A90BC01A-720B-4644-B64C-412DA0A016F7"), SignalMaxTime,
            Guid.Parse("CF06B4FE-F321-4CB3-9C67-511179B87597"), SignalMaxTemperature,
            Guid.Parse("D1B3959C-96CC-44DA-AA1F-66783AF7E66E"), SignalMinTime,
            Guid.Parse("8F8A0831-A8E2-4C24-9812-F1B4C3941776"), SignalMinTemperature,
            Guid.Parse("17C6EB43-E8D9-41E9-B726-50FB67A21B6E"), SignalChangeTime,
            Guid.Parse("E4AC9B54-2CE6-4B8D-9768-25FCE3D00AE0"), SignalChangeTemperature,
            Guid.Parse("25A223D1-0D2D-4379-846A-1F8484F1B0FF"), OnsetTemperature,
            Guid.Parse("BD4C452D-9365-4DF0-BE54-F2DB282B5C23"), EndsetTime,
            Guid.Parse("CB66D1B1-A6F4-44D7-818F-FE8AA4CE0306"), EndsetTemperature,
            Guid.Parse("17CDA01B-1A05-4D9A-9307-AEB3847271A3"), EndTime,
            Guid.Parse("94506650-D5D8-497E-A40E-4A33C814695C"), EndTemperature), "AnalysisInterfaceElement");
    }
}
