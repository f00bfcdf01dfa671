using System;
using System.Windows.Forms;

using CalroVex;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Provides an instrument specific forms for display geometry calibration and
    /// check status.
    /// </summary>
    public interface ICalibrationDocuments
    {
        /// <summary>
        /// Indexed list of calibration documents; indexes run from 0 to Count - 1.
        /// </summary>
        int Count { get; }
        ICalibrationDocumentSettings this[int index] { get; }
        IInstrument Instrument { get; }
        void ShowDocument(int type);
        /// <summary>
        /// Whether the document of the given type is calibrating now; changes are raised through
        /// CalibrationStateChanged.
        /// </summary>
        Boolean IsDocumentCalibrating(int type);
        event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;
    }

    /// <summary>
    /// Display settings for one calibration document.
    /// </summary>
    public interface ICalibrationDocumentSettings
    {
        int Type { get; }
        string Title { get; }
        string Description { get; }
        System.Drawing.Image Image { get; }
    }

    /// <summary>
    /// Connects the calibration view to a tab and remembers the open section.
    /// </summary>
    public interface ICalibrationViewSettings
    {
        string OpenSection { get; set; }
        void ConnectView(IAppView tab);
        void DisconnectView();
    }

    /// <summary>
    /// Supplies the calibration file panel.
    /// </summary>
    public interface ICalibrationProvider
    {
        Panel CalibrationFilePanel { get; }
    }

    /// <summary>
    /// Supplies the diagnostics file panel.
    /// </summary>
    public interface IDiagnosticsProvider
    {
        Panel DiagnosticsFilePanel { get; }
    }

    //The following interface is so that instruments that create experiment diagnostic/calibration
    //images can provide some say as to what their file name ought to be in the saved experiment
    //
    public interface ITokenHelper
    {
        /// <summary>
        /// Token helper used to name experiment files.
        /// </summary>
        FileTokenHelper TokenHelper { get; }
    }

    /// <summary>
    /// Same member as ITokenHelper, declared separately.
    /// </summary>
    public interface IFileTokens
    {
        FileTokenHelper TokenHelper { get; }
    }
}
