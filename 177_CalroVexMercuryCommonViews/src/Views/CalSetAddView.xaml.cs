/*
 * Code-behind for a view typed to ICalSetAddViewModel through the View base class; its constructor
 * only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace CalroVex.MercuryCommonViews.Views
{
    using System.Windows;
    using CalroVex.Common.PrismUtility;
    using CalroVex.MercuryCommonViewModels.ViewModel;

    /// <summary>
    /// Interaction logic for view.
    /// </summary>
    public partial class CalSetAddView : View<ICalSetAddViewModel>
    {
        public CalSetAddView()
        {
            this.InitializeComponent();
        }


    }
}
