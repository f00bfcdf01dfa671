/*
 * Lists only tests whose status is Incomplete and offers a reset command that removes them. The
 * reset logs the button press, asks the model for the tests under the incomplete filter and
 * removes that list. When the model reports IncompleteStatus, the view is refreshed on the
 * dispatcher thread so the status filter is applied again.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    internal class IncompleteViewModel : BaseTestViewModel, IIncompleteViewModel
    {
        public IncompleteViewModel(IMercuryInstrument instrumentService, INotificationService notificationService)
        {
            InstrumentService = instrumentService ?? throw new ArgumentNullException(nameof(instrumentService));
            NotificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            ResetCommand = new StrongDelegateCommand<object>(OnResetCommand);
        }

        protected override bool OnFilter(ITest test)
        {
            return test.Status == MercuryTestStatus.Incomplete;
        }

        protected void OnResetCommand(object obj)
        {
            NotificationService.LogInfoMessage(2027,
                $"{Resources.ResetSequence} {Resources.ButtonPressed} {Resources.OnThe} {Resources.IncompleteQueue}",
                false);

            // Removal goes by the model's own incomplete filter, not by the rows currently shown
            // in this view.
            var sel = Model.GetListFilteredTests(FilterType.IncompleteTests);
            Model.RemoveTest(sel);
        }

        public IMercuryInstrument InstrumentService { get; protected set; }

        public INotificationService NotificationService { get; protected set; }

        public ICommand ResetCommand { get; set; }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A status change on an existing item does not change the collection, so Refresh is
            // needed to re-run OnFilter and move the test in or out of this list.
            if (e.PropertyName == "IncompleteStatus")
            {
                // Dispatcher.Invoke blocks the calling thread until the refresh has run on the UI
                // thread.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(() => { Tests.View.Refresh(); });
                }
                else
                {
                    Tests.View.Refresh();
                }
            }

            base.Model_OnPropertyChanged(sender, e);
        }
    }
}
