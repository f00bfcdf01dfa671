using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using DataGrid = System.Windows.Controls.DataGrid;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    ///     Interaction logic for DscTrayConfigView.xaml
    /// </summary>
    internal partial class DscTrayConfigView : View<ITrayConfigViewModel>
    {
        /// <summary>
        /// Hosts the DSC tray setup page: a grid of pan buttons that toggle each pan between sample
        /// and reference, plus an editable data grid.
        /// </summary>
        public DscTrayConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on both show and hide; flags are refreshed first so that the save on hide records
        /// the latest validation state.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visibility changes can arrive off the UI thread, so tray access is marshalled to the
            // dispatcher when needed.
            if (Dispatcher.CheckAccess())
            {
                //To make sure the validation messages reflate the current status
                foreach (IThermalPan thermalPan in ViewModel.Model.Tray)
                {
                    thermalPan.RefreshValidationFlags();
                }
            }
            else
            {
                Dispatcher.Invoke(
                    () =>
                    {
                        foreach (IThermalPan thermalPan in ViewModel.Model.Tray)
                        {
                            thermalPan.RefreshValidationFlags();
                        }
                    });
            }

            // Saving happens only when the page is hidden, with an empty string as the second
            // argument.
            if (!IsVisible)
            {
                //Save the tray when closing the page
                //Bug 35709 - DSC Tray Flags: 'Not Set' standards with sensors in 'Reference' setting 
                ViewModel.Model.TriosPluginDelegate.SaveTray(ViewModel.Model.Tray, "");
            }
        }

        /// <summary>
        /// Builds one button per grid cell at load time, so the number of pans shown follows the
        /// row and column definitions in the XAML.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            int index = 0;
            //this is the panel section on the left with the buttons
            for (int row = 0; row < TrayButtonGrid.RowDefinitions.Count; row++)
            {
                for (int col = 0; col < TrayButtonGrid.ColumnDefinitions.Count; col++)
                {
                    // The index is incremented before use and the tray is read at index + 1, so
                    // the first button binds to Tray[2]; for a 2x3 grid the buttons cover Tray[2]
                    // to Tray[7]. The tray must hold at least rows*cols + 2 entries or the indexer
                    // will fail.
                    index++;
                    var userControl = new UserControl();
                    var dataTemplate = FindResource(@"MercuryPanButton") as DataTemplate;
                    userControl.ContentTemplate = dataTemplate;
                    //here it uses the array directly because the array is other than what's on the screen.
                    userControl.DataContext = ViewModel.Model.Tray[index + 1];
                    if (userControl.DataContext is IThermalPan panData)
                    {
                        // The name encodes the pan number so each button can be found by name.
                        userControl.Name = "PanNumber" + panData.PanNumber;
                    }

                    userControl.SetValue(Grid.ColumnProperty, col);
                    userControl.SetValue(Grid.RowProperty, row);
                    userControl.HorizontalAlignment = HorizontalAlignment.Center;
                    userControl.VerticalAlignment = VerticalAlignment.Center;
                    //select pan here
                    userControl.MouseLeftButtonDown +=
                        (o, args) =>
                        {
                            // Only a press toggles the position; each press flips it between
                            // Reference and Sample.
                            if (args.ButtonState != MouseButtonState.Pressed)
                            {
                                return;
                            }

                            if (o is UserControl control)
                            {
                                if (control.DataContext is IThermalPan clickedPan)
                                {
                                    clickedPan.SensorPosition = clickedPan.SensorPosition == MercurySensorLocation.Reference
                                        ? clickedPan.SensorPosition = MercurySensorLocation.Sample
                                        : clickedPan.SensorPosition = MercurySensorLocation.Reference;
                                }
                            }

                        };

                    TrayButtonGrid.Children.Add(userControl);
                }
            }
        }

        /// <summary>
        /// Puts a cell into edit mode as soon as it gets focus, so that a single click or tab is
        /// enough to start typing.
        /// </summary>
        private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                // Starts the Edit on the row;
                DataGrid grd = sender as DataGrid;
                // BeginEdit runs before the child lookup, because the editing template's controls
                // exist only after edit mode begins.
                grd.BeginEdit(e);
                var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
                control?.Focus();
                // Selecting all the text lets a new value replace the old one without clearing it
                // first.
                if (control is TextBox)
                {
                    (control as TextBox)?.SelectAll();
                }
            }
        }

        /// <summary>
        ///     the function on top is used when we need a focus on the first in a DataGridCell and there is only one dependency
        ///     child in that DataGridCell
        ///     but when there are multiple controls(e.g. both check box and textbox) we have to iterate down through each
        ///     dependency object one by one to reach
        ///     the textbox
        ///     https://docs.microsoft.com/en-us/dotnet/framework/wpf/advanced/reduce-the-load-when-using-virtualizingstackpanel-and-the-visual-tree
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="prop"></param>
        /// <returns></returns>
        private T GetFirstChildByType<T>(DependencyObject prop) where T : DependencyObject
        {
            // Depth-first search that returns the first match in child order, so in a cell holding
            // both a check box and a text box the control found first in the visual tree wins.
            // Returns null when nothing matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(prop); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(prop, i);

                if (child != null)
                {
                    T found = child is T dependencyObject ? dependencyObject : GetFirstChildByType<T>(child);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return default;
        }
    }
}
