using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Timers;
using System.Windows.Media.Imaging;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// Shows a frozen copy of the results graph; polls every 500 ms until a running graph view
    /// exists, then follows its bitmap changes.
    /// </summary>
    public class GraphPreviewViewModel : UISectionViewModel, IDisposable
    {
        private IImageExportSupport _imageExportSupport;
        private IResultsDoc _resultsDoc;
        private Timer _viewValidCheckTimer;
        private bool _disposed;

        private BitmapImage _graphBitmap;

        public BitmapImage GraphBitmap
        {
            get { return _graphBitmap; }
            set { SetProperty<BitmapImage>(ref _graphBitmap, value); }
        }

        private object _bitmapLock = new object();

        public GraphPreviewViewModel(IAppDoc document)
        {
            Header.HeaderText = Resources.GraphPreview;
            // The document must implement IResultsDoc, and the timer handler further casts it to
            // IResultsDocEx; otherwise these casts throw.
            _resultsDoc = (IResultsDoc)document;
            
            // Create a timer to constantly check if have found the proper graph view so we can initialize the bitmap
            // preview.
            _viewValidCheckTimer = new Timer(500);
            _viewValidCheckTimer.Elapsed += ViewValidCheckTimer_Elapsed;
            _viewValidCheckTimer.Start();
        }

        private void ViewValidCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timer ticks run on thread pool threads and can overlap, so the lock keeps two ticks
            // from hooking the event twice and keeps the hook apart from bitmap updates.
            lock (_bitmapLock)
            {
                if (_disposed || _imageExportSupport != null)
                {
                    return;
                }

                IAppView view = ((IResultsDocEx)_resultsDoc).GetRunningView(AppViewType.Graph)?.PhysicalView;

                if (view != null)
                {
                    // Hook the events
                    _imageExportSupport = view as IImageExportSupport;
                    _imageExportSupport.BitmapChanged += OnBitmapChanged;
                    // Called once by hand so the preview fills straight away instead of waiting
                    // for the graph to change.
                    OnBitmapChanged(this, EventArgs.Empty);

                    // Stop the timer.
                    _viewValidCheckTimer.Stop();
                    _viewValidCheckTimer.Dispose();
                }                
            }
        }

        public void Dispose()
        {
            // Stops the polling timer and unhooks the graph event if one was hooked.
            lock (_bitmapLock)
            {
                _disposed = true;
                _viewValidCheckTimer.Stop();
                _viewValidCheckTimer.Dispose();
                if (_imageExportSupport != null)
                {
                    _imageExportSupport.BitmapChanged -= OnBitmapChanged;
                }
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // Raises a change for GraphBitmap even though its value is unchanged, so bindings
            // re-read it.
            NotifyPropertyChanged("GraphBitmap");
        }

        private void OnBitmapChanged(object sender, EventArgs e)
        {
            lock (_bitmapLock)
            {
                // Null until a graph view has been hooked, so an early call does nothing.
                Bitmap bitmap = _imageExportSupport?.GetBitmapReference();

                if (bitmap != null)
                {
                    try
                    {
                        // GraphBitmap is set from whatever thread raised the change; the image is
                        // frozen so the UI thread can still use it.
                        GraphBitmap = ToBitmapImage(bitmap);
                    }
                    catch (ObjectDisposedException)
                    {
                        /// This is an app shutdown race condition, the graphview doesn't stop automatically
                        /// updating the bitmap when it's been closed so we can get an exception trying
                        /// to draw, ignore
                        return;
                    }
                    catch (InvalidOperationException)
                    {
                        /// This only happens during app shutdown, the graph view has already closed so this
                        /// exception is just a symptom of that issue and we can ignore it.
                        return;
                    }
                    catch (ArgumentException)
                    {
                        /// This only happens during app shutdown, the graph view has already closed so this
                        /// exception is just a symptom of that issue and we can ignore it.
                        return;
                    }
                }
            }
        }

        private BitmapImage ToBitmapImage(Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                // Copies through PNG in memory so the WPF image holds none of the GDI+ bitmap the
                // graph keeps changing.
                bitmap.Save(memory, ImageFormat.Png);
                memory.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad reads the whole stream during EndInit, which is what makes it safe to
                // dispose the stream when the using block ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the image read-only and usable across threads.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }
    }
}
