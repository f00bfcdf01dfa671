/*
 * Describes an XML exporter that holds a results file, an instrument and options, and creates a
 * dataset for a given schema. XmlExportVariableType has four real levels, 0 to 3, and every other
 * name is an alias. Views and GraphVariables both mean ViewsOnly (1). AllResults, Variables and
 * SelectedAll all mean AllStandardVariables (3).
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum XmlExportVariableType
    {
        None = 0,
        ViewsOnly = 1,
        DefaultSpreadsheetVariables = 2,
        AllStandardVariables = 3,
        Views = ViewsOnly,
        GraphVariables = ViewsOnly,
        Spreadsheet = DefaultSpreadsheetVariables,
        Variables = AllStandardVariables,
        AllResults = AllStandardVariables,
        SelectedAll = AllStandardVariables,
    }

    public interface IResultsXmlExporter
    {
        IResultsFile Results { get; set; }
        IInstrument Instrument { get; set; }
        Options Options { get; set; }
        Dictionary<int, List<System.Guid>> ZonesToExport { get; set; }

        string Schema { get; }
        bool IncludeHiddenValues { get; set; }

        object CreateDataset( string schema);
        List<VariableExportDefinition> GetIUPACVariables(ProcedureType procedureType);
        string GetStyleSheetName(string schema);
        bool CanExport(string schema, ProcedureType procedureType, int rampType);
    }
}
