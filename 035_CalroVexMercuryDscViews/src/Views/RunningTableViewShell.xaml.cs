/*
 * Code-behind for the running-table shell view; the constructor only builds its XAML-defined
 * content, with no typed view model.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for RunningTableViewShell.xaml
    /// </summary>
    internal partial class RunningTableViewShell : View
    {
        public RunningTableViewShell()
        {
            InitializeComponent();
        }
    }
}
