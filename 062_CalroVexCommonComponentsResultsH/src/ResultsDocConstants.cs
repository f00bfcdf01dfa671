using System.ComponentModel;
using CalroVex.Common.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Public constant values used from applications that use the ResultsHandler library.
    /// </summary>
    public class ResultsDocConstants
    {
        /// <summary>
        /// The dialog filter for TRI files.
        /// </summary>
        public static string FileDialogFilter { get { return string.Format("{0} (*.tri)|*.tri", Resources.ResultsDocFilter); } }

        /// <summary>
        /// The file extension for TRI files.
        /// </summary>
        [Localizable(false)]
        public static string FileExtension { get { return ".tri"; } }
    }
}
