/*
 * Shows the history date calendar. The view is built under the UI culture, and each selection
 * change goes to ViewModel.Dates. The calendar opens on the month before the current one.
 */
using System;

using CalroVex.AppCommonViewModels.ViewModel;
using CalroVex.MercuryCommonHistoryService;


using Infragistics;
using Infragistics.Persistence;

using Thread = System.Threading.Thread;
using StringSplitOptions = System.StringSplitOptions;
using System.Threading;
using System.Windows;
using Infragistics.Controls.Editors;


namespace CalroVex.AppCommonViews.Views {
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    internal partial class HistoryView : CalroVex.Common.PrismUtility.View<IHistoryViewModel> {

        public HistoryView() {
            var culture = Thread.CurrentThread.CurrentCulture;

            // The XAML is parsed with CurrentCulture set to the UI culture, and the old culture is
            // restored right after, so only InitializeComponent is affected.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
            InitializeComponent();
            Thread.CurrentThread.CurrentCulture = culture;

        }

        private void XamCalendar_SelectedDatesChanged(object sender, SelectedDatesChangedEventArgs e) {
            ViewModel.Dates = (sender as XamCalendar).SelectedDates;
        }

        private void XamCalendar_Loaded(object sender, RoutedEventArgs e) {
            DateTime today = DateTime.Today;
            int memoryMonth = today.Month - 1;
            // In January, Month - 1 is 0, so the calendar opens on December 1 of the previous
            // year.
            int memoryYear = memoryMonth <= 0 ? today.Year - 1 : today.Year;
            memoryMonth = memoryMonth <= 0 ? 12 : memoryMonth;
            (sender as XamCalendar).ReferenceDate = new DateTime(memoryYear, memoryMonth, 1);
        }
    }
}
