/*
 * Code-behind for the scheduling tab, bound to an ISchedulingTabViewModel through the View base
 * class; the constructor only builds the XAML-declared content.
 */
using System.Windows.Controls;

using CalroVex.Common.PrismUtility;
using Controls = CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonViewModels.ViewModel.Scheduling;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for SchedulingTabView.xaml
    /// </summary>
    internal partial class SchedulingTabView : View<ISchedulingTabViewModel>
    {
        public SchedulingTabView()
        {
            InitializeComponent();
        }
    }
}
