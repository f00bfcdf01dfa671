using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using AresG3 = CalroVex.Rheology.ARES.InstrumentAresG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    static class AresG3LiveSignalDisplay
    {
        /// <summary>
        /// Strain / stress scalars are NaN until calibration; those rows belong only in the scalar table,
        /// not in real-time signal channel choosers or Signal Preferences grids.
        /// </summary>
        internal static bool IncludeScalarInSignalsGrid(Scalar scalar)
        {
            // Null and non-numeric scalars stay in the grid; only a numeric NaN value, such as an
            // uncalibrated strain or stress, is left out.
            if (scalar == null) return true;
            if (!scalar.IsNumeric) return true;
            return !double.IsNaN(scalar.GetDouble());
        }
    }
}
