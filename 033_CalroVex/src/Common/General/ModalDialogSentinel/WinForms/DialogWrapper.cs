/*
 * Shows modal dialogs only when the shared sentinel allows it; otherwise it returns a result from
 * a caller-supplied fallback without building a dialog. Each ShowDialog overload reads
 * ModalDialogSentinelSingleton.Sentinel anew on each call, so a change between calls takes effect
 * at once. When showing is allowed, the overload creates the dialog, initializes it if given an
 * initializer, and shows it. It then disposes the dialog if it is IDisposable. When showing is not
 * allowed, the same arguments go to the fallback. The Create* factories pair a Form, CommonDialog
 * or CommonFileDialog with a delegate that shows it over an owner window, so the three ShowDialog
 * signatures share one (dialog, owner) shape.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace CalroVex.Common.General.ModalDialogSentinel.WinForms
{
    public static class DialogWrapper
    {
        public static DialogWrapper<TDialog> CreateFromForm<TDialog>(TDialog dialog) where TDialog : Form
        {
            return new DialogWrapper<TDialog>(
                dialog,
                (d,o) => d.ShowDialog(o));
        }

        public static DialogWrapper<TDialog> CreateFromCommonDialog<TDialog>(TDialog dialog) where TDialog : CommonDialog
        {
            return new DialogWrapper<TDialog>(
                dialog,
                (d, o) => d.ShowDialog(o));
        }

        public static DialogWrapper<TDialog> CreateFromCommonFileDialog<TDialog>(TDialog dialog)
            where TDialog : CommonFileDialog
        {
            return new DialogWrapper<TDialog>(
                dialog,
                (d,o) =>
            {
                // A null owner and an owner whose Handle is zero both take the ShowDialog overload
                // with no owner. Any other owner passes its native handle.
                IntPtr owner = o?.Handle ?? IntPtr.Zero;

                // The file dialog's result enum is cast by its number to DialogResult.
                return (DialogResult)(owner == IntPtr.Zero ? d.ShowDialog() : d.ShowDialog(owner));
            });
        }
        /// <summary>
        /// Initialization runs after creation and before showing, inside the using block, so the
        /// dialog is still disposed if initializeDialog or showDialog throws.
        /// </summary>
        public static TDialogResult ShowDialog<TDialog, TArg1, TArg2, TDialogResult>(
            Func<TDialog> createDialog,
            Action<TDialog> initializeDialog,
            Func<TDialog, TArg1, TArg2, TDialogResult> showDialog,
            Func<TArg1, TArg2, TDialogResult> getNoShowDialogResult,
            TArg1 arg1,
            TArg2 arg2)
        {
            if (ModalDialogSentinelSingleton
                .Sentinel
                .Get()
                .CheckIfShouldShowDialog())
            {
                var dialog = createDialog();

                // The as cast gives null for a dialog that is not IDisposable, and using disposes
                // nothing then, so any TDialog works.
                using (dialog as IDisposable)
                {
                    initializeDialog(dialog);

                    // Returning from inside using disposes the dialog once showDialog has produced
                    // the result. Any state needed from the dialog must therefore be read inside
                    // showDialog.
                    return showDialog(
                        dialog,
                        arg1,
                        arg2);
                }
            }
            else
            {
                // createDialog is never called on this path, so no dialog exists when dialogs are
                // turned off.
                return getNoShowDialogResult(arg1, arg2);
            }
        }

        /// <summary>
        /// Gated like the overload above, without an initialization step.
        /// </summary>
        public static TDialogResult ShowDialog<TDialog, TArg1, TArg2, TDialogResult>(
            Func<TDialog> createDialog,
            Func<TDialog, TArg1, TArg2, TDialogResult> showDialog,
            Func<TArg1, TArg2, TDialogResult> getNoShowDialogResult,
            TArg1 arg1,
            TArg2 arg2)
        {
            if (ModalDialogSentinelSingleton
                .Sentinel
                .Get()
                .CheckIfShouldShowDialog())
            {
                var dialog = createDialog();

                using (dialog as IDisposable)
                {
                    return showDialog(
                        dialog,
                        arg1,
                        arg2);
                }
            }
            else
            {
                return getNoShowDialogResult(arg1, arg2);
            }
        }

        /// <summary>
        /// Same flow with no extra arguments. The fallback takes no input, so its result cannot
        /// depend on the call.
        /// </summary>
        public static TDialogResult ShowDialog<TDialog, TDialogResult>(
            Func<TDialog> createDialog,
            Action<TDialog> initializeDialog,
            Func<TDialog, TDialogResult> showDialog,
            Func<TDialogResult> getNoShowDialogResult)
        {
            if (ModalDialogSentinelSingleton
                .Sentinel
                .Get()
                .CheckIfShouldShowDialog())
            {
                var dialog = createDialog();

                using (dialog as IDisposable)
                {
                    initializeDialog(dialog);

                    return showDialog(dialog);
                }
            }
            else
            {
                return getNoShowDialogResult();
            }
        }

        public static TDialogResult ShowDialog<TDialog, TDialogResult>(
            Func<TDialog> createDialog,
            Func<TDialog, TDialogResult> showDialog,
            Func<TDialogResult> getNoShowDialogResult)
        {
            if (ModalDialogSentinelSingleton
                .Sentinel
                .Get()
                .CheckIfShouldShowDialog())
            {
                var dialog = createDialog();

                using (dialog as IDisposable)
                {
                    return showDialog(dialog);
                }
            }
            else
            {
                return getNoShowDialogResult();
            }
        }

        /// <summary>
        /// Same gating, carrying a single argument to both showDialog and the fallback.
        /// </summary>
        public static TDialogResult ShowDialog<TDialog, TArg1, TDialogResult>(
            Func<TDialog> createDialog,
            Func<TDialog, TArg1, TDialogResult> showDialog,
            Func<TArg1, TDialogResult> getNoShowDialogResult,
            TArg1 arg1)
        {
            if (ModalDialogSentinelSingleton
                .Sentinel
                .Get()
                .CheckIfShouldShowDialog())
            {
                var dialog = createDialog();

                using (dialog as IDisposable)
                {
                    return showDialog(
                        dialog,
                        arg1);
                }
            }
            else
            {
                return getNoShowDialogResult(arg1);
            }
        }
    }
}
