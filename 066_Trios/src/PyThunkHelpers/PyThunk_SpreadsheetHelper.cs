/*
 * Gives scripts access to the spreadsheet in the active document and routes script console output.
 * TriosSpreadsheetHelper finds the SpreadTab behind the active view with getSpreadTab. It checks
 * that tab before dispatching to the UI thread, then looks it up again inside the InvokeForUI
 * delegate before loading variables or copying the displayed list. TextOutSinkHelper forwards
 * output and error text to the application's text sink when one exists and keeps the raw error
 * text. FlushStream shows that text in a fatal-error notification.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Trios.Spreadsheet;
using Trios.DocTabs;
using CalroVex.Common.RenmeDor.PyThunk;



namespace Trios.PyThunkHelpers
{
    //-------------------------------------------------------------------------
    // SpreadsheetHelper
    //-------------------------------------------------------------------------
    internal class TriosSpreadsheetHelper : ISpreadsheetHelper
    {

        static private TriosSpreadsheetHelper _instance;
        protected TriosSpreadsheetHelper()
        {
        }


        /// <summary>
        /// Created on the first call and reused afterwards; the constructor is protected.
        /// </summary>
        internal static TriosSpreadsheetHelper Instance()
        {
            if (_instance == null)
            {
                _instance = new TriosSpreadsheetHelper();
            }
            return _instance;
        }



        //-------------------------------------------------------------------------
        // Spreadsheet Management Methods
        //-------------------------------------------------------------------------
        public bool IsSpreadsheetView
        {
            get
            {
                return getSpreadTab() != null;
            }
        }



        /// <summary>
        /// Returns true only when a spreadsheet view is active, the file exists and the
        /// spreadsheet's own load reports success; otherwise the default false is returned.
        /// </summary>
        public bool LoadSpreadsheetVariables(string fileName)
        {
            bool brtn = false;
            if( IsSpreadsheetView && File.Exists(fileName) )
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                    {
                        var spreadsheet = getSpreadTab();
                        if (spreadsheet != null )
                        {
                            brtn = spreadsheet.LoadSpreadsheetVariables( fileName );
                        }

                    });
            }

            return brtn;
        }



        /// <summary>
        /// Always returns a list, which is empty when no spreadsheet view is active.
        /// </summary>
        public List<string> GetDisplayedVariables()
        {
            List<string> spreadSheetVars = new List<string>();
            if (IsSpreadsheetView == true)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                {
                    var spreadsheet = getSpreadTab();
                    if (spreadsheet != null)
                    {
                        SpreadsheetViewSettings ssvs = spreadsheet.ViewSettings as SpreadsheetViewSettings;
                        // this will now be a copy of the vars in spreadsheet
                        spreadSheetVars.AddRange( spreadsheet.GetDisplayedVariables() );
                    }

                });
            }

            return spreadSheetVars;
        }



        internal SpreadTab getSpreadTab()
        {
            // No active document, a non-spreadsheet view or one with no physical view gives null.
            var activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (activeDoc == null)
                return null;
            SpreadsheetViewSettings sheet =
                activeDoc.ActiveView as SpreadsheetViewSettings;

            if (sheet != null && sheet.PhysicalView != null)
                return sheet.PhysicalView as SpreadTab;

            return null;

        }

    }

    //-------------------------------------------------------------------------
    // TextOutSinkHelper
    //-------------------------------------------------------------------------
    internal class TextOutSinkHelper : ITextOutSinkHelper
    {
        System.Text.StringBuilder sbStdErr = new System.Text.StringBuilder();

        public void StdOutText(string s)
        {
            // Standard output is dropped when the application helper has no text sink.
            var helper = TriosAppHelper.Instance().TriosTextOutSinkHelper;
            if (helper != null)
                helper.StdOutText(s);
        }

        /// <summary>
        /// The sink gets the text with an ERROR: prefix while the buffer keeps it as given, so "bad
        /// value" reaches the sink as "ERROR:bad value" but FlushStream shows "bad value".
        /// </summary>
        public void StdErrText(string s)
        {
            string ss = "ERROR:" + s;
            var helper = TriosAppHelper.Instance().TriosTextOutSinkHelper;
            if (helper != null)
                helper.StdErrText(ss);
            sbStdErr.Append(s);
        }

        /// <summary>
        /// Shows nothing when no error text was received; otherwise one fatal-error notification
        /// lists all buffered error text under a Script Runtime Error heading, with a display time
        /// of 15000.
        /// </summary>
        public void FlushStream()
        {
            if (sbStdErr.Length > 0)
            {
                string msg = "Script Runtime Error:\n"
                    + sbStdErr.ToString();
                ushort displaytime = 15000;
                CalroVex.Utils.MainAppNotify.NotifyDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    displaytime, msg, null, false, false);
            }

        }
    }
}
