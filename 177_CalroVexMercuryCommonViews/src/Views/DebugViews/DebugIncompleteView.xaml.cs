/*
 * Code-behind whose only work is loading the XAML-defined layout for a view bound to an
 * IIncompleteViewModel.
 */
namespace CalroVex.MercuryCommonViews.Views.DebugViews
{
    using System.CodeDom.Compiler;
    using Common.PrismUtility;
    using MercuryCommonViewModels.ViewModel;

    /// <summary>
    ///     Interaction logic for DebugIncompleteView.xaml
    /// </summary>
    internal partial class DebugIncompleteView : View<IIncompleteViewModel>
    {
        #region Constructor

        public DebugIncompleteView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
