/*
 * Links a NativeWindow into the Windows clipboard viewer chain and raises ContentsChanged whenever
 * WM_DRAWCLIPBOARD arrives. SetClipboardViewer returns the next viewer's handle, and WndProc
 * forwards draw and chain-change messages to it so later windows in the chain keep getting
 * notified. Install and Uninstall are paired through _installedHandle. Uninstall also runs on a
 * handle change, on WM_DESTROY and on Dispose, so the window leaves the chain before its handle
 * goes away.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.General
{
    [SuppressMessage("Warning", "CA2216", Justification = "This class does NOT contain any unmanaged resources - Dispose() is there to implement IDisposable.")]
    public class ClipboardMonitor : NativeWindow, IDisposable
    {
        private bool _alreadyDisposed;
        /// <summary>
        /// The window that follows this one in the clipboard chain; messages are passed on to it.
        /// Zero means there is no successor.
        /// </summary>
        private IntPtr _nextViewerHandle;
        /// <summary>
        /// The handle registered by Install. Zero means not registered, which makes Uninstall a
        /// no-op.
        /// </summary>
        private IntPtr _installedHandle = IntPtr.Zero;

        public ClipboardMonitor()
        {
            _nextViewerHandle = NativeMethods.SetClipboardViewer(base.Handle);
        }

        ~ClipboardMonitor()
        {
            Dispose(false);
        }

        public event EventHandler  ContentsChanged;

        private void OnContentsChanged(EventArgs e)
        {
            if (ContentsChanged != null)
            {
                ContentsChanged(this, e);
            }
        }

        protected override void OnHandleChange()
        {
            // Leaves the chain under the old handle before the base class switches handles.
            // Install must be called again to register the new handle.
            Uninstall();
            base.OnHandleChange();
        }

        public void Install()
        {
            // Removing any earlier registration first keeps repeated Install calls from putting
            // the same window into the chain twice.
            Uninstall();

            if (!base.Handle.Equals(IntPtr.Zero))
            {
                _nextViewerHandle = NativeMethods.SetClipboardViewer(base.Handle);
                _installedHandle = base.Handle;
            }
        }

        public void Uninstall()
        {
            if (!_installedHandle.Equals(IntPtr.Zero))
            {
                // Takes this window out of the chain and joins its predecessor to
                // _nextViewerHandle, so the rest of the chain stays linked.
                NativeMethods.ChangeClipboardChain(_installedHandle, _nextViewerHandle);
                int errorCode = Marshal.GetLastWin32Error();
                _nextViewerHandle = IntPtr.Zero;
                _installedHandle = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _alreadyDisposed flag makes a second call a no-op, whether it comes from Dispose or
        /// from the finalizer.
        /// </summary>
        public virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }
            else
            {
                Uninstall();

                _alreadyDisposed = true;
            }
        }

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case NativeMethods.WM_DRAWCLIPBOARD:
                    OnContentsChanged(EventArgs.Empty);

                    if (!_nextViewerHandle.Equals(IntPtr.Zero))
                    {
                        NativeMethods.SendMessage(_nextViewerHandle, message.Msg, message.WParam, message.LParam);
                    }

                    message.Result = IntPtr.Zero;
                    break;

                case NativeMethods.WM_CHANGECBCHAIN:
                    // WParam is the window leaving the chain and LParam is the one after it. If
                    // the leaving window is our successor, we relink to LParam; otherwise the
                    // message goes on down the chain.
                    if (message.WParam.Equals(_nextViewerHandle))
                    {
                        _nextViewerHandle = message.LParam;
                    }
                    else if (!_nextViewerHandle.Equals(IntPtr.Zero))
                    {
                        NativeMethods.SendMessage(_nextViewerHandle, message.Msg, message.WParam, message.LParam);
                    }

                    message.Result = IntPtr.Zero;
                    break;

                case NativeMethods.WM_DESTROY:
                    Uninstall();
                    base.WndProc(ref message);
                    break;

                default:
                    base.WndProc(ref message);
                    break;
            }
        }
    }
}
