/*
 * Hands the script bridge its helper objects, one property per helper interface. Every property
 * except TextOutHelper returns the result of that helper's static Instance method. TextOutHelper
 * builds a new TextOutSinkHelper on each read, so each caller gets its own error buffer.
 */
using CalroVex.Common.RenmeDor.PyThunk;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;

using Trios.PyThunkHelpers.UI;

namespace Trios.PyThunkHelpers {
    public class PyThunkInterfaceFactory : IPyThunkInterfaceFactory {
        public IProcedureHelper ProcHelper {
            get {
                return ProcedureHelper.Instance();
            }
        }

        public IDataHelper DataHelper {
            get {
                return TriosDataHelper.Instance();
            }
        }

        /// <summary>
        /// Error text collected by StdErrText is shown only by FlushStream on the same object that
        /// received it, so callers must keep the instance they read.
        /// </summary>
        public ITextOutSinkHelper TextOutHelper {
            get {
                return new TextOutSinkHelper();
            }
        }

        public IFormHandler FormHandler {
            get {
                return FormHandlerHelper.Instance();
            }
        }

        public IAppHelper AppHelper {
            get {
                return TriosAppHelper.Instance();
            }
        }

        public IGraphHelper GraphHelper {
            get {
                return TriosGraphHelper.Instance();
            }
        }

        public ISpreadsheetHelper SpreadsheetHelper {
            get {
                return TriosSpreadsheetHelper.Instance();
            }
        }

        public IAnalysisHandler AnalysisHelper {
            get {
                return SciptAnalysisInterface.Instance();
            }
        }

        public IAnalysisFormHandler AnalysisFormHelper {
            get {
                return AnalysisFormHandler.Instance();
            }
        }


        /// <summary>
        /// Shares the IAnalysisHandler interface with AnalysisHelper but comes from a different
        /// class's Instance method.
        /// </summary>
        public IAnalysisHandler TransformationHelper {
            get {
                return ScriptTransformationInterface.Instance();
            }
        }

        public IAnalysisDocBaseHandler AnalysisDocHandler {
            get {
                return AnalysisDocWrapperFactory.Instance();
            }
        }

		public IBatchAnalysis BatchAnalysisHandler {
			get {
				return BatchAnalysisHelper.Instance();
			}
		}
	}


}
