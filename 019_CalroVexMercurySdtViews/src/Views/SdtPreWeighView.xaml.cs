/*
 * Lays out one clickable pan button per cell of TrayButtonGrid and lets the user toggle which
 * pre-weigh pans are selected. OnLoaded subscribes to the cortex's property changes and rebuilds
 * the buttons, binding each one to a PreWeighPans entry by its cell's row-major position. A later
 * SamplingMode change swaps every button's template between the dual and single sample variants,
 * and SdtTareView_OnUnloaded removes the subscription. A click toggles IsSelected on the model pan
 * and rebinds the button so its template redraws.
 */
namespace CalroVex.MercurySdtViews.Views
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CalroVex.InstrumentMercurySdt;
    using CalroVex.InstrumentMercurySdt.Nodes;
    using CalroVex.InstrumentMercuryTypesSdt.Statuses;
    using CalroVex.Common.PrismUtility;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.MercurySdtViewModels.ViewModels;
    using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

    /// <summary>
    /// SDT PreWeigh View
    /// </summary>
    internal partial class SdtPreWeighView : View<IPreWeighViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SdtPreWeighView" /> class.
        /// </summary>
        public SdtPreWeighView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The OnLoaded event handler for the view.
        /// </summary>
        /// <param name="sender">Callback</param>
        /// <param name="e">Callback values</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((INotifyPropertyChanged)this.ViewModel.SdtInstrument.Cortex).PropertyChanged += this.CortexOnPropertyChanged;

            // Cells are numbered row by row from 1. With 2 rows and 4 columns, the cell at row 1,
            // column 2 gets number 7 and binds PreWeighPans[6], so the list needs at least rows ×
            // columns entries or the indexer throws.
            int number = 0;
            // Existing buttons are cleared first because Loaded can fire more than once for the
            // same view, and each pass would otherwise add another full set.
            this.TrayButtonGrid.Children.Clear();
            for (int row = 0; row < this.TrayButtonGrid.RowDefinitions.Count; row++)
            {
                // Build the given number of column
                for (int count = 0; count < this.TrayButtonGrid.ColumnDefinitions.Count; count++)
                {
                    number++;

                    UserControl cntrl = new UserControl();
                    // The template key follows the current SamplingMode, and UpdateTextOnButton
                    // makes the same choice again when the mode changes later.
                    DataTemplate dataTemplate = (((ISDTCortex)this.ViewModel.SdtInstrument.Cortex).SamplingMode == SampleModeEnum.Dual) ?
                        this.FindResource("MercurySdtPanDualSampleButton") as DataTemplate :
                        this.FindResource("MercurySdtPanSingleSampleButton") as DataTemplate;
                    cntrl.ContentTemplate = dataTemplate;
                    cntrl.DataContext = ((CalroVex.InstrumentMercurySdt.Nodes.Transducer.ISDTTransducer)this.ViewModel.Model.InstrumentService.Transducer).PreWeigh.PreWeighPans[number - 1];

                    if (cntrl.DataContext is IPreWeighPan pan)
                    {
                        cntrl.Name = $"PanNumber{pan.TrayNumber}";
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

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "SamplingMode")
            {
                this.UpdateTextOnButton();
            }
        }

        /// <summary>
        /// Only the template is replaced; each button keeps its DataContext and grid position.
        /// Every child of TrayButtonGrid is cast to UserControl, so the grid must hold only the
        /// buttons built in OnLoaded.
        /// </summary>
        private void UpdateTextOnButton()
        {
            DataTemplate dataTemplate = (((ISDTCortex)this.ViewModel.SdtInstrument.Cortex).SamplingMode == SampleModeEnum.Dual) ?
                this.FindResource("MercurySdtPanDualSampleButton") as DataTemplate :
                this.FindResource("MercurySdtPanSingleSampleButton") as DataTemplate;

            foreach (object cntrlObj in this.TrayButtonGrid.Children)
            {
                UserControl cntrl = (UserControl)cntrlObj;
                cntrl.ContentTemplate = dataTemplate;
            }
        }

        /// <summary>
        /// Event for Left Mouse Button down
        /// </summary>
        /// <param name="sender">Callback</param>
        /// <param name="mouseButtonEventArgs">Callback values</param>
        private void CntrlOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (sender is UserControl cntrl)
            {
                if (!(cntrl.DataContext is IPreWeighPan pan))
                {
                    return;
                }

                // In single sample mode, a click is ignored when the matching Tray entry sits at
                // the Reference sensor position. Tray must contain an entry with the pan's
                // TrayNumber, because the FirstOrDefault result is used without a null check.
                if (((ISDTCortex)this.ViewModel.Model.InstrumentService.Cortex).SamplingMode == SampleModeEnum.Single && this.ViewModel.Model.Tray.FirstOrDefault(x => x.PanNumber == pan.TrayNumber).SensorPosition == MercurySensorLocation.Reference)
                {
                    return;
                }

                //// toggle the pan
                IPreWeighPan selectedPan = ((CalroVex.InstrumentMercurySdt.Nodes.Transducer.ISDTTransducer)this.ViewModel.Model.InstrumentService.Transducer).PreWeigh.PreWeighPans.Find(trayPan => trayPan.TrayNumber == pan.TrayNumber);
                // The selection flag is changed on the pan found in PreWeighPans by TrayNumber, so
                // the change lives in the model rather than in the button.
                selectedPan.IsSelected = !selectedPan.IsSelected;

                //// ui update
                object tag = cntrl.DataContext;
                // Clearing and then restoring the same DataContext object forces the template's
                // bindings to re-evaluate; assigning the unchanged reference alone would raise no
                // change.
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
                // Editing starts as soon as a cell itself receives focus. Because of the exact
                // type check, focus landing on an element inside a cell does not qualify.
                grd.BeginEdit(e);
            }
        }

        /// <summary>
        /// Detaches the handler added in OnLoaded so the cortex no longer holds a reference to this
        /// view or calls into it after unload.
        /// </summary>
        private void SdtTareView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((INotifyPropertyChanged)this.ViewModel.SdtInstrument.Cortex).PropertyChanged -= this.CortexOnPropertyChanged;
        }
    }
}
