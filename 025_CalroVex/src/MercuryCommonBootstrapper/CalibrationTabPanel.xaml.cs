/*
 * Builds the calibration tab strip for the Mercury instrument. The constructor, given the Unity
 * container, resolves the application service and the instrument. It then sets the setup tab's
 * header and the visibility of each calibration tab from the instrument type, model, connection
 * state and user level. Finally it resolves the calibration service, exposes it through CalService
 * with change notification, and listens to that service so that choosing force calibration clears
 * the selection of several tabs.
 */
namespace CalroVex.MercuryCommonBootstrapper
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.MercuryCommonCalibrationService;
    using CalroVex.MercuryCommonExecutionService;
    using CalroVex.MercuryCommonSchedulingService;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.ThermalResources.Properties;
    using Unity;

    /// <summary>
    /// Interaction logic for CalibrationTabPanel.xaml
    /// </summary>
    public partial class CalibrationTabPanel : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for CalService, which the constructor sets through the property.
        /// </summary>
        private ICalibrationService _calService;
        public CalibrationTabPanel(IUnityContainer container)
        {
            this.InitializeComponent();

            var thisApp = container.Resolve<IApplicationService>();
            var instrument = container.Resolve<IMercuryInstrument>();

            // The setup tab depends on type first: StandardTGA, TMA, DMA and UDMA take this
            // branch, and every other type falls to the else branch.
            if (instrument.GetInstrumentType == MercuryInstrumentTypes.StandardTGA ||
                instrument.GetInstrumentType == MercuryInstrumentTypes.TMA ||
                instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA)
            {
                // Within those four types the setup tab is hidden for a TMA or for model
                // STDDSCUSB13_1000C. For example, a DMA of any other model keeps the tab under the
                // Temperature header.
                if (instrument.Cortex.Model == MercuryInstrumentModels.STDDSCUSB13_1000C || instrument.GetInstrumentType == MercuryInstrumentTypes.TMA)
                {
                    CalSetupTabItem.Visibility = Visibility.Collapsed;
                }
                else
                {
                    CalSetupTabHeaderText.Text = CalroVex.ThermalResources.Properties.Resources.Temperature;
                }
            }
            else
            {
                // Any other instrument type keeps the tab under the CalibrationSetup header.
                CalSetupTabHeaderText.Text = CalroVex.ThermalResources.Properties.Resources.CalibrationSetup;
            }

            // The user-level enum is compared by order. TAService and every level ordered below it
            // see the Service and Mfg tabs, and levels ordered above it do not.
            Service.Visibility = (thisApp.UserLevel <= ApplicationUserLevel.TAService) ? Visibility.Visible : Visibility.Collapsed;
            Mfg.Visibility = (thisApp.UserLevel <= ApplicationUserLevel.TAService) ? Visibility.Visible : Visibility.Collapsed;

            HumidityVerifTab.Visibility = instrument.GetInstrumentType == MercuryInstrumentTypes.TMA  && instrument.IsConnected ? Visibility.Visible : Visibility.Collapsed;


            // From here on, every tab except DtaCalItem needs a connected instrument, so with none
            // connected all of them are collapsed whatever the type.
            WeightCal.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.StandardTGA ||
                instrument.GetInstrumentType == MercuryInstrumentTypes.QStandardTGAandDTAModelA4 ||
                instrument.GetInstrumentType == MercuryInstrumentTypes.TMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            PhaseCalTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                                   instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            ComplianceTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                                   instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            CTECalTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                                   instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            // This tab is narrower than the DMA tabs around it: only a connected DMA of model
            // DMA_3200 shows it, and a UDMA never does.
            MTMACTECalTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA) && instrument.IsConnected && instrument.Cortex.Model == MercuryInstrumentModels.DMA_3200) ?
                Visibility.Visible : Visibility.Collapsed;
            ForceCalTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                                   instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            ProbeCalTab.Visibility = ((instrument.GetInstrumentType == MercuryInstrumentTypes.DMA ||
                                   instrument.GetInstrumentType == MercuryInstrumentTypes.UDMA) && instrument.IsConnected) ? Visibility.Visible : Visibility.Collapsed;
            RoomTemp.Visibility = instrument.GetInstrumentType == MercuryInstrumentTypes.QStandardTGAandDTAModelA4 && instrument.IsConnected ? Visibility.Visible : Visibility.Collapsed;
            // A Debug user level lets this tab show without a connection, but the instrument must
            // still be a StandardTGA with DTA enabled. For example, a disconnected StandardTGA
            // with DTA enabled shows the tab only at Debug level.
            DtaCalItem.Visibility = (instrument.GetInstrumentType == MercuryInstrumentTypes.StandardTGA &&
                                    ((instrument.IsConnected || thisApp.UserLevel == ApplicationUserLevel.Debug) && instrument.Cortex.IsDtaEnabled)) ?
                                    Visibility.Visible : Visibility.Collapsed;

            CalService = container.Resolve<ICalibrationService>();

            // The handler matches the property by its string name and reads SelectedCalTab from
            // sender rather than from CalService. When the tab becomes ForceCalibration, it clears
            // the selection on Service, Mfg, CalDataTabItem and ForceCalTab.
            CalService.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "SelectedCalTab" && sender is ICalibrationService &&
                    (sender as ICalibrationService).SelectedCalTab == SelectedCalibrationTab.ForceCalibration)
                {
                    Service.IsSelected = false;
                    Mfg.IsSelected = false;
                    CalDataTabItem.IsSelected = false;
                    ForceCalTab.IsSelected = false;
                }
            };
        }

        public ICalibrationService CalService
        {
            get => this._calService;
            // Raises PropertyChanged on every assignment, even when the same service is set again.
            set
            {
                this._calService = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name, so the CalService setter reports
        /// "CalService". Copying the event to a local keeps the null check and the call on the same
        /// delegate list.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
