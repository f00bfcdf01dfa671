using System;
using System.Windows.Forms;

namespace CalroVex.Common.General.ModalDialogSentinel.WinForms
{
   /// <summary>
   /// This wrapper ties in the ModalDialogSentinel into WinForms dialogs.  This will
   /// ensure that only one such dialog can be open at a time.
   /// </summary>
   /// <typeparam name="TDialog">WinForms dialog type</typeparam>
   public sealed class DialogWrapper<TDialog> : IDisposable where TDialog : IDisposable
   {
      /// <summary>
      /// The wrapper owns this dialog: Dispose disposes it, so callers should not dispose it
      /// separately.
      /// </summary>
      private readonly TDialog _dialog;
      /// <summary>
      /// Receives the dialog and an owner window, which is null in the overloads that take no
      /// owner.
      /// </summary>
      private readonly Func<TDialog, IWin32Window, DialogResult> _showDialog;


      /// <summary>
      /// No argument is checked here; a null dialog or delegate only fails when a ShowDialog
      /// overload or Dispose is called.
      /// </summary>
      public DialogWrapper(TDialog dialog, Func<TDialog, IWin32Window, DialogResult> showDialog)
      {
         _dialog = dialog;
         _showDialog = showDialog;
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <typeparam name="TResult">result type that can be derived from the dialog result and dialog</typeparam>
      /// <param name="getShowDialogResult">derive a TResult from the dialog result</param>
      /// <param name="getNoShowDialogResult">provide a TResult when no dialog is to be shown</param>
      public (DialogResult dialogResult, TResult result) ShowDialog<TResult>(
         Func<DialogResult, TDialog, TResult> getShowDialogResult,
         Func<(DialogResult, TResult)> getNoShowDialogResult)
      {
         // The sentinel decides before anything touches the dialog; when it says no, the dialog is
         // never shown and getNoShowDialogResult alone supplies both tuple values.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            // Null owner is passed because this overload takes no owner window.
            var dialogResult = _showDialog.Invoke(_dialog, null);

            // The result callback runs after the modal call returns, so it can read values the
            // user entered in the dialog.
            return (
               dialogResult,
               getShowDialogResult.Invoke(dialogResult, _dialog));
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <param name="doSideEffectsAfterShowDialog">do side effects using result and dialog after showing the dialog, skipped if no dialog is shown</param>
      /// <param name="getNoShowDialogResult">provide a result when no dialog is to be shown</param>
      public DialogResult ShowDialog(
         Action<DialogResult, TDialog> doSideEffectsAfterShowDialog,
         Func<DialogResult> getNoShowDialogResult)
      {
         // When the sentinel refuses, doSideEffectsAfterShowDialog is skipped entirely, not called
         // with a substitute result.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            var dialogResult = _showDialog.Invoke(_dialog, null);

            doSideEffectsAfterShowDialog.Invoke(dialogResult, _dialog);

            return dialogResult;
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <typeparam name="TResult">result type that can be derived from the dialog result and dialog</typeparam>
      /// <param name="initializeDialog">dialog initialization functionality, only ran if dialog is shown in this context</param>
      /// <param name="getShowDialogResult">derive a TResult from the dialog result</param>
      /// <param name="getNoShowDialogResult">provide a TResult when no dialog is to be shown</param>
      public (DialogResult dialogResult, TResult result) ShowDialog<TResult>(
         Action<TDialog> initializeDialog,
         Func<DialogResult, TDialog, TResult> getShowDialogResult,
         Func<(DialogResult, TResult)> getNoShowDialogResult)
      {
         // Initialization sits inside the check so a refused dialog is left untouched by
         // initializeDialog.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            // Initialization must happen before showing, because the show call is modal and blocks
            // until the dialog closes.
            initializeDialog.Invoke(_dialog);

            var dialogResult = _showDialog.Invoke(_dialog, null);

            return (
               dialogResult,
               getShowDialogResult.Invoke(dialogResult, _dialog));
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <typeparam name="TResult">result type that can be derived from the dialog result and dialog</typeparam>
      /// <param name="owner">owner of the dialog (e.g. top-level win32 parent)</param>
      /// <param name="initializeDialog">dialog initialization functionality, only ran if dialog is shown in this context</param>
      /// <param name="getShowDialogResult">derive a TResult from the dialog result</param>
      /// <param name="getNoShowDialogResult">provide a TResult when no dialog is to be shown</param>
      public (DialogResult dialogResult, TResult result) ShowDialog<TResult>(
         IWin32Window owner,
         Action<TDialog> initializeDialog,
         Func<DialogResult, TDialog, TResult> getShowDialogResult,
         Func<(DialogResult, TResult)> getNoShowDialogResult)
      {
         // Same flow as the ownerless overload, but the given owner is passed through to the show
         // delegate.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            initializeDialog.Invoke(_dialog);

            var dialogResult = _showDialog.Invoke(_dialog, owner);

            return (
               dialogResult,
               getShowDialogResult.Invoke(dialogResult, _dialog));
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <typeparam name="TResult">result type that can be derived from the dialog result and dialog</typeparam>
      /// <param name="owner">owner of the dialog (e.g. top-level win32 parent)</param>
      /// <param name="getShowDialogResult">derive a TResult from the dialog result</param>
      /// <param name="getNoShowDialogResult">provide a TResult when no dialog is to be shown</param>
      public (DialogResult dialogResult, TResult result) ShowDialog<TResult>(
         IWin32Window owner,
         Func<DialogResult, TDialog, TResult> getShowDialogResult,
         Func<(DialogResult, TResult)> getNoShowDialogResult)
      {
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            var dialogResult = _showDialog.Invoke(_dialog, owner);

            return (
               dialogResult,
               getShowDialogResult.Invoke(dialogResult, _dialog));
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <param name="owner">owner of the dialog (e.g. top-level win32 parent)</param>
      /// <param name="initializeDialog">dialog initialization functionality, only ran if dialog is shown in this context</param>
      /// <param name="getNoShowDialogResult">provide a result when no dialog is to be shown</param>
      public DialogResult ShowDialog(
         IWin32Window owner,
         Action<TDialog> initializeDialog,
         Func<DialogResult> getNoShowDialogResult)
      {
         // No result callback here: the caller gets only the DialogResult, and the dialog stays
         // readable until Dispose.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            initializeDialog.Invoke(_dialog);

            return _showDialog.Invoke(_dialog, owner);
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Shows with an owner and no initialization; a refused dialog yields getNoShowDialogResult.
      /// </summary>
      public DialogResult ShowDialog(
         IWin32Window owner,
         Func<DialogResult> getNoShowDialogResult)
      {
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            return _showDialog.Invoke(_dialog, owner);
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <param name="initializeDialog">dialog initialization functionality, only ran if dialog is shown in this context</param>
      /// <param name="getDialogResult">get the result to return when no dialog is to be shown</param>
      public DialogResult ShowDialog(
         Action<TDialog> initializeDialog,
         Func<DialogResult> getDialogResult)
      {
         // Despite its name, getDialogResult is used only when the dialog is not shown.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            initializeDialog.Invoke(_dialog);

            return _showDialog.Invoke(_dialog, null);
         }
         else
         {
            return getDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Simplest form: no owner, no initialization, no result callback.
      /// </summary>
      public DialogResult ShowDialog(
         Func<DialogResult> getNoShowDialogResult)
      {
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            return _showDialog.Invoke(_dialog, null);
         }
         else
         {
            return getNoShowDialogResult.Invoke();
         }
      }


      /// <summary>
      /// Disposes the wrapped dialog, so the wrapper must not be used to show it again afterwards.
      /// </summary>
      public void Dispose()
      {
         _dialog.Dispose();
      }
   }
}
