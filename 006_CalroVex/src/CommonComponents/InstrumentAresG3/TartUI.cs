/*
 * Declares the real-time UI interface for Tart instruments. It inherits the notification, tool
 * window, image, command, calibration and WPF scalar extraction contracts, and adds info messages,
 * instrument family checks and XAML form loading by file name, geometry, procedure or click
 * button. It also handles UI semaphores, status text, scripts run from the UI, and option updates.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// The values 1, 2 and 4 are separate bits.
    /// </summary>
    internal enum TweakType
    {
        Hide = 1,
        ReadOnly = 2,
        Show = 4
    }

    /// <summary>
    /// Supports real time ui only
    /// </summary>
    public interface ITartUI : ITartInstrNotify, IToolWindowProvider,IImageProvider, ICmdConsumer,IARESG3InstrumentRealTimeUI,
        ICalibrationProvider,IInstrumentWpfFormScalarExtracter
    {
        #region <<< Public Properties >>>

        /// <summary>
        /// This links back to the owning instrument, whose TartUI property returns this interface.
        /// </summary>
        ITartInstrument Instrument { get; }

        #endregion <<< Public Properties >>>

        #region <<< Public Methods >>>
        void InfoMsg(AresInfoMsg msg);
        void InfoMsg(AresInfoMsg msg, string s);
        void InfoMsgDebug(AresInfoMsg msg, string s);

        IVariablesHandler VariablesHandler { get; set; }

        object GetUIRequest();

        bool IsAres { get; }
        bool IsRSA { get; }
        bool IsAresG2 { get; }
        bool IsAresG3 { get; }

        /// <summary>
        /// The form loaders return object, so callers must cast to the concrete form or control
        /// type they expect.
        /// </summary>
        object LoadXAMLFormFromName(string fileName);
        object LoadXAMLFormFromGeometry(string fileName, ScalarPool pool,
            IScalarsEditable scalarsEditable, ILimitsPool limitsPool, bool doEnableGeometryForm,DocumentViewType documentViewType);

        object GetCalibrationForm(string calFormName);
        object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits);
        /// <summary>
        /// The target is a WPF UserControl, and the limits list has the same shape as the one
        /// LoadXAMLFormFromProcedure takes.
        /// </summary>
        void PushLimitsIntoNewForms(List<ILimitsPool> limits, System.Windows.Controls.UserControl view);
        object LoadXAMLClickButtonControl(IResultsDoc doc, ScalarPool pool, ILimitsPool limits);
		/// <summary>
		/// This takes a step from the Seq1Semaphore enum declared with the instrument types.
		/// </summary>
		bool HandleUISemaphore(Seq1Semaphore seq);

        String GetStatusStringText(int statusStrId);

        #endregion <<< Public Methods >>>

        string InstrumentName { get;  }

        /// <summary>
        /// Opens a modal form to do postscript
        /// </summary>
        /// <param name="methodName">The method name to call on the disposable instrument from the UI</param>
        bool DoScript(string methodName);

        void QueryUpdate();

        // Notifications
        NotificationLevel NotificationFromTartSeverity(EvtSeverity sev);

        IAppViewFactory AppViewFactory { get; }

        void UpdateOptions(Options options);
    }
}
