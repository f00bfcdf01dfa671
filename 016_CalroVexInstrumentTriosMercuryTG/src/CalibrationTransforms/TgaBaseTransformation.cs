using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms
{
    /// <summary>
    /// Base of the TGA calibration transformations: a TGA transformation works on TGA results only.
    /// </summary>
    public abstract class TgaBaseTransformation : MercuryTransformationBase
    {
        /// <summary>
        /// Accepts a selection only when the base checks pass and every file is a TGA result.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (!base.CanTransform(results))
            {
                return false;
            }

            if (!results.All(file => file is ResultsFileMercuryTGA))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, A file is not a TGA Mercury file");
                }
                LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.InvalidFiles;
                return false;
            }

            return true;
        }
    }
}
