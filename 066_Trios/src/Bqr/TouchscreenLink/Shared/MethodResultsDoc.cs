/*
 * Builds a new results document from an instrument, a procedure and a sample, then registers it
 * with the application and attaches the active geometry.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.Bqr.TouchscreenLink.Shared;

public class MethodResultsDoc : IMethodResultsDoc
{
	public IResultsDoc CreateResultsDocument(IInstrumentAr instrument, IProcedure procedure, Sample sample)
	{
		// A procedure without an instrument type takes the instrument's, which changes the
		// caller's procedure object.
		if (procedure.InstrumentType == InstrumentType.NoInstrument)
		{
			procedure.InstrumentType = ((IInstrument)instrument).InstrumentType;
		}
		ResultsFileAr resultsFileAr = new ResultsFileAr(isFromNativeFileFormat: true, procedure.Name);
		((ResultsFile)resultsFileAr).CreateDefaultObjects();
		((ResultsFile)resultsFileAr).SetProcedure(procedure);
		Sample resultsSample = ((ResultsFile)resultsFileAr).Sample;
		// Only these four fields are copied onto the sample that the results file created for
		// itself.
		resultsSample.Name = sample.Name;
		resultsSample.Operator = sample.Operator;
		resultsSample.Project = sample.Project;
		resultsSample.SampleTemplate = sample.SampleTemplate;
		ResultsDoc resultsDoc = new ResultsDoc(resultsFileAr, (IInstrument)instrument);
		EuphylliaAppWrap.Instance.CompleteNewResultsDocumentCreate(resultsDoc);
		EuphylliaAppWrap.Instance.ConnectActiveGeometry(resultsDoc);
		return resultsDoc;
	}
}
