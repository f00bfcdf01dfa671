using Microsoft.Win32;

using TAUtils = global::CalroVex.Common.RenmeDor;

using Utils = global::CalroVex.Utils;
using CalroVex.Common.RenmeDor;
namespace CalroVex.CommonComponents.PyThunk.Data
{
    /// <summary>
    /// Interface to display TRIOS export routines
    /// </summary>
    public class DataExport
    {
        /// <summary>
        /// Export to Excel file
        /// </summary>
        /// <param name="excelFileName">Excel file name</param>
        /// <param name="useWorkSheets">true for work sheets</param>
        /// <param name="useParameters">include parameters</param>
        /// <returns>sucessful</returns>
        public static bool ExportToExcel(string excelFileName, bool useWorkSheets, bool useParameters)
        {
            // Acts on the active document only. Without one, the script is aborted through
            // PyNotify and false is returned.
            if (CalroVex.Common.PyThunk.Data.DataProxy.HasActiveDoc)
            {
                return ExportToExcel(CalroVex.Common.PyThunk.Data.DataProxy.GetActiveDoc(), excelFileName, useWorkSheets, useParameters);
            }
            else
            {
                PyNotify.PostErrorAbort(PyNotifyId.NoActiveDoc, null);
                return false;
            }
        }        

        /// <summary>
        /// Export to text file
        /// </summary>
        /// <param name="excelFileName">file name</param>
        /// <param name="useTab">separator</param>
        /// <param name="useParameters">include parameters</param>
        /// <returns>sucessful</returns>
        public static bool ExportToText(string excelFileName, bool useTab, bool useParameters)
        {            
            // Same active-document rule as ExportToExcel: without a document the script is aborted
            // and false is returned.
            if (CalroVex.Common.PyThunk.Data.DataProxy.HasActiveDoc)
            {
                return ExportToText(CalroVex.Common.PyThunk.Data.DataProxy.GetActiveDoc(), excelFileName, useTab, useParameters);
            }
            else
            {
                PyNotify.PostErrorAbort(PyNotifyId.NoActiveDoc, null);
                return false;
            }
        }


        /// <summary>
        /// Export to Excel file
        /// </summary>
        /// <param name="ds">dataset object</param>
        /// <param name="excelFileName">Excel file name</param>
        /// <param name="useWorkSheets">true for work sheets</param>
        /// <param name="useParameters">include parameters</param>
        /// <returns>sucessful</returns>
        public static bool ExportToExcel(DataSet ds, string excelFileName, bool useWorkSheets, bool useParameters)
        {
            // Always returns false, for every input.
            return false;
        }


        /// <summary>
        /// Export to text file
        /// </summary>
        /// <param name="ds">dataset object</param>
        /// <param name="excelFileName">file name</param>
        /// <param name="useTab">separator</param>
        /// <param name="useParameters">include parameters</param>
        /// <returns>sucessful</returns>
        public static bool ExportToText(DataSet ds, string excelFileName, bool useTab, bool useParameters)
        {
            // Always returns false, for every input.
            return false;
        }    

        /// <summary>
        /// Convenient handle to the settable Data helper
        /// </summary>
        private static TAUtils.PyThunk.IDataHelper dataHelper
        {
            get
            {
                // Casts without a null check, so this throws if the application does not implement
                // the factory interface.
                return ((Utils.MainApp.App as TAUtils.PyThunk.IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.DataHelper);
            }
        }
    }

}
