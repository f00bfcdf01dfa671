using System.Windows.Controls;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View Dta-specific <see cref="IAutoCalibrationTabViewModel"/>
    /// </summary>
    internal partial class DtaAutoCalView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DtaAutoCalView"/> class.
        /// </summary>
        public DtaAutoCalView()
        {
            // The pan type combo box is declared in XAML; this class adds no behaviour.
            InitializeComponent();
        }
    }
}
