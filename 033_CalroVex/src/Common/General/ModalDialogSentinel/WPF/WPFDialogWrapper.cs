using System;
using System.Windows;

using Microsoft.Win32;

namespace CalroVex.Common.General.ModalDialogSentinel.WPF
{
   /// <summary>
   /// Wrapper utilities to help instantiate the WPFDialogWrapper that can then have dialogs
   /// controlled by the ModalDialogSentinel.
   /// </summary>
   public static class WPFDialogWrapper
   {
      /// <summary>
      /// Builds a wrapper whose show delegate calls the dialog's own ShowDialog with the given
      /// owner window, which is null in both instance overloads.
      /// </summary>
      public static WPFDialogWrapper<TDialog> CreateFromFileDialog<TDialog>(TDialog dialog)
         where TDialog : CommonDialog
      {
         return new WPFDialogWrapper<TDialog>(
            dialog,
            (d, o) => d.ShowDialog(o));
      }
   }

   /// <summary>
   /// This wrapper ties in the ModalDialogSentinel into WPF dialogs.  This will
   /// ensure that only one such dialog can be open at a time.
   /// </summary>
   /// <typeparam name="TDialog">WPF dialog type</typeparam>
   public sealed class WPFDialogWrapper<TDialog> where TDialog : CommonDialog
   {
      private readonly TDialog _dialog;
      /// <summary>
      /// The nullable bool follows CommonDialog.ShowDialog, where null means the dialog gave no
      /// definite answer.
      /// </summary>
      private readonly Func<TDialog, Window, bool?> _showDialog;


      /// <summary>
      /// Unlike the WinForms wrapper this type is not IDisposable and does not own the dialog's
      /// lifetime.
      /// </summary>
      public WPFDialogWrapper(TDialog dialog, Func<TDialog, Window, bool?> showDialog)
      {
         _dialog = dialog;
         _showDialog = showDialog;
      }


      /// <summary>
      /// Displays the associated dialog assuming it currently has the capacity to be shown.
      /// </summary>
      /// <typeparam name="TResult">result type that can be derived from the dialog result and dialog</typeparam>
      /// <param name="initializeDialog">initialize dialog</param>
      /// <param name="getShowDialogResult">derive a TResult from the dialog result</param>
      /// <param name="getNoShowDialogResult">provide a TResult when no dialog is to be shown</param>
      public (bool?, TResult) ShowDialog<TResult>(
         Action<TDialog> initializeDialog,
         Func<bool?, TDialog, TResult> getShowDialogResult,
         Func<(bool?, TResult)> getNoShowDialogResult)
      {
         // When the sentinel refuses, initializeDialog is not run and getNoShowDialogResult
         // supplies both tuple values.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
            // Must run before the modal show call, which blocks until the dialog closes.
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


      public (bool?, TResult) ShowDialog<TResult>(
         Func<bool?, TDialog, TResult> getShowDialogResult,
         Func<(bool?, TResult)> getNoShowDialogResult)
      {
         // Same as the overload above, minus the initialization step.
         if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
         {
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
   }
}
