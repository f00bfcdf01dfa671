/*
 * Turns a CalibrationTypes value into the text shown to users, taking most labels from the
 * localized Resources class through one switch. Each case returns at once, so there is no
 * fall-through. The class holds no state, and the method needs no setup or call order.
 */
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public static class CalibrationTypesClass
    {
        /// <summary>
        /// Gets the display name of a calibration type
        /// </summary>
        /// <param name="type">The calibration type</param>
        /// <returns></returns>
        public static string GetCalibrationTypeLocalizedString(CalibrationTypes type)
        {
            // Only the members listed below get a label of their own. Any other value, including
            // PressureCell, ForceCal or IsothermalKCell, which the keyword mapping does cover,
            // reaches the default case.
            switch (type)
            {
                case(CalibrationTypes.Curie):
                    {
                        return Resources.CuriePoint;
                    }
                case(CalibrationTypes.Baseline):
                    {
                        return Resources.Baseline;
                    }
                // Here the resource name differs from the enum name, as it also does for Curie,
                // DirectCp, RevCp, T1 and MagnetTemperature. Adding a case therefore means picking
                // the resource by hand.
                case(CalibrationTypes.CalibrationTgaDta):
                    {
                        return Resources.DTASignal;
                    }
                case(CalibrationTypes.DirectCp):
                    {
                        return Resources.DirectHeatCapacity;
                    }
                // Ecal, ExtEcal and RoomTemperature return fixed English literals instead of
                // Resources entries, so their text stays the same whatever culture the resources
                // resolve for.
                case(CalibrationTypes.Ecal):
                    {
                        return "Ecal";
                    }
                case(CalibrationTypes.ExtEcal):
                    {
                        return "Extended Ecal";
                    }
                case(CalibrationTypes.GDM):
                    {
                        return Resources.GDM;
                    }
                case(CalibrationTypes.HeatFlow):
                    {
                        return Resources.HeatFlow;
                    }
                case(CalibrationTypes.DualDeltaT):
                    {
                        return Resources.DualDeltaT;
                    }
                case(CalibrationTypes.DualWeight):
                    {
                        return Resources.DualWeight;
                    }
                case(CalibrationTypes.KCell):
                    {
                        return Resources.KCell;
                    }
                case(CalibrationTypes.MagnetTemperature):
                    {
                        return Resources.MagnetTemperatureCalibration;
                    }
                case(CalibrationTypes.None):
                    {
                        return Resources.None;
                    }
                case(CalibrationTypes.RevCp):
                    {
                        return Resources.RevHeatCapacity;
                    }
                case(CalibrationTypes.RoomTemperature):
                    {
                        return "Room Temperature";
                    }
                case(CalibrationTypes.T1):
                    {
                        return Resources.T1HeatFlow;
                    }
                case(CalibrationTypes.Temperature):
                    {
                        return Resources.Temperature;
                    }
                case(CalibrationTypes.Tzero):
                    {
                        return Resources.Tzero;
                    }
                case(CalibrationTypes.Weight):
                    {
                        return Resources.Weight;
                    }
                case(CalibrationTypes.CTE):
                    {
                        return Resources.CTE;
                    }
                // Unknown is the fallback for enum members with no case above and for integers
                // cast to CalibrationTypes that match no member.
                default:
                    {
                        return Resources.Unknown;
                    }                
            }
        }
    }
}
