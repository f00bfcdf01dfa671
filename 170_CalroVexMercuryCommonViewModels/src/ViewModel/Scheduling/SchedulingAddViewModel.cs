/*
 * A dialog view model over the scheduling service. Its constructor stores the injected application
 * service and gets a notification service and a Mercury instrument through Resolve. The instrument
 * is exposed as a property that raises change notifications. RequestCloseDialog closes the dialog
 * with a null result, and the open and close hooks only pass through to the base class.
 */
using Prism.Services.Dialogs;
using System.Windows.Forms;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel.Scheduling
{
  public class SchedulingAddViewModel : DialogAwareViewModel<ISchedulingService>, ISchedulingAddViewModel
  {
    private INotificationService _notificationService;
    private readonly IApplicationService _applicationService;
    private IMercuryInstrument _instrumentService;

    public IMercuryInstrument InstrumentService
    {
      get => _instrumentService;
      set
      {
        _instrumentService = value;
        RaisePropertyChanged("InstrumentService");
      }
    }

    public void RequestCloseDialog()
    {
      this.RaiseRequestClose((IDialogResult)null);
    }

    public SchedulingAddViewModel(IApplicationService appService)
    {
      _applicationService = appService;
      _notificationService = Resolve<INotificationService>();
      // This assigns through the property rather than the field, so a PropertyChanged for
      // InstrumentService is already raised during construction.
      InstrumentService = Resolve<IMercuryInstrument>();
    }

    public override void OnDialogOpened(IDialogParameters parameters)
    {

      base.OnDialogOpened(parameters);
    }

    public override void OnDialogClosed()
    {
      base.OnDialogClosed();
    }
  }
}
