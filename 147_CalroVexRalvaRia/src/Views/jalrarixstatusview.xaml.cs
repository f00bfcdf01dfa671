using System.Windows;
using System.Windows.Forms.Integration;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    ///     Interaction logic for JalraRixStatusView.xaml
    /// </summary>
    public partial class JalraRixStatusView : View<IRuboTgaStatusViewModel>
    {

        #region Public Constructors

        public JalraRixStatusView()
        {
            InitializeComponent();
        }
        #endregion
        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The progress control is a Windows Forms control, so it needs a WindowsFormsHost to
            // appear in WPF. Each Loaded adds a new host to the grid.
            var host = new WindowsFormsHost
            {
                Child = ViewModel.Progress,
            };

            this.ProgressGrid.Children.Add(host);
        }
        #endregion
    }
}
