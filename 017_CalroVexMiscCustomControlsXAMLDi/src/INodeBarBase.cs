/*
 * Contract for the bar drawn for a node. It covers the expand state and its click event, the title
 * control, the action button panel, enabled state and size, a pulse, a progress bar and a check
 * for whether dragging may start from a point.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface INodeBarBase
  {
    ExpandStates ExpandState { get; set; }
    event RoutedEventHandler ExpandClick;

    CNodeTitle NodeTitleControl { get; }

    StackPanel ActionButtonPanel { get; }

    bool Enabled { get; set; }

    double Height { get; set; }

    double Width { get; set; }

    void DoPulse();

    void SetProgressBar(float percentComplete);

    bool SafeToDragFromPoint( Point pointOnNode );
  }
}
