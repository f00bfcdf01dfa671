/*
 * Builds Bqr method documents, either from a file path and results directory or from given scalars
 * and a procedure.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.Bqr
{
  public interface IBqrMethodDocumentFactory
  {
    IBqrMethodDocument Create(string methodFilePath, string resultsDirectory);
    IBqrMethodDocument Create(IEnumerable<Scalar> methodScalars, IProcedure procedure, string methodFilePath, string resultsDirectory);
    bool TryLoad(string methodFilePath, string resultsDirectory, out IBqrMethodDocument doc);
    /// <summary>
    /// Like TryLoad, this returns success as a bool and the document through out, and it also gives
    /// a compatibility message.
    /// </summary>
    bool TryLoadCompatible(string methodFilePath, string resultsDirectory, IProcedureFactory procedureFactory, out IBqrMethodDocument doc, out string compatibilityMessage);
  }
}
