/*
 * Defines the document services the scripting layer reaches through
 * IPyThunkInterfaceFactory.DataHelper. These cover loading, creating, displaying and closing
 * result documents, looking up variable and scalar names by id, and exporting to text, JSON, Excel
 * or XML. The IAppDoc handles returned here are what its other members, and IGraphHelper methods
 * such as SendZoneToActiveGraph, take as input.
 */
using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;

namespace CalroVex.Common.RenmeDor.PyThunk
{
    public interface IDataHelper
    {
        bool YesToAll { get; set; }
        bool NoToAll { get; set; }
        IAppDoc LoadDocument(string fileName);
        IAppDoc LoadHiddenDocument(string fileName);
        IAppDoc CreateNewDocument();
        IAppDoc CreateNewDocumentFromResults(object resultObj);
        bool AddDocumentToFileManager(IAppDoc doc);
        bool IsDocumentLoaded(string fileName);
        /// <summary>
        /// Like IsDocumentLoaded, but also hands back the full file name through the out parameter.
        /// </summary>
        bool IsDocumentLoadedEx(string fileName, out string fullFileName);
        bool DisplayDocument(IAppDoc doc);
        /// <summary>
        /// promptForSave defaults to false, and as an optional parameter that default is fixed into
        /// each caller at compile time.
        /// </summary>
        bool CloseResultsDoc(IAppDoc doc, bool promptForSave = false);
        int ActiveZoneIndex(IAppDoc doc);
        string VariableIdToName(Guid id);
        string VariableIdToShortName(Guid id);
        string ScalarIdToName(Guid id);
        List<Guid> BuildAbstractSignalList(string instrumentTypeName, string procedureTypeString, bool extendedFlag);
        bool ExportFileToText(IAppDoc doc, string fileName);
        object LoadProcedureFromFile(string fileName);

        bool ExportToJson(IAppDoc doc, string destDirectory);
        bool ExportFileToExcel(IAppDoc doc, string destDirectory, TextColumnSeparator sep, bool useWorkSheets, bool showParameters, bool includeAnalyses, bool spreadsheetViewOnly);

        bool ExportToText(IAppDoc doc, string destDirectory, TextColumnSeparator sep, bool showParameters, bool includeAnalyses, bool spreadsheetViewOnly);
        bool ExportToXml(IAppDoc doc, string destDirectory, bool useIUPAC, bool spreadsheetViewOnly);
        string DataPath { get; }
        IAppDoc ActiveResultsDoc { get; }
        ResultsDocType GetDocType(IAppDoc doc);        
    }
}
