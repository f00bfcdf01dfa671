/*
 * The core results document contract: transactional, readable from the legacy format, writable,
 * deep-copyable and cloneable. It exposes its results through IResults and has five flags that
 * tell which kind of document it is.
 */
using System;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsDocMain :
		IAppDocMain,
		ITransactionable, ILegacyFormatReadable, IWritable, IDeepCopyableFrom,
        IResults, ICloneable
	{
        bool IsOverlayDoc { get; }
        bool IsExperimentDoc { get; }
        bool IsAnalysisDoc { get; }
        bool IsReportDoc { get; }
        bool IsRegularResultsDoc { get; }
	}
}
