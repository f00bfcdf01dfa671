using System.Windows.Controls;

namespace CalroVex.MercuryCommonBootstrapper
{
    /// <summary>
    /// Interaction logic for CalibrationPanel.xaml
    /// </summary>
    public partial class CalibrationPanel : UserControl
    {
        public CalibrationPanel()
        {
            this.InitializeComponent();
        }
    }
}
