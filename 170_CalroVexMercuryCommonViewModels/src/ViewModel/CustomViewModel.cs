/*
 * Exposes one command that toggles editing of the current segment collection on the test service
 * model. The first press starts an edit, and the next press validates the current procedure before
 * applying the edit. Each press logs the button and notifies listeners of the current test.
 */
using System.Windows.Input;
using Prism.Mvvm;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    internal class CustomViewModel : ViewModel<ITestService>, ICustomViewModel
    {
        private INotificationService _notificationService;

        public CustomViewModel()
        {
            EditCommand = new StrongDelegateCommand<object>(OnEdit, CanEdit);
            _notificationService = Resolve<INotificationService>();
        }

        public ICommand EditCommand { get; private set; }
        


        private void OnEdit(object arg)
        {
            if (Model.IsEditingSegments)
            {
                Model.Current.Procedure.Validate();
                // An invalid procedure returns here, so the model stays in edit mode and nothing
                // is logged, applied or notified.
                if (!Model.Current.Procedure.IsValid) return;
                _notificationService.LogDebugButtonPressMessage("Apply segment list button pressed");
                Model.ApplyEdit(SegmentCollection.Current);
                Model.NotifyCurrent();
            }
            else
            {
                _notificationService.LogDebugButtonPressMessage("Edit segment list button pressed");
                Model.BeginEdit(SegmentCollection.Current);
                Model.NotifyCurrent();
            }
        }

        private bool CanEdit(object arg)
        {
            return true;
        }
    }
}
