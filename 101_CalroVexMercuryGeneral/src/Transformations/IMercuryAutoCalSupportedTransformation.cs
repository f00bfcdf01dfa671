/*
 * Lets a transformation report whether a list of results files can be transformed, giving an
 * AutoCalResult through an out parameter and exposing LastResult.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General.Transformations
{
    public interface IMercuryAutoCalSupportedTransformation
    {
        bool CanTransform(List<IResultsFile> results, out AutoCalResult result);

        AutoCalResult LastResult { get; }
    }
}
