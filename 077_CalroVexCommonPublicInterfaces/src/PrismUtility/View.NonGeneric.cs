using System.Windows.Controls;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A view with no view model of its own: a shell whose DataContext is the one its parent gives it.
    /// </summary>
    public class View : UserControl
    {
    }
}
