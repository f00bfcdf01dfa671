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
        private WindowsFormsHost host;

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
            // appear in WPF. The host is added once and kept across later Loaded events.
            if (this.host != null)
            {
                return;
            }

            this.host = new WindowsFormsHost
            {
                Child = ViewModel.Progress,
            };

            this.ProgressGrid.Children.Add(this.host);
        }
        #endregion
    }
}
