using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Utils
{
  /// <summary>
  /// Interface contains CCM Notification methods.
  /// </summary>
  public interface INotifyable2
  {
    /// <summary>
    /// Shows notifciation dialog, the application flow stops
    /// until notification is accepted.
    /// MUST NOT be called from background thread!!!
    /// </summary>
    void NotifyDialog(NotificationLevel level, UInt16 notificationCode, string message,
                           Exception e = null, bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false,
                           List<UInt16> clearingCodes = null);

    /// <summary>
    /// Takes the same arguments as NotifyDialog; per its summary, it must not be called from a
    /// background thread.
    /// </summary>
    void NotifyDialogWithRequest(NotificationLevel level, UInt16 notificationCode, string message, Exception e = null,
                                      bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false,
                                      List<ushort> clearingCodes = null);

    /// <summary>
    /// Logs the notification without blocking, and can optionally bring the notification control
    /// into view.
    /// </summary>
    void NotifyNoDialog(NotificationLevel level, UInt16 notificationCode, string message,
                             Exception e = null, bool ensureControlVisible = false);

    /// <summary>
    /// Shows a notify only when in a Debug build
    /// </summary>
    void NotifyNoDialogDebug(string message, Exception e = null, bool ensureControlVisible = false);

    /// <summary>
    /// While this is true, CloseDialog dismisses the dialog that is currently open.
    /// </summary>
    bool NotificationDialogDisplayed { get; }
    void CloseDialog();

    /// <summary>
    /// Moves through the recorded notifications; ShowPrevious steps back.
    /// </summary>
    void ShowNext();

    void ShowPrevious();
  }
}
