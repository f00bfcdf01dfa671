/*
 * Code-behind for the incomplete-items list, which keeps the list's selection and expander in step
 * with the model's FilterType. On Loaded it subscribes to change notifications from both the model
 * and the view model, and it unsubscribes on Unloaded. When the item count rises from zero, the
 * expander opens. When the filter moves away from Incomplete, the list selection is cleared on the
 * UI thread. Focusing or clicking a non-empty list switches the filter to Incomplete, and a click
 * also selects the last item and notifies the model.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Regions;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    // ReSharper disable once UnusedType.Global
    internal partial class AbortedView:View<IIncompleteViewModel>   
    {
        /// <summary>
        /// ItemCount seen at the previous view-model change. The expander is forced open only on a
        /// rise from zero, so 0 to 3 opens it but 3 to 4 leaves a user-collapsed expander alone.
        /// </summary>
        private int _lastCount;
        public AbortedView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached on every Loaded event and detached on Unloaded.
            this.ViewModel.Model.PropertyChanged -= ModelOnPropertyChanged;
            // Removing before adding keeps one subscription when Loaded fires again.
            this.ViewModel.Model.PropertyChanged += ModelOnPropertyChanged;
     
            this.ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            this.ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            // Same remove-then-add pattern, so repeated loads attach a single Unloaded handler.
            this.Unloaded -= OnUnloaded;
            this.Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Model.PropertyChanged -= ModelOnPropertyChanged;
            this.ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object o, PropertyChangedEventArgs args)
        {
                // Runs for any view-model property change, not only ItemCount. The count is read
                // from the sender, while _lastCount is stored from ViewModel.
                if ((o as BaseTestViewModel).ItemCount > 0)
                {
                    if (_lastCount == 0)
                    {
                        this.IncompleteExpander.IsExpanded = true;
                    }
                }
                _lastCount = ViewModel.ItemCount;

        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CalroVex.MercuryCommonTestService.IQueueInfo.FilterType))
            {
                if ((sender as CalroVex.MercuryCommonTestService.IQueueInfo).FilterType != FilterType.Incomplete)
                {
                    // Model notifications may arrive off the UI thread, so the clear runs directly
                    // only when the dispatcher owns this thread and otherwise waits on a
                    // synchronous Invoke.
                    if (listView1.Dispatcher.CheckAccess())
                    {
                        listView1.UnselectAll();
                    }
                    else
                    {
                        listView1.Dispatcher.Invoke(() => { listView1.UnselectAll(); });
                    }
                }
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // An empty list never takes over the filter.
            if (!listView1.HasItems)
            {
                return;
            }
            if (this.ViewModel.Model.FilterType != FilterType.Incomplete)
            {
                this.ViewModel.Model.FilterType = FilterType.Incomplete;
                Trace.WriteLine("Incomplete View in Focus");
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs routedEventArgs)
        {
            if (!listView1.HasItems)
            {
                return;
            }
            if (this.ViewModel.Model.FilterType != FilterType.Incomplete)
            {
                this.ViewModel.Model.FilterType = FilterType.Incomplete;
                Trace.WriteLine("Design View in Focus");
            }

            // HasItems above guarantees Count is at least 1, so the index is non-negative.
            // NotifyCurrent runs after the selection is made.
            listView1.SelectedItem = listView1.Items[listView1.Items.Count - 1];
            this.ViewModel.Model.NotifyCurrent();


        }
    }
}
