/*
 * Writes the geometry section of a results file, built as LIMS text, into a new temporary file and
 * returns that file's path.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.Variables;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal class BafHelper
    {
        internal static string WriteMetaFile(IResultsFile rf)
        {
            string metaFilePath = DataPumpHelpers.BuildTempFileName();
            // Export settings use bracket and tab delimiter characters and the application's
            // variable preferences.
            ResultsDocLimsExportParameters limsParams =
                new ResultsDocLimsExportParameters(
                    new SectionAndKeyValueTextBuilderParameters('[', ']', '\t'),
                    ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
                    1);

            // rf must be a ResultsFileAresG3: for any other type the cast gives null and the next
            // call throws.
            ResultsFileAresG3 resultsFileAresG3 = rf as ResultsFileAresG3;
            IParameterInformationList parmInfo =
                resultsFileAresG3.GetGeometryParameters(ParameterInformationExportMode.LimsText);
            IEnumerable<string> geometryText = CalroVex.CommonComponents.ResultsHandler.ResultsFileLimsTextBuilder.BuildGeometryText(rf, "Some Name", limsParams);
            // Write adds no line terminators, so the file holds the builder's lines concatenated
            // exactly as returned; the using block closes the file before the path is returned.
            using (StreamWriter streamWriter = new StreamWriter(metaFilePath))
            {
                foreach (var strLine in geometryText)
                {
                    streamWriter.Write(strLine);
                }
            }

            return metaFilePath;
        }
    }
}
