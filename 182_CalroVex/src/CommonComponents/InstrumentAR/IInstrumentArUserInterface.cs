/*
 * Brings together the instrument user interface: command handling, tool windows, real-time panes,
 * images and online keys from its base interfaces, plus forms for status, activities, prompts,
 * firmware update, calibrations and geometry pages. Both Windows Forms and WPF types appear in it,
 * so implementations work with both UI stacks.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IInstrumentArUserInterface : ICmdConsumer, IToolWindowProvider, IArInstrumentRealTimeUi, IImageProviderExtended, CalroVex.Common.RenmeDor.IOnlineKeysProvider
    {
        IAppViewFactory AppViewFactory { get; }
        object GetUiRequest();
        void ShowToolWindow(string menuCommand);
        void HideToolWindow(string menuCommand);
        IGeometryPage GetGeometryDimensionsPage(IGeometry geometry);
        IGeometryPage GetGeometryConstantsPage();
        void ShowStatusForm(IActivityStatus activityHandler);
        void CloseStatusForm();
        void ShowActivityForm(IActivityHandler activityHandler);
        void UpdatePointPanels(IRealTimeHost host);
        void ShowLastPointPanel(IRealTimeHost host);
        /// <summary>
        /// Returns a Windows Forms panel named in full, while the XAML loaders return plain
        /// objects.
        /// </summary>
        System.Windows.Forms.Panel GetCalibrationsPanel(ICalibrationDocuments documentManager);
        bool ShowPromptMapForm(string title);
        string PromptInstrumentPassword();
        bool ShowFirmwareUpdateForm();
        object GetScalarListView(ISignalViewModel signalViewModel);
        void Disconnect();
        object LoadXAMLFormFromStep(IResultsDoc doc, IProcedure step, System.Collections.Generic.List<ILimitsPool> limits);
        /// <summary>
        /// Limits pools are pushed into a WPF UserControl, named in full because both imported UI
        /// namespaces declare a UserControl type.
        /// </summary>
        void PushLimitsIntoNewForms(System.Collections.Generic.List<ILimitsPool> limits, System.Windows.Controls.UserControl view);
        Version TouchscreenAppVersion { get; }
    }
}
