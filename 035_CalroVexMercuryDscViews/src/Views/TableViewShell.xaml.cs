/*
 * Code-behind for the table shell view; the constructor only builds its XAML-defined content, with
 * no typed view model.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for TableViewShell.xaml
    /// </summary>
    internal partial class TableViewShell : View
    {
        public TableViewShell()
        {
            InitializeComponent();
        }
    }
}
