/*
 * Names the keys for geometry settings. Each member pairs a key from Keyword.Intern, built from
 * the "Geometry" namespace and a name equal to the member's own, with a value type fixed through
 * Field<T>. Most members are double, the text entries are string, four flags are bool and two
 * counts are int. Unlike DataSet or Experiment, every member here is typed and none is a bare
 * Keyword. The class has no methods, so it neither checks nor converts values and sets no link
 * between related keys. Being static readonly, each field is made once when the type is first
 * initialized and cannot be reassigned.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class Geometry
{
    /// <summary>
    /// A const, so each initializer below uses this value directly whatever the declaration order;
    /// editing it changes the namespace argument of every key in the class at once.
    /// </summary>
    public const string Namespace = "Geometry";

    /// <summary>
    /// Type, Name and Notes take string values. Operator and ProcedureStep also declare a Name, but
    /// each passes its own namespace to Keyword.Intern, so the calls differ in that argument.
    /// </summary>
    public static readonly IField<string> Type = new Field<string>(Keyword.Intern(Namespace, "Type"));


    public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));


    public static readonly IField<string> Notes = new Field<string>(Keyword.Intern(Namespace, "Notes"));


    /// <summary>
    /// A double value; whether it is switched on is held under its own bool key declared next, so
    /// the value and the flag are separate keys.
    /// </summary>
    public static readonly IField<double> GapTemperatureCompensation = new Field<double>(Keyword.Intern(Namespace, "GapTemperatureCompensation"));


    public static readonly IField<bool> GapTemperatureCompensationEnabled = new Field<bool>(Keyword.Intern(Namespace, "GapTemperatureCompensationEnabled"));


    /// <summary>
    /// From here to LoadingGap every member is a double field. Several names recur with a Factor,
    /// Correction or Constant suffix, and each variant is a key of its own rather than something
    /// computed from another.
    /// </summary>
    public static readonly IField<double> Compliance = new Field<double>(Keyword.Intern(Namespace, "Compliance"));


    public static readonly IField<double> Inertia = new Field<double>(Keyword.Intern(Namespace, "Inertia"));


    public static readonly IField<double> BearingFriction = new Field<double>(Keyword.Intern(Namespace, "BearingFriction"));


    public static readonly IField<double> BearingFrictionCorrection = new Field<double>(Keyword.Intern(Namespace, "BearingFrictionCorrection"));


    public static readonly IField<double> LinearCompliance = new Field<double>(Keyword.Intern(Namespace, "LinearCompliance"));


    /// <summary>
    /// StressConstantFactor and StressConstant, like LinearStressConstantFactor and
    /// LinearStressConstant below, are separate keys; nothing in this class derives one from the
    /// other.
    /// </summary>
    public static readonly IField<double> StressConstantFactor = new Field<double>(Keyword.Intern(Namespace, "StressConstantFactor"));


    public static readonly IField<double> StressConstant = new Field<double>(Keyword.Intern(Namespace, "StressConstant"));


    public static readonly IField<double> StrainConstant = new Field<double>(Keyword.Intern(Namespace, "StrainConstant"));


    public static readonly IField<double> LinearStressConstant = new Field<double>(Keyword.Intern(Namespace, "LinearStressConstant"));


    public static readonly IField<double> LinearStrainConstant = new Field<double>(Keyword.Intern(Namespace, "LinearStrainConstant"));


    public static readonly IField<double> NormalForceFactor = new Field<double>(Keyword.Intern(Namespace, "NormalForceFactor"));


    public static readonly IField<double> FluidDensityFactor = new Field<double>(Keyword.Intern(Namespace, "FluidDensityFactor"));


    public static readonly IField<double> LinearStressConstantFactor = new Field<double>(Keyword.Intern(Namespace, "LinearStressConstantFactor"));


    public static readonly IField<double> CompressionLength = new Field<double>(Keyword.Intern(Namespace, "CompressionLength"));


    public static readonly IField<double> CompressionThickness = new Field<double>(Keyword.Intern(Namespace, "CompressionThickness"));


    public static readonly IField<double> StarchCellCalibrationFactor = new Field<double>(Keyword.Intern(Namespace, "StarchCellCalibrationFactor"));


    public static readonly IField<double> BobInsideDiameter = new Field<double>(Keyword.Intern(Namespace, "BobInsideDiameter"));


    public static readonly IField<double> BobOutsideDiameter = new Field<double>(Keyword.Intern(Namespace, "BobOutsideDiameter"));


    /// <summary>
    /// Gap, TrimGapOffset and LoadingGap, along with GapOffset further down, are four double
    /// fields, each with its own key.
    /// </summary>
    public static readonly IField<double> Gap = new Field<double>(Keyword.Intern(Namespace, "Gap"));


    public static readonly IField<double> TrimGapOffset = new Field<double>(Keyword.Intern(Namespace, "TrimGapOffset"));


    public static readonly IField<double> LoadingGap = new Field<double>(Keyword.Intern(Namespace, "LoadingGap"));


    /// <summary>
    /// Typed string rather than numeric, so a serial number is kept as the exact text given,
    /// including letters or leading zeros that a number type would drop.
    /// </summary>
    public static readonly IField<string> SerialNumber = new Field<string>(Keyword.Intern(Namespace, "SerialNumber"));


    /// <summary>
    /// The ClampedBending entries are strings, as are the FreeBending and MixedClampBending entries
    /// later; each variant has its own key instead of one shared key plus a type value.
    /// </summary>
    public static readonly IField<string> ClampedBendingType = new Field<string>(Keyword.Intern(Namespace, "ClampedBendingType"));


    public static readonly IField<string> ClampedBendingFrame = new Field<string>(Keyword.Intern(Namespace, "ClampedBendingFrame"));


    public static readonly IField<string> ClampedBendingClamp = new Field<string>(Keyword.Intern(Namespace, "ClampedBendingClamp"));


    /// <summary>
    /// Length, Width and Thickness are plain double keys; Height, Diameter and the other size
    /// fields further down are separate keys with no relation expressed here.
    /// </summary>
    public static readonly IField<double> Length = new Field<double>(Keyword.Intern(Namespace, "Length"));


    public static readonly IField<double> Width = new Field<double>(Keyword.Intern(Namespace, "Width"));


    public static readonly IField<double> Thickness = new Field<double>(Keyword.Intern(Namespace, "Thickness"));


    /// <summary>
    /// This run through PressureCellBobType is all string fields. Material and environmental-system
    /// entries exist once per name prefix, with Material and EnvironmentalSystem as the unprefixed
    /// forms, so a caller picks the key whose prefix it wants.
    /// </summary>
    public static readonly IField<string> ConcentricCylindersMaterial = new Field<string>(Keyword.Intern(Namespace, "ConcentricCylindersMaterial"));


    public static readonly IField<string> Material = new Field<string>(Keyword.Intern(Namespace, "Material"));


    public static readonly IField<string> SurfaceFinish = new Field<string>(Keyword.Intern(Namespace, "SurfaceFinish"));


    public static readonly IField<string> ConcentricCylindersEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "ConcentricCylindersEnvironmentalSystem"));


    public static readonly IField<string> ConePlateMaterial = new Field<string>(Keyword.Intern(Namespace, "ConePlateMaterial"));


    public static readonly IField<string> PlateEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "PlateEnvironmentalSystem"));


    public static readonly IField<string> ConcentricCylindersBobType = new Field<string>(Keyword.Intern(Namespace, "ConcentricCylindersBobType"));


    public static readonly IField<string> EnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "EnvironmentalSystem"));


    public static readonly IField<string> BobMaterial = new Field<string>(Keyword.Intern(Namespace, "BobMaterial"));


    public static readonly IField<string> ExtensionalEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "ExtensionalEnvironmentalSystem"));


    public static readonly IField<string> InterfacialEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "InterfacialEnvironmentalSystem"));


    public static readonly IField<string> ParallelPlateMaterial = new Field<string>(Keyword.Intern(Namespace, "ParallelPlateMaterial"));


    public static readonly IField<string> PressureCellBobType = new Field<string>(Keyword.Intern(Namespace, "PressureCellBobType"));


    /// <summary>
    /// BobDiameter, BobLength and CupDiameter are doubles. They are distinct from
    /// BobInsideDiameter, BobOutsideDiameter, CupInsideDiameter and CupOutsideDiameter, which use
    /// other names and so other keys.
    /// </summary>
    public static readonly IField<double> BobDiameter = new Field<double>(Keyword.Intern(Namespace, "BobDiameter"));


    public static readonly IField<double> BobLength = new Field<double>(Keyword.Intern(Namespace, "BobLength"));


    public static readonly IField<double> CupDiameter = new Field<double>(Keyword.Intern(Namespace, "CupDiameter"));


    /// <summary>
    /// The second of the four bool fields in the class, after GapTemperatureCompensationEnabled.
    /// </summary>
    public static readonly IField<bool> BreakProtectionEnabled = new Field<bool>(Keyword.Intern(Namespace, "BreakProtectionEnabled"));


    /// <summary>
    /// GapOffset, ClampFace and Spacer are doubles. Spacer is separate from ShearSandwichSpacer, a
    /// string key, and from ClampSpacerThickness, another double.
    /// </summary>
    public static readonly IField<double> GapOffset = new Field<double>(Keyword.Intern(Namespace, "GapOffset"));


    public static readonly IField<double> ClampFace = new Field<double>(Keyword.Intern(Namespace, "ClampFace"));


    public static readonly IField<double> Spacer = new Field<double>(Keyword.Intern(Namespace, "Spacer"));


    public static readonly IField<string> SolidSampleEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "SolidSampleEnvironmentalSystem"));


    public static readonly IField<string> StarchCellEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "StarchCellEnvironmentalSystem"));


    /// <summary>
    /// The third bool field; Disposable is a plain true/false key.
    /// </summary>
    public static readonly IField<bool> Disposable = new Field<bool>(Keyword.Intern(Namespace, "Disposable"));


    /// <summary>
    /// From MixedClampBendingType to TensionFixtureEnvironmentalSystem every member is a string
    /// field. RectangularOrCylindrical also holds text rather than a bool or an enum, so its
    /// declared type admits any spelling.
    /// </summary>
    public static readonly IField<string> MixedClampBendingType = new Field<string>(Keyword.Intern(Namespace, "MixedClampBendingType"));


    public static readonly IField<string> FreeBendingFrame = new Field<string>(Keyword.Intern(Namespace, "FreeBendingFrame"));


    public static readonly IField<string> FreeBendingClamp = new Field<string>(Keyword.Intern(Namespace, "FreeBendingClamp"));


    public static readonly IField<string> RectangularOrCylindrical = new Field<string>(Keyword.Intern(Namespace, "RectangularOrCylindrical"));


    public static readonly IField<string> CompressionFixtureEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "CompressionFixtureEnvironmentalSystem"));


    public static readonly IField<string> TensionFixtureEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "TensionFixtureEnvironmentalSystem"));


    /// <summary>
    /// Diameter and HelixAngle are doubles. Diameter is the unprefixed size key, kept apart from
    /// InnerDiameter, OuterDiameter and the Bob, Cup, Drum, Ring and Tribology diameters.
    /// </summary>
    public static readonly IField<double> Diameter = new Field<double>(Keyword.Intern(Namespace, "Diameter"));


    public static readonly IField<double> HelixAngle = new Field<double>(Keyword.Intern(Namespace, "HelixAngle"));


    public static readonly IField<string> AnnularRingAndPlateEnvironmentalSystem = new Field<string>(Keyword.Intern(Namespace, "AnnularRingAndPlateEnvironmentalSystem"));


    /// <summary>
    /// The last of the four bool fields; the others are GapTemperatureCompensationEnabled,
    /// BreakProtectionEnabled and Disposable.
    /// </summary>
    public static readonly IField<bool> SolventTrap = new Field<bool>(Keyword.Intern(Namespace, "SolventTrap"));


    public static readonly IField<double> OrthogonalEndEffectFactor = new Field<double>(Keyword.Intern(Namespace, "OrthogonalEndEffectFactor"));


    /// <summary>
    /// The position of Upper differs between CylinderMaterialUpper and UpperParallelPlateMaterial.
    /// Because the key text equals each member name, a key built by hand must follow that exact
    /// spelling.
    /// </summary>
    public static readonly IField<string> CylinderMaterialUpper = new Field<string>(Keyword.Intern(Namespace, "CylinderMaterialUpper"));


    public static readonly IField<string> ExtensionalFixtureType = new Field<string>(Keyword.Intern(Namespace, "ExtensionalFixtureType"));


    public static readonly IField<string> UpperParallelPlateMaterial = new Field<string>(Keyword.Intern(Namespace, "UpperParallelPlateMaterial"));


    /// <summary>
    /// FiberDenier and FiberTex are two separate double keys, and this class holds no conversion
    /// between them.
    /// </summary>
    public static readonly IField<double> FiberDenier = new Field<double>(Keyword.Intern(Namespace, "FiberDenier"));


    public static readonly IField<double> FiberTex = new Field<double>(Keyword.Intern(Namespace, "FiberTex"));


    public static readonly IField<double> CrossSectionArea = new Field<double>(Keyword.Intern(Namespace, "CrossSectionArea"));


    /// <summary>
    /// ProcedureSolidDensity starts a run of doubles that continues through ExpansionCoefficient.
    /// </summary>
    public static readonly IField<double> ProcedureSolidDensity = new Field<double>(Keyword.Intern(Namespace, "ProcedureSolidDensity"));


    public static readonly IField<double> InnerDiameter = new Field<double>(Keyword.Intern(Namespace, "InnerDiameter"));


    public static readonly IField<double> OuterDiameter = new Field<double>(Keyword.Intern(Namespace, "OuterDiameter"));


    public static readonly IField<double> Height = new Field<double>(Keyword.Intern(Namespace, "Height"));


    public static readonly IField<double> BendingMoment = new Field<double>(Keyword.Intern(Namespace, "BendingMoment"));


    public static readonly IField<double> ExpansionCoefficient = new Field<double>(Keyword.Intern(Namespace, "ExpansionCoefficient"));


    /// <summary>
    /// MoveStage is a string field set among doubles.
    /// </summary>
    public static readonly IField<string> MoveStage = new Field<string>(Keyword.Intern(Namespace, "MoveStage"));


    /// <summary>
    /// OrientationAngle through ReferencePosition are all doubles. UpperCompliance, LowerCompliance
    /// and ClampCompliance are keys separate from Compliance and LinearCompliance, just as
    /// UpperMass and ClampMass are separate from each other.
    /// </summary>
    public static readonly IField<double> OrientationAngle = new Field<double>(Keyword.Intern(Namespace, "OrientationAngle"));


    public static readonly IField<double> UpperCompliance = new Field<double>(Keyword.Intern(Namespace, "UpperCompliance"));


    public static readonly IField<double> LowerCompliance = new Field<double>(Keyword.Intern(Namespace, "LowerCompliance"));


    public static readonly IField<double> UpperMass = new Field<double>(Keyword.Intern(Namespace, "UpperMass"));


    public static readonly IField<double> FrictionEnabled = new Field<double>(Keyword.Intern(Namespace, "FrictionEnabled"));


    public static readonly IField<double> NormalStressConstant = new Field<double>(Keyword.Intern(Namespace, "NormalStressConstant"));


    public static readonly IField<double> FluidDensityConstant = new Field<double>(Keyword.Intern(Namespace, "FluidDensityConstant"));


    public static readonly IField<double> ClampMass = new Field<double>(Keyword.Intern(Namespace, "ClampMass"));


    public static readonly IField<double> ClampCompliance = new Field<double>(Keyword.Intern(Namespace, "ClampCompliance"));


    public static readonly IField<double> ReferencePosition = new Field<double>(Keyword.Intern(Namespace, "ReferencePosition"));


    /// <summary>
    /// ShearSandwichSpacer, ShapeType and ClampEquationSet are strings.
    /// </summary>
    public static readonly IField<string> ShearSandwichSpacer = new Field<string>(Keyword.Intern(Namespace, "ShearSandwichSpacer"));


    public static readonly IField<string> ShapeType = new Field<string>(Keyword.Intern(Namespace, "ShapeType"));


    public static readonly IField<string> ClampEquationSet = new Field<string>(Keyword.Intern(Namespace, "ClampEquationSet"));


    /// <summary>
    /// ClampSpacerThickness through DrumDiameter are doubles. This includes Angle and Truncation,
    /// which carry no prefix, so their keys do not tie them to one geometry.
    /// </summary>
    public static readonly IField<double> ClampSpacerThickness = new Field<double>(Keyword.Intern(Namespace, "ClampSpacerThickness"));


    public static readonly IField<double> Angle = new Field<double>(Keyword.Intern(Namespace, "Angle"));


    public static readonly IField<double> Truncation = new Field<double>(Keyword.Intern(Namespace, "Truncation"));


    public static readonly IField<double> CupInsideDiameter = new Field<double>(Keyword.Intern(Namespace, "CupInsideDiameter"));


    public static readonly IField<double> CupOutsideDiameter = new Field<double>(Keyword.Intern(Namespace, "CupOutsideDiameter"));


    public static readonly IField<double> InnerCylinderHeight = new Field<double>(Keyword.Intern(Namespace, "InnerCylinderHeight"));


    public static readonly IField<double> ImmersedHeight = new Field<double>(Keyword.Intern(Namespace, "ImmersedHeight"));


    public static readonly IField<double> DrumDiameter = new Field<double>(Keyword.Intern(Namespace, "DrumDiameter"));


    /// <summary>
    /// InterfacialBobType is a string, like the BobType keys for concentric cylinders and pressure
    /// cells above.
    /// </summary>
    public static readonly IField<string> InterfacialBobType = new Field<string>(Keyword.Intern(Namespace, "InterfacialBobType"));


    public static readonly IField<double> RingOutsideDiameter = new Field<double>(Keyword.Intern(Namespace, "RingOutsideDiameter"));


    /// <summary>
    /// The Tribology members mix types. TribologyType and TribologyRingType are strings,
    /// TribologySurfacePlateCount and TribologyContactPoints are the only int fields in the class,
    /// and the rest are doubles.
    /// </summary>
    public static readonly IField<string> TribologyType = new Field<string>(Keyword.Intern(Namespace, "TribologyType"));


    public static readonly IField<double> TribologyInnerDiameter = new Field<double>(Keyword.Intern(Namespace, "TribologyInnerDiameter"));


    public static readonly IField<double> TribologyOuterDiameter = new Field<double>(Keyword.Intern(Namespace, "TribologyOuterDiameter"));


    public static readonly IField<string> TribologyRingType = new Field<string>(Keyword.Intern(Namespace, "TribologyRingType"));


    public static readonly IField<double> TribologyLubricantViscosity = new Field<double>(Keyword.Intern(Namespace, "TribologyLubricantViscosity"));


    public static readonly IField<double> TribologyCupConeAngle = new Field<double>(Keyword.Intern(Namespace, "TribologyCupConeAngle"));


    public static readonly IField<double> TribologySphereDiameter = new Field<double>(Keyword.Intern(Namespace, "TribologySphereDiameter"));


    /// <summary>
    /// Declared int, so its type admits only whole numbers, unlike the double fields around it.
    /// </summary>
    public static readonly IField<int> TribologySurfacePlateCount = new Field<int>(Keyword.Intern(Namespace, "TribologySurfacePlateCount"));


    public static readonly IField<double> TribologyDistanceFromCenter = new Field<double>(Keyword.Intern(Namespace, "TribologyDistanceFromCenter"));


    public static readonly IField<int> TribologyContactPoints = new Field<int>(Keyword.Intern(Namespace, "TribologyContactPoints"));


    public static readonly IField<double> TribologyAlternateSphereDiameter = new Field<double>(Keyword.Intern(Namespace, "TribologyAlternateSphereDiameter"));


    /// <summary>
    /// FrictionForceConstant, FrictionLoadForceConstant and FrictionSlidingSpeedConstant are three
    /// independent double keys.
    /// </summary>
    public static readonly IField<double> FrictionForceConstant = new Field<double>(Keyword.Intern(Namespace, "FrictionForceConstant"));


    public static readonly IField<double> FrictionLoadForceConstant = new Field<double>(Keyword.Intern(Namespace, "FrictionLoadForceConstant"));


    public static readonly IField<double> FrictionSlidingSpeedConstant = new Field<double>(Keyword.Intern(Namespace, "FrictionSlidingSpeedConstant"));


    /// <summary>
    /// Surface is a string; ElectrodeSpacing after it returns to doubles.
    /// </summary>
    public static readonly IField<string> Surface = new Field<string>(Keyword.Intern(Namespace, "Surface"));


    public static readonly IField<double> ElectrodeSpacing = new Field<double>(Keyword.Intern(Namespace, "ElectrodeSpacing"));


    /// <summary>
    /// The last four members are zero corrections and adjustments, each a double under its own key.
    /// ExtensionalStrain has both a Correction key and an Adjustment key, and this class does not
    /// combine them.
    /// </summary>
    public static readonly IField<double> DisplacementZeroCorrection = new Field<double>(Keyword.Intern(Namespace, "DisplacementZeroCorrection"));


    public static readonly IField<double> ExtensionalStrainZeroCorrection = new Field<double>(Keyword.Intern(Namespace, "ExtensionalStrainZeroCorrection"));


    public static readonly IField<double> ExtensionalStrainZeroAdjustment = new Field<double>(Keyword.Intern(Namespace, "ExtensionalStrainZeroAdjustment"));


    public static readonly IField<double> ExtensionalStressZeroAdjustment = new Field<double>(Keyword.Intern(Namespace, "ExtensionalStressZeroAdjustment"));
}
}
