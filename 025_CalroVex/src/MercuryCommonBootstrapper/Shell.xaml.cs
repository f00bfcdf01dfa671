using System.Windows.Controls;

namespace CalroVex.MercuryCommonBootstrapper
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : UserControl
    {
        public Shell()
        {
            this.InitializeComponent();
        }
    }
}
