/*
 * Exposes application-level operations on top of the inherited auto-pilot environment settings.
 * These cover enabling or disabling the UI, setting the ribbon, building reports from a template
 * file, adding and formatting report text, inserting report tokens, printing to a PDF file and
 * removing views. It also exposes a text output helper and a Python path.
 */
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;

namespace CalroVex.Common.RenmeDor.PyThunk
{
    public interface IAppHelper : IHasAutoPilotEnvironmentSettings
    {
        #region Functions (Methods)

        void SetUIEnabled(bool bEnabled);
        bool UIEnabled { get; }

        void SetAutoPilotRibbon();

        List<string> MenuCmdList { get; }

        bool BuildReport(string templateFileName, IAppDoc doc);
        bool PrintPDFToFile(string pdfFileName);
        bool AddReportText(string reportText, IAppDoc doc );
        /// <summary>
        /// Each formatting attribute is a separate argument; colours are passed as strings and
        /// alignment as an Align value.
        /// </summary>
        bool ApplyReportFormat(Align alignment, string fontFamily, int fontSize, bool isBold, 
            bool isItalic, bool isStrikeout, bool isSubscript, bool isSuperscript, 
            bool isUnderline, string textBackColor, string textColor, IAppDoc doc);
        bool InsertReportToken(IAppDoc doc, ReportToken iToken);

        bool RemoveViewType(IAppDoc doc, AppViewType viewType);
        /// <summary>
        /// Returns a two-level dictionary keyed by strings at both levels, derived from the given
        /// view settings.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> HandleParameterView(IAppViewSettings settings);

        #endregion

        #region Properties

        ITextOutSinkHelper TriosTextOutSinkHelper { get; }
        string PythonPath { get; set; }

        #endregion
    }
}
