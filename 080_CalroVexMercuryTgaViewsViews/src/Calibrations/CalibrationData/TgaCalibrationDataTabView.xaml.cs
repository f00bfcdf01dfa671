using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// The view for a single module that has calibrations (modulated/standard tga, dta, furnace)
    /// </summary>
    internal partial class TgaCalibrationDataTabView
    {
        /// <summary>
		/// Ctor
		/// </summary>
        public TgaCalibrationDataTabView()
        {
            // Layout and bindings come only from the XAML; this view adds no behaviour of its own.
            InitializeComponent();
        }
    }
}
