/*
 * Adapts the TZero auto-calibration for verification on the multi-sample instrument. SplitFile
 * wraps manufacturing results files as documents, runs them through the document manager's
 * splitter transformation, and unwraps the results; CanResume allows a resume only once the
 * inherited CalibrationSuccess flag is set.
 */
using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.ResultValidations;
using CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.AutoCalClasses
{
    public class TZeroVerifyAutoCal : TZeroAutoCal
    {
        public TZeroVerifyAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
        }

        private List<IResultsFile> SplitFile(List<IResultsFile> manufacturingFiles)
        {
            // Only an IDocViewApp supplies a document manager; the Transform call below uses it
            // without a check, so this method requires the running app to be one.
            var documentManager = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).DocumentManager : null;
            List<object> docs = new List<object>();
            foreach (var file in manufacturingFiles)
                docs.Add(file);
            // The transformation is chosen by this name string; each returned item must be an
            // IResultsDoc, or the cast in the next loop throws.
            var splitFiles = documentManager.Transform(docs, "DscMultiSampleFileSplitterTransformation");
            List<IResultsFile> manufacturingFilesSplit = new List<IResultsFile>();
            foreach (var file in splitFiles)
            {
                manufacturingFilesSplit.Add(((IResultsDoc)file).Results);
            }
            return manufacturingFilesSplit;
        }

        /// <summary>
        /// Resume depends only on CalibrationSuccess, so a run whose calibration did not succeed
        /// cannot be resumed.
        /// </summary>
        public override bool CanResume()
        {
            return CalibrationSuccess;
        }
    }
}
