/*
 * Main wizard window that starts on the fifth tab, because SelectedIndex is zero-based, and is
 * dragged when Window_MouseDown receives a left-button press.
 */
using System.Windows;
using System.Windows.Input;

namespace CalroVex.BootstrapperUI.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
            tabControl.SelectedIndex = 4;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
