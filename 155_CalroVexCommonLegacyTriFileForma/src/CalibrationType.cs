/*
 * Gathers thirty-one calibration kinds as static readonly Keyword fields, one per option. Every
 * field is filled by calling Keyword.Intern with the same Namespace constant and a string equal to
 * the field's name, so within this class only the name string differs between fields. The static
 * initializers run in their textual order when the class is first used.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class CalibrationType
{
    /// <summary>
    /// Namespace is a const, so C# copies its text into any assembly that reads it at compile time.
    /// Editing it changes the namespace argument for all thirty-one keywords below, and callers
    /// compiled against the old text keep that old text until they are rebuilt.
    /// </summary>
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.CalibrationType";

    public static readonly Keyword Tzero = Keyword.Intern(Namespace, "Tzero");
    public static readonly Keyword T1 = Keyword.Intern(Namespace, "T1");
    public static readonly Keyword KCell = Keyword.Intern(Namespace, "KCell");
    public static readonly Keyword Temperature = Keyword.Intern(Namespace, "Temperature");
    public static readonly Keyword DirectCp = Keyword.Intern(Namespace, "DirectCp");
    public static readonly Keyword RevCp = Keyword.Intern(Namespace, "RevCp");
    public static readonly Keyword Weight = Keyword.Intern(Namespace, "Weight");
    public static readonly Keyword Curie = Keyword.Intern(Namespace, "Curie");
    public static readonly Keyword HeatFlow = Keyword.Intern(Namespace, "HeatFlow");
    public static readonly Keyword Baseline = Keyword.Intern(Namespace, "Baseline");
    /// <summary>
    /// None is an ordinary member declared eleventh, between Baseline and Ecal, not placed first as
    /// a leading default.
    /// </summary>
    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword Ecal = Keyword.Intern(Namespace, "Ecal");
    public static readonly Keyword RoomTemperature = Keyword.Intern(Namespace, "RoomTemperature");
    public static readonly Keyword MagnetTemperature = Keyword.Intern(Namespace, "MagnetTemperature");
    public static readonly Keyword GDM = Keyword.Intern(Namespace, "GDM");
    public static readonly Keyword CalibrationTgaDta = Keyword.Intern(Namespace, "CalibrationTgaDta");
    public static readonly Keyword DualWeight = Keyword.Intern(Namespace, "DualWeight");
    public static readonly Keyword DualDeltaT = Keyword.Intern(Namespace, "DualDeltaT");
    public static readonly Keyword PressureCell = Keyword.Intern(Namespace, "PressureCell");
    public static readonly Keyword ExtEcal = Keyword.Intern(Namespace, "ExtEcal");
    public static readonly Keyword ForceCal = Keyword.Intern(Namespace, "ForceCal");
    public static readonly Keyword ProbeCal = Keyword.Intern(Namespace, "ProbeCal");
    public static readonly Keyword PhaseCal = Keyword.Intern(Namespace, "PhaseCal");
    public static readonly Keyword CTE = Keyword.Intern(Namespace, "CTE");
    public static readonly Keyword OscillatoryCal = Keyword.Intern(Namespace, "OscillatoryCal");
    public static readonly Keyword MTMACTE = Keyword.Intern(Namespace, "MTMACTE");
    public static readonly Keyword StageMotor = Keyword.Intern(Namespace, "StageMotor");
    public static readonly Keyword PurgeRingFlow = Keyword.Intern(Namespace, "PurgeRingFlow");
    public static readonly Keyword TopPlateTemperature = Keyword.Intern(Namespace, "TopPlateTemperature");
    public static readonly Keyword HumidityVerification = Keyword.Intern(Namespace, "HumidityVerification");
    public static readonly Keyword IsothermalKCell = Keyword.Intern(Namespace, "IsothermalKCell");
}
