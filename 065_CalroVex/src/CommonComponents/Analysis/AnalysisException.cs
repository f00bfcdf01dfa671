/*
 * An exception that carries an int error type and a message built from resource strings. The
 * params constructor calls CreateMessage, which picks text by type and, unless that type clears
 * the flag, appends a blank line and the PleaseContactTA resource. The string constructor stores a
 * ready message unchanged.
 */
using System;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisException : System.Exception
    {
        private readonly int _type;
        private string _message;

        public int Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Overridden so the text built here is reported; the base class is given no message.
        /// </summary>
        public override string Message
        {
            get
            {
                return _message;
            }
        }

        public AnalysisException(int type, params Object[] args)
        {
            _type = type;
            CreateMessage(args);
        }

        public AnalysisException(int type, string message)
        {
            _type = type;
            _message = message;
        }

        public void CreateMessage(params Object[] args)
        {
            // Types not matched below keep this default text and also get the support note.
            _message = Resources.AnalysisErrorUnknownError;

            bool bRequestSupportNeeded = true;

            // Every matched case reads args[0], so those types need at least one argument; the two
            // export-range cases also need it to be a string, or the cast throws.
            switch (_type)
            {
                case (int)AnalysisErrorType.InsufficientPointsInCurveToRun:
                    _message = String.Format(Resources.AnalysisErrorInsufficientPointsToRun, args[0]);
                    bRequestSupportNeeded = false;
                    break;

                case (int)AnalysisErrorType.StepError:
                    StringBuilder sbStepError = new StringBuilder(Resources.AnalysisErrorStepError);
                    sbStepError.Append(Environment.NewLine);
                    sbStepError.Append(Environment.NewLine);
                    // For example, StepError with args[0] "overflow" gives the step-error text, a
                    // blank line, "overflow", then a blank line and the support note, because this
                    // case leaves the flag set.
                    sbStepError.Append(args[0]);
                    _message = sbStepError.ToString();
                    break;

                case (int)AnalysisErrorType.InsufficientPointsInCurveToRunLibraryModel:
                    _message = String.Format(Resources.AnalysisErrorInsufficientPointsToRunLibraryModel, args[0]);
                    bRequestSupportNeeded = false;
                    break;

                case (int)AnalysisErrorType.OutOfPointsToExportRange:
                    _message = (string)args[0];
                    bRequestSupportNeeded = false;
                    break;

                case (int)AnalysisErrorType.EmptyExportRange:
                    _message = (string)args[0];
                    bRequestSupportNeeded = false;
                    break;
            }

            if (bRequestSupportNeeded == true)
            {
                StringBuilder sb = new StringBuilder(_message);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(Resources.PleaseContactTA);
                _message = sb.ToString();
            }
        }
    }
}
