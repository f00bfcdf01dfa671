/*
 * Lets scripts append and format report text, insert report tokens, build a report from a file and
 * save the active report as a PDF. Each operation forwards to the application helper from the
 * PyThunk interface factory and needs an active document. Text and format failures post Failed,
 * while BuildReport reports a missing document and a missing file with separate ids. SavePDF and
 * getReportSettings also require the active view to be a report view.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using PyNotify = CalroVex.CommonComponents.PyThunk.PyNotify;

namespace CalroVex.Common.PyThunk
{
    public class ReportProxy
    {
        /// <summary>
        /// A missing active document and a helper failure both end in the same Failed notice.
        /// </summary>
        static public bool AppendTextToReport(string reportText)
        {
            bool ok = false;
            IAppDoc doc = AppProxy.ActiveDoc;
            if (doc != null)
            {
                ok = AppHelper.AddReportText(reportText, doc);
            }
            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.Failed);
            }
            return ok;
        }

        static public bool ApplyFormatToReport(Align alignment, string fontFamily, int fontSize, bool isBold,
                    bool isItalic, bool isStrikeout, bool isSubscript, bool isSuperscript, bool isUnderline,
                    string textBackColor, string textColor)
        {
            bool ok = false;
            IAppDoc doc = AppProxy.ActiveDoc;
            if (doc != null)
            {
                ok = AppHelper.ApplyReportFormat(alignment, fontFamily, fontSize, isBold, isItalic, isStrikeout,
                        isSubscript, isSuperscript, isUnderline, textBackColor, textColor, doc);
            }
            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.Failed);
            }
            return ok;
        }

        /// <summary>
        /// Unlike the other operations here this is an instance method. It returns false with no
        /// notification when there is no active document or the insert fails.
        /// </summary>
        public bool AddToken(ReportToken token)
        {
            IAppViewSettings defSettings = getReportSettings();
            IAppDoc doc = AppProxy.ActiveDoc;
            bool ok = doc != null && AppHelper.InsertReportToken(doc, token);
            return ok;
        }

        /// <summary>
        /// The active document must be an IResultsDoc; otherwise NoActiveDoc is posted.
        /// </summary>
        static public bool BuildReport(string reportFilename)
        {
            IResultsDoc doc = AppProxy.ActiveDoc as IResultsDoc;
            if (doc == null)
            {
                PyNotify.PostErrorAbort(PyNotifyId.NoActiveDoc);
                return false;
            }

            // The file's existence is checked here, so the helper only receives a path that exists
            // at the time of the check.
            if (File.Exists(reportFilename))
            {
                return AppHelper.BuildReport(reportFilename, doc);
            }
            else
            {
                PyNotify.PostErrorAbort(PyNotifyId.FileNotFound);
            }

            return false;
        }

        /// <summary>
        /// Returns false silently unless the active view is a report view. The helper call is not
        /// given the document, so it acts on whatever the helper treats as current.
        /// </summary>
        static public bool SavePDF(string pdfFileName)
        {
            IAppDoc doc = AppProxy.ActiveDoc;
            if (doc != null)
            {
                IAppViewSettings viewSettings = doc.ActiveView;
                if ((viewSettings is AppViewSettingsBase) && (viewSettings as AppViewSettingsBase).Type == (int)AppViewType.Report)
                {
                    return AppHelper.PrintPDFToFile(pdfFileName);
                }
            }
            return false;
        }

        static protected IAppHelper AppHelper { get { return (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AppHelper; } }
        /// <summary>
        /// Returns the active view only when it is an AppViewSettingsBase of report type, using the
        /// same test as SavePDF; otherwise it returns null.
        /// </summary>
        protected IAppViewSettings getReportSettings()
        {
            IAppDoc doc = AppProxy.ActiveDoc;
            if (doc != null)
            {
                IAppViewSettings viewSettings = doc.ActiveView;
                if ((viewSettings is AppViewSettingsBase) && (viewSettings as AppViewSettingsBase).Type == (int)AppViewType.Report)
                {
                    return viewSettings;
                }
            }
            return null;
        }

    }

}
