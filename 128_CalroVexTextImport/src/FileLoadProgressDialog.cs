using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.TextImport.Properties;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Determinate modal dialog that loads a large result file from disk with a background Task.
    /// The dialog owns its own off-UI loading lifecycle: the caller passes a scan function and reads
    /// content/delimiter/error from the out parameters once the dialog returns.
    /// Cancellation uses a CancellationToken polled inside the read loop; no blocking File.ReadAllText runs on the UI thread.
    /// ShowDialog runs a modal message loop, so paints, resize and close stay processed while the worker task runs;
    /// progress is posted back via BeginInvoke.
    /// </summary>
    internal sealed class FileLoadProgressDialog : Form
    {
        /// <summary>
        /// One read call fetches at most this many bytes, and the same size is used for the
        /// FileStream buffer. A 12 MB file therefore takes at least 12 reads.
        /// </summary>
        private const int ChunkBytes = 1024 * 1024;
        /// <summary>
        /// Progress is posted at most once per interval, so a fast disk does not fill the UI queue
        /// with BeginInvoke calls.
        /// </summary>
        private const int ProgressUpdateIntervalMs = 100;

        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly string _sourcePath;
        private readonly long _totalBytes;
        private readonly Func<string, CancellationToken, Tuple<string, string>> _scan;

        private readonly Label _statusLabel;
        private readonly ProgressBar _progressBar;
        private readonly Button _cancelButton;

        private Task _worker;
        private string _content;
        private string _delimiter;
        private Exception _error;
        private bool _workerFinished;

        /// <summary>
        /// The constructor is private, so instances exist only inside TryLoadAndScan, which
        /// disposes them.
        /// </summary>
        private FileLoadProgressDialog(string sourcePath, long totalBytes, Func<string, CancellationToken, Tuple<string, string>> scan)
        {
            _sourcePath = sourcePath;
            _totalBytes = totalBytes;
            _scan = scan;

            this.SuspendLayout();

            this.Text = Resources.TriosCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ShowIcon = false;
            ClientSize = new Size(420, 120);
            KeyPreview = true;

            _statusLabel = new Label
            {
                AutoEllipsis = true,
                Location = new Point(12, 14),
                Size = new Size(396, 36),
                Text = FormatLoadingText(sourcePath)
            };

            _progressBar = new ProgressBar
            {
                Location = new Point(12, 54),
                Size = new Size(396, 20),
                Minimum = 0,
                Maximum = 100,
                Style = ProgressBarStyle.Continuous
            };

            // DialogResult None stops the button from closing the form directly. Closing waits for
            // the worker to post its own result.
            _cancelButton = new Button
            {
                Text = Resources.CancelButton,
                Location = new Point(333, 84),
                Size = new Size(75, 26),
                DialogResult = DialogResult.None
            };
            _cancelButton.Click += CancelButton_Click;

            // Escape clicks the cancel button, which only requests cancellation.
            CancelButton = _cancelButton;
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);
            Controls.Add(_cancelButton);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Show the dialog, run the load + scan on a background task, and return the captured outputs
        /// when the user has chosen OK / Cancel / Abort. Scan and content are null on cancel or error.
        /// </summary>
        public static DialogResult TryLoadAndScan(
            IWin32Window owner,
            string sourcePath,
            long totalBytes,
            Func<string, CancellationToken, Tuple<string, string>> scan,
            out string content,
            out string delimiter,
            out Exception error)
        {
            if (scan == null)
                throw new ArgumentNullException(nameof(scan));

            content = null;
            delimiter = null;
            error = null;

            using (var dlg = new FileLoadProgressDialog(sourcePath, totalBytes, scan))
            {
                // Fields are read after ShowDialog returns and before Dispose. The worker wrote
                // them before posting completion.
                var result = dlg.ShowDialog(owner);
                content = dlg._content;
                delimiter = dlg._delimiter;
                error = dlg._error;
                return result;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Worker task is started after the dialog's first show so the modal message loop is in control.
            _worker = Task.Run(() => RunAsync(_cts.Token));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel-then-wait: block form close until the worker has observed cancellation.
            if (!_workerFinished)
            {
                // The close is refused for now. The worker's completion sets _workerFinished and
                // calls Close again, and that close then goes through.
                _cts.Cancel();
                _cancelButton.Enabled = false;
                e.Cancel = true;
                return;
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancel may throw if the source is already disposed. Dispose still runs after
                // that.
                try { _cts.Cancel(); } catch { /* already disposed */ }
                _cts.Dispose();
            }

            base.Dispose(disposing);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            _cts.Cancel();
            _cancelButton.Enabled = false;
        }

        private async Task RunAsync(CancellationToken ct)
        {
            try
            {
                string content = await ReadAllTextAsync(ct).ConfigureAwait(false);

                // The bar switches to marquee because the scan reports no progress of its own.
                SafeBeginInvoke(() =>
                {
                    _progressBar.Style = ProgressBarStyle.Marquee;
                    _progressBar.MarqueeAnimationSpeed = 30;
                    _statusLabel.Text = Resources.ParsingFileStatus;
                });

                // A cancel that arrives after the last read is still seen before the scan starts.
                ct.ThrowIfCancellationRequested();

                var scanResult = _scan(content, ct);
                // A null tuple or null item falls back to the raw content and an empty delimiter.
                // A successful load therefore never yields a null delimiter.
                _content = scanResult?.Item1 ?? content;
                _delimiter = scanResult?.Item2 ?? string.Empty;

                CompleteOnUiThread(DialogResult.OK);
            }
            catch (OperationCanceledException)
            {
                // This also catches TaskCanceledException, which ReadAsync throws when the token
                // fires.
                CompleteOnUiThread(DialogResult.Cancel);
            }
            catch (Exception ex)
            {
                // _error is written on the worker thread before completion is posted, and the
                // caller reads it only after ShowDialog returns.
                _error = ex;
                CompleteOnUiThread(DialogResult.Abort);
            }
        }

        private async Task<string> ReadAllTextAsync(CancellationToken ct)
        {
            // The whole file goes into one int-indexed byte array, so lengths above int.MaxValue
            // cannot be held.
            if (_totalBytes > int.MaxValue)
                throw new IOException("Text import source file exceeds 2 GB and cannot be loaded into memory: " + _sourcePath);

            int total = (int)_totalBytes;
            // The buffer is sized from the length measured earlier. If the file grows, only that
            // many bytes are read. If it shrinks, the read returns 0 and the loop stops short.
            var buf = new byte[total];
            int offset = 0;
            // Starting one interval in the past makes the first chunk report at once.
            int lastReportedTick = Environment.TickCount - ProgressUpdateIntervalMs; // fire first update immediately

            // FileShare.ReadWrite lets the file open while another process still has it open for
            // writing.
            using (var src = new FileStream(_sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, ChunkBytes, FileOptions.Asynchronous | FileOptions.SequentialScan))
            {
                while (offset < total)
                {
                    ct.ThrowIfCancellationRequested();

                    int toRead = Math.Min(ChunkBytes, total - offset);
                    int read = await src.ReadAsync(buf, offset, toRead, ct).ConfigureAwait(false);
                    if (read <= 0)
                        break;

                    offset += read;

                    int now = Environment.TickCount;
                    // The unsigned difference stays correct when TickCount wraps. With last =
                    // int.MaxValue - 50 and now = int.MinValue + 49, the elapsed value is 100.
                    if (unchecked((uint)(now - lastReportedTick)) >= ProgressUpdateIntervalMs)
                    {
                        lastReportedTick = now;
                        int captured = offset;
                        SafeBeginInvoke(() => SetDeterminateProgress(captured, total));
                    }
                }
            }

            // This final post shows the real byte count, which the throttle may have skipped.
            SafeBeginInvoke(() => SetDeterminateProgress(offset, total));

            // Only the bytes actually read are decoded, always as UTF-8. Invalid sequences become
            // replacement characters.
            string result = System.Text.Encoding.UTF8.GetString(buf, 0, offset);
            // Strip a leading UTF-8 BOM. StreamReader does this when reading from disk directly.
            if (result.Length > 0 && result[0] == '\uFEFF')
                result = result.Substring(1);
            return result;
        }

        private void SetDeterminateProgress(int bytesRead, int total)
        {
            if (total <= 0)
            {
                _progressBar.Value = _progressBar.Maximum;
                return;
            }

            // The long arithmetic avoids int overflow: 2,000,000,000 * 100 exceeds int.MaxValue.
            // For 3,145,728 of 10,485,760 bytes, pct is 30.
            long pct = (long)bytesRead * 100L / total;
            if (pct < 0) pct = 0;
            if (pct > 100) pct = 100;
            _progressBar.Value = (int)pct;
        }

        private void CompleteOnUiThread(DialogResult result)
        {
            SafeBeginInvoke(() =>
            {
                // The flag must be set before Close, or OnFormClosing would cancel the close
                // again.
                _workerFinished = true;
                DialogResult = result;
                if (!IsDisposed)
                    Close();
            });
        }

        /// <summary>
        /// Post a UI update without risking a throw from a stale owner handle (form torn down
        /// while the worker task is still running).
        /// </summary>
        private void SafeBeginInvoke(Action action)
        {
            try
            {
                // The worker can still post after the form is torn down. Those updates are
                // dropped.
                if (IsDisposed || !IsHandleCreated)
                    return;
                BeginInvoke((Delegate)action);
            }
            catch (ObjectDisposedException)
            {
                // Form torn down between check and call; ignore.
            }
            catch (InvalidOperationException)
            {
                // Handle not created or in an invalid state (e.g. during teardown); ignore.
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("FileLoadProgressDialog.SafeBeginInvoke failed: " + ex?.ToString());
            }
        }

        private static string FormatLoadingText(string sourcePath)
        {
            string filename = string.IsNullOrEmpty(sourcePath)
                ? string.Empty
                : Path.GetFileName(sourcePath);
            // The resource format takes the bare file name as its argument. A null or empty path
            // gives an empty name.
            return string.Format(Resources.LoadingFileFormat, filename);
        }
    }
}
