/*
 * Declares status bar item kinds and positions, a host that creates items, and label and progress
 * interfaces sharing visibility, enablement, a WinForms ContextMenu and add or remove by position.
 */
using System.Windows.Forms;

namespace CalroVex.Utils
{
  /// <summary>
  /// Only two values exist: every alias equals Label (0) or Progress (1).
  /// </summary>
  public enum StatusBarItem
  {
    Label = 0,
    Progress = 1,
    StatusBarLabel = Label,
    StatusLabel = Label,
    ProgressBar = Progress,
    StbLabel = Label,
  }

  /// <summary>
  /// Only two values exist: right, Extended, Middle and StatusBarItemCenter equal Right (1), all
  /// other names equal Left (0), so code cannot tell Middle from Right.
  /// </summary>
  public enum StatusBarPosition
  {
    Left = 0,
    Right = 1,
    left = Left,
    right = Right,
    // Members the main program's callers use.
    Extended = Right,
    Main = Left,
    Middle = Right,
    StatusBarItemBegin = Left,
    StatusBarItemCenter = Middle,
  }

  public interface IStatusBarHost
  {
    /// <summary>
    /// The result is typed object, so callers must cast it before use.
    /// </summary>
    object CreateNewStatusBarItem(StatusBarItem itemType);
  }

  public interface IStatusBarItem
  {
    bool Visible { get; set; }
    bool Enabled { get; set; }
    void Add(StatusBarPosition position);
    void Remove();
    ContextMenu ContextMenu { get; set; }
  }

  public interface IStatusBarLabel : IStatusBarItem
  {
    System.Drawing.Image Image { get; set; }
    string Text { get; set; }
    System.Drawing.Color ForeColor { get; set; }
    System.Drawing.Color TextColor { get; set; }

  }

  public interface IStatusBarProgress : IStatusBarItem
  {
    double PercentComplete { get; set; }
  }
}
