namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Class that defines Notification Numbers for the CommonComponents.Graph Library.
    /// Ranges between 13000 + 99.
    /// </summary>
    public class GraphNotificationNumber
    {
        /// <summary>
        /// Error raised if a graph paint error occurred
        /// </summary>
        public const ushort NotifyGraphPaintErrorNumber = 13000;

        /// <summary>
        /// Error raised if a graph lock failure occurs 
        /// </summary>
        public const ushort NotifyGraphLockFailure = 13001;

        /// <summary>
        /// Error raised if a graph overriden unit is invalid.
        /// </summary>
        public const ushort NotifyGraphInvalidOverridenUnits = 13002;

        /// <summary>
        /// Error raised if a paste to the graph fails
        /// </summary>
        public const ushort NotifyPasteFailed = 13003;

        /// <summary>
        /// Error raised if a copy from the graph fails
        /// </summary>
        public const ushort NotifyCopyFailed = 13004;

        /// <summary>
        /// Error raised if trying to save too many symbols
        /// </summary>
        public const ushort NotifySymbolOverflow = 13005;
        
        /// <summary>
        /// Error raised if trying to Save Image File from the graph fails
        /// </summary>
        public const ushort NotifySaveImageFileFailed = 13006;

        /// <summary>
        /// Error raised if handling a DoubleClick mouse event fails
        /// </summary>
        public const ushort NotifyMouseDoubleClickFailed = 13007;

        /// <summary>
        /// Error raised if handling a mouse wheel event fails
        /// </summary>
        public const ushort NotifyMouseWheelFailed = 13008;

        /// <summary>
        /// Error raised if handling a mouse down event fails
        /// </summary>
        public const ushort NotifyMouseDownFailed = 13009;

        /// <summary>
        /// Error raised if handling a mouse up event fails
        /// </summary>
        public const ushort NotifyMouseUpFailed = 13010;

        /// <summary>
        /// Error raised if handling a mouse move event fails
        /// </summary>
        public const ushort NotifyMouseMoveFailed = 13011;

        /// <summary>
        /// Error raised if handling a key down event fails
        /// </summary>
        public const ushort NotifyKeyDownFailed = 13012;

        /// <summary>
        /// Error raised if handling a process command key fails
        /// </summary>
        public const ushort NotifyProcessCmdKeyFailed = 13013;

        /// <summary>
        /// Error raised if handling a onsize changed fails
        /// </summary>
        public const ushort NotifyOnSizeChangedFailed = 13014;

        /// <summary>
        /// Error raised if the painting of the background fails
        /// </summary>
        public const ushort NotifyPaintBackgroundFailed = 13015;

        /// <summary>
        /// Error raised if an error occurs in processing preferences
        /// </summary>
        public const ushort NotifyPreferenceChangeFailed = 13016;

        /// <summary>
        /// Error raised if an error occurs in reading/saving variables
        /// </summary>
        public const ushort NotifyVariablesChangeFailed = 13017;

        /// <summary>
        /// Error raised if an error occurs in reading/saving capabilities
        /// </summary>
        public const ushort NotifyCapabilitiesChangeFailed = 13018;

        /// <summary>
        /// Error raised if an error occurs if What to Draw changes
        /// </summary>
        public const ushort NotifyWhatToDrawChangedFailed = 13019;

        /// <summary>
        /// Error raised if an error occurs in what to draw preferences have changed
        /// </summary>
        public const ushort NotifyVariablesHandlerPreferencesChangedFailed = 13020;

        /// <summary>
        /// Error raised if an error occurs in variables handler overrides changed
        /// </summary>
        public const ushort NotifyVariablesHandlerOverridesChangedFailed = 13021;

        // deprecated, Graph folder should not know of result layer.
        /// <remarks>
        /// Error raised if an error occurs in results matrix has changed
        /// </remarks>
        public const ushort NotifyResultsMatrixChangedFailed = 13022;

        // deprecated, Graph folder should not know of result layer.
        /// <remarks>
        /// Error raised if an error occurs in results file sample has changed
        /// </remarks>
        public const ushort NotifyResultsFileSampleChangedFailed = 13023;

        /// <summary>
        /// Error raised if an error occurs in accessing the system clipboard
        /// </summary>
        public const ushort NotifyClipboardAccessFailed = 13024;

        /// <summary>
        /// Error raised if an error occurs converting the graph to a metafile
        /// </summary>
        public const ushort NotifyConvertToMetafileFailed = 13025;

        /// <summary>
        /// Error raised if an error occurs trying to get the text size using a RichTextBox on a background thread
        /// </summary>
        public const ushort NotifyGetTextSizeOnBackgroundThread = 13026;
    }
}
