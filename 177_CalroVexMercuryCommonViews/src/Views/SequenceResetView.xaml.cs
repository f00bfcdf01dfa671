/*
 * Code-behind that only builds the XAML-defined sequence-reset content over its view model.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    // ReSharper disable once UnusedType.Global
    internal partial class SequenceResetView:View<ISequenceResetViewModel>
    {
        public SequenceResetView()
        {
            this.InitializeComponent();
        }
    }
}
