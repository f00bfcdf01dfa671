using System.Windows;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using Microsoft.Win32;
using System.Windows.Controls;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    /// Interaction logic for JalraRixFormView.xaml
    /// </summary>
    internal partial class JalraRixFormView : Common.PrismUtility.View<IFormViewModel>
    {
        /// <summary>
        /// Makes the validation refresh in OnLoaded run only on the first load, because Loaded can
        /// fire again whenever the view is re-attached.
        /// </summary>
        private bool _seenOnce = false;

        public JalraRixFormView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // we need to cancel any edits to current as we always want to
            // load the parameters from current every time
            object dataContext = DataContext;
            // Clearing and restoring the DataContext rebinds every control, so pending edits are
            // dropped and the values are read again from Current.
            DataContext = null;
            DataContext = dataContext;
        }

        private void OnLoadButton(object sender, RoutedEventArgs e)
        {
            // create a Open File Dialog to get the file
            OpenFileDialog dlg = new OpenFileDialog();

            // declare an extension for routine files
            dlg.DefaultExt = ".tprc";
            dlg.Filter = "Procedure Files (.tprc)|*.tprc";

            // show the dialog
            bool? result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true means a file was chosen,
            // so cancel or null leaves the procedure as it is.
            if (result == true)
            {
                ViewModel.Model.LoadProcedure(dlg.FileName);
            }
        }

        private void OnSaveButton(object sender, RoutedEventArgs e)
        {
            // create a Save File Dialog to get the file
            SaveFileDialog dlg = new SaveFileDialog();

            // declare an extension for routine files
            dlg.FileName = "Procedure";
            dlg.DefaultExt = ".tprc";
            dlg.Filter = "Procedure files (.tprc)|*.tprc";

            // show the dialog
            bool? result = dlg.ShowDialog();

            // determine if the user clicked OK
            if (result == true)
            {
                ViewModel.Model.SaveProcedure(dlg.FileName);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_seenOnce)
            {
                return;
            }
            _seenOnce = true;

            // Current may be null before any test exists, so the validation flags are only
            // refreshed when it is set.
            if (ViewModel.Model.Current != null)
            {
                ViewModel.Model.Current.RefreshValidationFlags();
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.NotifyCurrent();
        }
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire during InitializeComponent, before the ViewModel is
            // available, hence the null check.
            if (ViewModel != null)
            {
                ViewModel.Model.NotifyCurrent();
            }
        }
    }
}
