/*
 * Code-behind for a scheduling add view typed to ISchedulingAddViewModel. DismissPopup forwards
 * its routed event to the view model, which is asked to close the dialog.
 */
namespace CalroVex.MercuryCommonViews.Views
{
    using System.Windows;
    using CalroVex.Common.PrismUtility;
    using CalroVex.MercuryCommonViewModels.ViewModel.Scheduling;

    /// <summary>
    /// Interaction logic for view.
    /// </summary>
    public partial class ScheduleAddView : View<ISchedulingAddViewModel>
    {
        public ScheduleAddView()
        {
            this.InitializeComponent();
        }

        private void DismissPopup(object sender, RoutedEventArgs e)
        {
            this.ViewModel.RequestCloseDialog();
        }
    }
}
