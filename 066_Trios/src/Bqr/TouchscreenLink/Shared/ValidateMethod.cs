/*
 * Decides whether a results document may be started on a given instrument and whether a run file
 * location is acceptable. ValidateRun chains three stages and stops at the first failure:
 * structural checks on the document and instrument type, the document's own CheckCanRun, and
 * batching template paths. Each method returns a success flag paired with an ErrorCodeDetails.
 * That value is null on success; otherwise it carries the error code with any extra message
 * appended.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public class ValidateMethod : IValidateMethod
    {
        public (bool, ErrorCodeDetails) ValidateRun(IInstrumentAr instrument, IResultsDoc document)
        {
            (bool valid, ErrorCodeDetails error) = CanStartRun(document, instrument);

            if (!valid)
            {
                return (valid, error);
            }

            // CheckCanRun is handed to App.InvokeForUI and only its bool result is used; a false
            // result is reported as a generic document validation error.
            if (!App.InvokeForUI(document.CheckCanRun))
            {
                return (false, ErrorCodes.DocumentValidationFailed);
            }

            return CheckBatchingValid(document.Procedure);
        }

        public (bool, ErrorCodeDetails) CheckRunFileLocation(string fileName)
        {
            // On failure, the out error code and path are appended to the error message, separated
            // by a space.
            var result = FileUtils.CheckRunFileLocation(fileName, out ushort t_uiErrorCode, out string zPath);

            if (result)
            {
                return (true, null);
            }

            return (false, ErrorCodes.InvalidRunFileLocation.AppendToErrorMessage($"{t_uiErrorCode} {zPath}"));
        }

        private (bool, ErrorCodeDetails) CanStartRun(IResultsDoc resultsDoc, IInstrumentAr instrument)
        {
            // Null is checked first because every later check reads properties of the document.
            if (resultsDoc == null)
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Results document is not valid."));
            }
            
            if (resultsDoc.IsOverlayDoc)
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Results document is an overlay document."));
            }
            
            if (resultsDoc.IsReportDoc)
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Results document is a report document."));
            }
            
            if (resultsDoc.IsAnalysisDoc)
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Results document is an analysis document."));
            }

            if (resultsDoc.Instrument is null)
            {
                return (false, ErrorCodes.InstrumentCreationFailedError);
            }
            
            // Only a document that has never run may be started; any other running state is
            // rejected.
            if (resultsDoc.RunningState != RunningState.NotRun)
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Results document is not in the 'NotRun' state."));
            }

            // Runs last, once Instrument is known to be non-null.
            if (!CanLoadProcedure(resultsDoc.Instrument.InstrumentType, instrument))
            {
                return (false, ErrorCodes.InvalidDocument.AppendToErrorMessage(" Instrument type does not match."));
            }

            return (true, null);
        }

        private bool CanLoadProcedure(InstrumentGeneral.InstrumentType instrumentType, IInstrumentAr instrument)
        {
            // An instrument implementing IInstrumentRunExtended decides compatibility itself; any
            // other instrument requires the procedure's type to equal its own exactly.
            return instrument switch
            {
                IInstrumentRunExtended extended => extended.IsProcedureInstrumentTypeValid(instrumentType),
                _ => instrumentType == instrument.InstrumentType
            };
        }
        
        private static (bool, ErrorCodeDetails errorCode) CheckBatchingValid(IProcedure procedure)
        {
            // Template paths are checked only when batching is on. The analysis, report and
            // control chart paths are checked in that order, and the first invalid one is
            // reported.
            if (procedure.HasBatching)
            {
                if (!procedure.AnalysisTemplatePathValid)
                    return (false, ErrorCodes.InvalidAnalysisTemplatePath);

                if (!procedure.ReportTemplatePathValid)
                    return (false, ErrorCodes.InvalidReportTemplatePath);

                if (!procedure.ControlChartPathValid)
                    return (false, ErrorCodes.InvalidControlChartPath);
            }

            return (true, null);
        }
    }
}
