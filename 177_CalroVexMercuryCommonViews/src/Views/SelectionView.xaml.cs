/*
 * Shows which selection button matches the view model's SelectedView by setting each button's Tag
 * to "Selected" or "Unselected". The first visibility change subscribes to SelectedView changes
 * and applies the current selection. Each later Loaded event clears the tags and reapplies the
 * selection. The seenOnce flag keeps the subscription to a single handler.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for SelectionView.xaml
    /// </summary>
    public partial class SelectionView : View<ISelectionViewModel>
    {
        /// <summary>
        /// Set on the first visibility change; it guards the one-time subscription and tells
        /// OnLoaded whether the selection has already been applied once.
        /// </summary>
        private bool seenOnce;

        public SelectionView()
        {
            InitializeComponent();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            GeneralButton.Tag = "Unselected";
            AutoSamplerButton.Tag = "Unselected";
            RunningMethodButton.Tag = "Unselected";
            EmptyButton.Tag = "Unselected";

            // Before the first visibility change the tags stay cleared, because that handler
            // applies the first selection.
            if (this.seenOnce)
            {
                UpdateButtonSelections(this.ViewModel.SelectedView);
            }
        }

        private void UpdateButtonSelections(string name)
        {
            GeneralButton.Tag = "Unselected";
            AutoSamplerButton.Tag = "Unselected";
            RunningMethodButton.Tag = "Unselected";

            // Both auto sampler view names mark the same button; any other name, including null,
            // leaves all three unselected. EmptyButton is reset only in OnLoaded.
            switch (name)
            {
                case "GeneralView":
                    GeneralButton.Tag = "Selected";
                    break;
                case "AutoSamplerView":
                case "MultiSampleAutoSamplerView":
                    AutoSamplerButton.Tag = "Selected";
                    break;
                case "RunningMethodView":
                    RunningMethodButton.Tag = "Selected";
                    break;
            }
        }

        private void GeneralButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SelectionView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.seenOnce)
            {
                return;
            }
            else
            {
                this.seenOnce = true;
            }

            // Reacts only to SelectedView changes raised by a SelectionViewModel.
            this.ViewModel.PropertyChanged += (snder, args) =>
                                              {
                                                  if (args.PropertyName != "SelectedView")
                                                  {
                                                      return;
                                                  }

                                                  if (!(snder is SelectionViewModel))
                                                  {
                                                      return;
                                                  }

                                                  UpdateButtonSelections((snder as SelectionViewModel).SelectedView);
                                              };

            UpdateButtonSelections(this.ViewModel.SelectedView);
        }
    }
}
