/*
 * Declares the firmware upgrade contract over ITestService: an observable list of upgrade items,
 * flags for downgrade, errors and incompatibility, button visibility, enablement and text, and
 * begin and close commands.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IFirmwareUpgradeViewModel : IViewModel<ITestService>
    {
        ObservableCollection<IUpgradeItem> UpgradeItems { get; }
        bool ShowUpgradeButton { get; }
        bool EnableCloseButton { get; }
        bool IsDowngrade { get; }

        string CloseButtonText { get; }
        string InstallButtonText { get; }
        ICommand BeginUpgradeCommand { get; }
        ICommand CloseButtonPress { get; }
        bool HasErrors { get; }
        IMercuryInstrument InstrumentService { get; set; }
        /// <summary>
        /// Incompatible and InstrumentService are the only members with setters, and every other
        /// member is read-only.
        /// </summary>
        bool Incompatible { get; set; }
        IApplicationService ApplicationService { get; }
    }
}
