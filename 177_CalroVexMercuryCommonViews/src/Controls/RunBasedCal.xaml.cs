/*
 * A view over ITest whose layout comes from its XAML, and the constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViews.Controls
{
    // Interaction logic for RunBasedCal.xaml
    public partial class RunBasedCal : View<ITest>
    {
        public RunBasedCal ()
        {
            InitializeComponent();
        }
    }
}
