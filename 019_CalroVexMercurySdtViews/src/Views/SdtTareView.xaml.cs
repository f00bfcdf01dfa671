/*
 * Builds one pan button per cell of TrayButtonGrid and lets the user toggle which tray pans are
 * selected for tare. OnLoaded subscribes to the cortex's property changes and binds each button to
 * a Tray entry by its cell position. A SamplingMode change swaps the button template, and
 * unloading removes the subscription. Every visibility change refreshes validation flags on each
 * tray pan, and hiding the view also saves the tray.
 */
namespace CalroVex.MercurySdtViews.Views
{
    using System.Linq;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CalroVex.InstrumentMercurySdt;
    using CalroVex.InstrumentMercurySdt.Nodes;
    using CalroVex.Common.PrismUtility;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.MercurySdtViewModels.ViewModels;

    /// <summary>
    /// SdtTareView interaction logic
    /// </summary>
    internal partial class SdtTareView : View<ITareViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SdtTareView" /> class.
        /// </summary>
        public SdtTareView()
        {
            this.InitializeComponent();
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "SamplingMode")
            {
                this.UpdateTextOnButton();
            }
        }

        private void UpdateTextOnButton()
        {
            // These template keys differ from the ones the pre-weigh view uses, and FindResource
            // throws if a key cannot be found.
            DataTemplate dataTemplate = (((ISDTCortex)this.ViewModel.SdtInstrument.Cortex).SamplingMode == SampleModeEnum.Dual) ?
                this.FindResource("MercurySdtPanButtonDualSample") as DataTemplate :
                this.FindResource("MercurySdtPanButtonSingleSample") as DataTemplate;

            foreach (object cntrlObj in this.TrayButtonGrid.Children)
            {
                UserControl cntrl = (UserControl)cntrlObj;
                cntrl.ContentTemplate = dataTemplate;
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Flags are refreshed both when the view is shown and when it is hidden; only hiding
            // goes on to save the tray, passing an empty string as the second argument.
            foreach (IThermalPan pan in this.ViewModel.Model.Tray)
            {
                pan.RefreshValidationFlags();
            }

            if (this.IsVisible == false)
            {
                this.ViewModel.Model.TriosPluginDelegate.SaveTray(this.ViewModel.Model.Tray, string.Empty);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((INotifyPropertyChanged)this.ViewModel.SdtInstrument.Cortex).PropertyChanged += this.CortexOnPropertyChanged;

            this.TrayButtonGrid.Children.Clear();
            int number = 0;
            for (int row = 0; row < this.TrayButtonGrid.RowDefinitions.Count; row++)
            {
                // Build the given number of column
                for (int count = 0; count < this.TrayButtonGrid.ColumnDefinitions.Count; count++)
                {
                    number++;

                    UserControl cntrl = new UserControl();
                    DataTemplate dataTemplate = (((ISDTCortex)this.ViewModel.SdtInstrument.Cortex).SamplingMode == SampleModeEnum.Dual) ?
                        this.FindResource("MercurySdtPanButtonDualSample") as DataTemplate :
                        this.FindResource("MercurySdtPanButtonSingleSample") as DataTemplate;
                    cntrl.ContentTemplate = dataTemplate;
                    // Cell number n binds Tray[n + 1], so the first cell shows Tray[2] and 8 cells
                    // show Tray[2] through Tray[9]. Tray therefore needs at least rows × columns +
                    // 2 entries. An entry that is not an ITareablePan leaves its button with a
                    // null DataContext, no name, and clicks that return early.
                    cntrl.DataContext = this.ViewModel.Model.Tray[number + 1] as ITareablePan;

                    if (cntrl.DataContext is ITareablePan pan)
                    {
                        cntrl.Name = $"PanNumber{pan.PanNumber}";
                    }

                    cntrl.SetValue(Grid.ColumnProperty, count);
                    cntrl.SetValue(Grid.RowProperty, row);

                    cntrl.HorizontalAlignment = HorizontalAlignment.Center;
                    cntrl.Margin = new Thickness(-10, 0, 0, 0);
                    cntrl.VerticalAlignment = VerticalAlignment.Center;

                    cntrl.MouseLeftButtonDown += this.CntrlOnMouseLeftButtonDown;
                    this.TrayButtonGrid.Children.Add(cntrl);
                }
            }
        }

        private void CntrlOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (sender is UserControl cntrl)
            {
                // The clicked button's pan is looked up again in Tray by PanNumber, and the
                // SelectedForTare flag on that model object is flipped.
                if (!(cntrl.DataContext is ITareablePan pan))
                {
                    return;
                }

                //// set the tray
                ITareablePan tarePan = this.ViewModel.Model.Tray.Find(trayPan => trayPan.PanNumber == pan.PanNumber) as ITareablePan;
                (tarePan as ITareablePan).SelectedForTare = !(tarePan as ITareablePan).SelectedForTare;

                ////update the view
                object tag = cntrl.DataContext;
                // Resetting DataContext to null and back to the same object makes the template
                // re-read the changed flag.
                cntrl.DataContext = null;
                cntrl.DataContext = tag;
            }
        }

        private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            //// Lookup for the source to be DataGridCell
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                //// Starts the Edit on the row;
                DataGrid grd = (DataGrid)sender;
                // Focus on a DataGridCell itself starts editing on that cell without a further
                // click.
                grd.BeginEdit(e);
            }
        }

        /// <summary>
        /// Detaches the handler added in OnLoaded so the cortex no longer holds a reference to this
        /// view after unload.
        /// </summary>
        private void SdtTareView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((INotifyPropertyChanged)this.ViewModel.SdtInstrument.Cortex).PropertyChanged -= this.CortexOnPropertyChanged;
        }
    }
}
