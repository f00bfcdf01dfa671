using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal class AnalysisZoneNamer
    {
        internal static string AnalysisZoneName(IResultsZone zone, ZoneNameType zoneNameType, ProcedureType procType, int rampType, int zoneIndex)
        {
            string parameter = string.Empty;
            // Frequency, strain, displacement and None add no parameter, so the name keeps its
            // trailing space, e.g. "<subtype> - 3 ".
            switch (zoneNameType)
            {
                case ZoneNameType.Time:
                    parameter = FTRheoHelpers.FormatTime(FTRheoHelpers.GetAverageTime(zone));
                    break;
                case ZoneNameType.TempRamp:
                case ZoneNameType.TempStep:
                    parameter = FTRheoHelpers.FormatTemperature(FTRheoHelpers.GetAverageTemp(zone));
                    break;
                case ZoneNameType.None:
                case ZoneNameType.Freq:
                case ZoneNameType.Strain:
                case ZoneNameType.Displacement:
                default:
                    break;
            }

            var zName = $"{ProcedureFactoryGeneral.GetSubTypeNameStatic(procType, rampType)} - {zoneIndex} {parameter}";
            return zName;
        }


        internal static string ZoneParameter(IResultsZone zone, ZoneNameType zoneNameType)
        {
            switch (zoneNameType)
            {
                case ZoneNameType.None:
                    return string.Empty;
                case ZoneNameType.Time:
                    return FTRheoHelpers.FormatTime(FTRheoHelpers.GetAverageTime(zone));
                case ZoneNameType.TempRamp:
                case ZoneNameType.TempStep:
                    return FTRheoHelpers.FormatTemperature(FTRheoHelpers.GetAverageTemp(zone));
                case ZoneNameType.Freq:
                case ZoneNameType.Strain:
                case ZoneNameType.Displacement:
                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// postFix goes after a single space without checks, so an empty postFix also leaves a
        /// trailing space.
        /// </summary>
        internal static string BuildZoneName(ProcedureType procType, int rampType, int zoneIndex, string postFix)
        {
            var zName = $"{ProcedureFactoryGeneral.GetSubTypeNameStatic(procType, rampType)} - {zoneIndex} {postFix}";
            return zName;
        }
    }
}
