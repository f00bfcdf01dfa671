/*
 * A view over ITest whose content is defined in XAML, and the constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViews.Controls
{
    // Interaction logic for RunBasedCalResultFile.xaml
    public partial class RunBasedCalResultFile : View<ITest>
    {
        public RunBasedCalResultFile()
        {
            InitializeComponent();
        }
    }
}
