using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// The code-behind of the view for the curie calibration data tab
    /// </summary>
    internal partial class CurieCalDataView
	{
        /// <summary>
        /// Ctor
        /// </summary>
        public CurieCalDataView()
        {
            // The source file list and the calibration selection list are declared only in the
            // XAML.
            InitializeComponent();
        }
	}
}
