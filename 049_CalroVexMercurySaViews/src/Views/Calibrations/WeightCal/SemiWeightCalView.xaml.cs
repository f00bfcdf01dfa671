using CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercurySaViews.Views.Calibrations.WeightCal
{
    /// <summary>
    /// Interaction logic for SemiWeightCalView.xaml
    /// </summary>
    internal partial class SemiWeightCalView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SemiWeightCalView"/> class.
        /// </summary>
        public SemiWeightCalView()
            : base()
        {
            // Calls the base constructor explicitly, which has the same effect as leaving it out.
            this.InitializeComponent();
        }
    }
}
