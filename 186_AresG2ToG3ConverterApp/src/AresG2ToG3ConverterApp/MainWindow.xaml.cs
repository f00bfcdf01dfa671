using System.Windows;
using AresG2ToG3ConverterApp.ViewModels;

namespace AresG2ToG3ConverterApp
{
    /// <summary>
    /// The converter's window: the source and destination browse sections, the convert command and
    /// the conversion output, bound to a MainWindowViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
        }
    }
}
