namespace CalroVex.Utils
{
  /// <summary>
  /// Provides a mechanism for decentralized tool window creation and
  /// disposal management
  /// </summary>
  public interface IToolWindowProvider
  {
    // determines if the provider handles the specified tool window context.
    // does not imply that the tool window has been created or not
    // do not attempt to create a tool window unless this function returns
    // true for a corresponding tool window context

    bool HandlesToolWindow(string key);

    // Determines if the tool window should show on application start Within
    // the tool window host (mainapp) this means that the location has no
    // layout or that the "show" flag is set.
    bool ShouldRestoreToolWindow(string key);

    // create a new tool window and hook up the handlers. Return null
    // if this Tool Window Key is not created or handled here
    IDockCntrl CreateToolWindow(string key);

    // do a final check to determine if the control can be closed. this is
    // used to save state but not to hide the control.
    bool CanCloseToolWindow(IDockCntrl control);
  }
}
