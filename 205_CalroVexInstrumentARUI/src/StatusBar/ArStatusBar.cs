using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.AR.InstrumentARUI.StatusBar;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.StatusBar
{
    /// <summary>
    /// Creates and manages the status bar for the application.
    /// </summary>
    internal class ArStatusBar : IDisposable
    {
        #region Public Interface

        /// <summary>
        /// Creates a status bar.
        /// </summary>
        /// <param name="instrument">the instrument for which to get the State.Parameters.</param>
        public ArStatusBar( IInstrumentAr instrument)
        {
            Instrument = instrument;
        }

        /// <summary>
        /// Create the status bar items but don't add them (will be added to the pane as they're created).
        /// </summary>
        public void CreateStatusBarItems()
        {
            IStatusBarHost host = ApplicationHelper.StatusBarHost;

            // Items are created only once; later calls do nothing while the list is filled.
            if (_statusBarItems.Count == 0)
            {
                // First item MUST be a label item
                IStatusBarLabel x = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                // The Ready label is skipped if the host returns no label item.
                if (null != x)
                {
                    x.Text = Resources.ReadyStatusText;
                    _statusBarItems.Add(x);
                }

                // Check to see if bitmaps are already loaded
                if (_statusBarImages == null)
                {
                    // Images are loaded before the panels are added, because AddPanelsToStatusBar
                    // passes them to every label panel.
                    LoadStatusBarImages();
                }

                _statusBarItems.Add(new ArClockStatusPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                // An offline instrument gets only the Ready label and the clock; the hardware
                // panels need a live instrument.
                if (Instrument.IsOnline)
                {
                    _statusBarItems.Add(new ArGapMonitorModeStatusPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    if (InstrumentGeometry.SupportsGeometrySmartSwap)
                    {
                        _statusBarItems.Add(new ArSmartSwapStatusPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    }
                    if (Instrument.Supports(InstrumentCapability.SupportsOvenDoors))
                    {
                        _statusBarItems.Add(new ArOvenDoorsPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    }
                    _statusBarItems.Add(new ArRS232AccessoryPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    if (Instrument.Supports(InstrumentCapability.OspAccessoryStatus))
                    {
                        _statusBarItems.Add(new ArOspAccessoryPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    }
                    _statusBarItems.Add(new ArAutoTrimmerPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    
                    // Show Accessories
                    ReadOnlyCollection<IArAccessory> accessories = InstrumentAccessories.GetAccessories();
                    // Accessories with status None get no panel; their number is fixed here and
                    // not revisited later.
                    foreach (IArAccessory accessory in accessories)
                    {
                        if (accessory.Status != ArAccessoryState.None)
                        {
                            _statusBarItems.Add(new ArAccessoryStatusPanel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel, accessory));
                        }
                    }
                }

                // Panels are placed in list order, so the order of the adds above sets the order
                // on the bar.
                AddPanelsToStatusBar();
            }
        }

        /// <summary>
        /// Updates the status bar items that change (regularly).
        /// Called once a second.
        /// </summary>
        public void UpdateStatusBarItems()
        {
            foreach (object statusBarObj in _statusBarItems)
            {
                // Only panels tick; the plain Ready label is skipped.
                if (statusBarObj is StatPanelBase)
                {
                    ((StatPanelBase)statusBarObj).Tick();
                }
            }
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets the instrument for which to get the state.
        /// </summary>
        private IInstrumentAr Instrument
        { get; set; }

        /// <summary>
        /// Gets a reference to the instrument geometry interface.
        /// </summary>
        private IArInstrumentGeometry InstrumentGeometry
        {
            get
            {
                // Looked up through the helper on every access and not cached.
                return ArInstrumentHelper.GetInstrumentGeometry(Instrument);
            }
        }

        /// <summary>
        /// Gets a reference to the instrument Accessories interface.
        /// </summary>
        private IArInstrumentAccessories InstrumentAccessories
        {
            get
            {
                return ArInstrumentHelper.GetInstrumentAccessories(Instrument);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Show selected panels on the status bar
        /// </summary>
        private void AddPanelsToStatusBar()
        {
            foreach (object statusBarObj in _statusBarItems)
            {
                // Label and progress panels go on the right with the instrument attached; a bare
                // status item, the Ready label, goes on the left.
                StatPanelLabelBase label = statusBarObj as StatPanelLabelBase;
                if (label != null)
                {
                    label.Instrument = Instrument;
                    label.Images = _statusBarImages;
                    label.TheLabel.Add(StatusBarPosition.Right);
                }
                else
                {
                    StatPanelProgressBarBase progress = statusBarObj as StatPanelProgressBarBase;
                    if (progress != null)
                    {
                        progress.Instrument = Instrument;
                        progress.TheProgressBar.Add(StatusBarPosition.Right);
                    }
                    else
                    {
                        IStatusBarItem item = statusBarObj as IStatusBarItem;
                        if (item != null)
                        {
                            item.Add(StatusBarPosition.Left);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Common Image loader
        /// </summary>
        private void LoadStatusBarImages()
        {
            _statusBarImages = new ImageList();
            _statusBarImages.ColorDepth = ColorDepth.Depth32Bit;
            // The handle is created first, so Add copies each bitmap at once and the bitmaps below
            // can be disposed. Without a handle the list keeps the bitmap to copy later.
            IntPtr imageListHandle = _statusBarImages.Handle;
            // Order sets the image indices: clock is 0, instrument is 1. A missing icon shifts
            // later indices down.
            string[] imageNames = { "clock", "instrument" };

            foreach (string imageName in imageNames)
            {
                Assembly a = Assembly.GetExecutingAssembly();
                // The resource name is case sensitive and must match the embedded resource path.
                using (Stream stream = a.GetManifestResourceStream("CalroVex.Rheology.AR.InstrumentARUI.Resources." + imageName + ".ico"))
                {
                    if (stream != null)
                    {
                        using (Bitmap bitmap = new Bitmap(stream))
                        {
                            _statusBarImages.Images.Add(bitmap);
                        }
                    }
                    else
                    {
                        // A missing icon is traced and skipped rather than thrown.
                        Trace.WriteLine("Missing resource: " + imageName);
                    }
                }
            }
        }

        #endregion


        #region Data

        /// <summary>
        /// The list of PANELS (which can host one or more IStatusBarItem items).
        /// This is the list of panels that gets updated as the display changes.
        /// </summary>
        private readonly ArrayList _statusBarItems = new ArrayList();

        /// <summary>
        /// The images for this status bar.
        /// </summary>
        private ImageList _statusBarImages;
        #endregion

        /// <summary>
        /// Dispose method required by IDisposable Interface
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tracks if this object has already been disposed
        /// </summary>
        private bool _alreadyDisposed = false;

        /// <summary>
        /// Implementation of IDisposable interface.
        /// Disposes of unmanaged resources.
        /// </summary>
        /// <param name="isDisposing">False when called from finalise.</param>
        protected void Dispose(bool isDisposing)
        {
            // Repeated Dispose calls are ignored.
            if (_alreadyDisposed)
                { return; }               // Do nothing if this method is called a second time.

            if (isDisposing)
            {
                // Managed resources that are no longer required.

                if (_statusBarImages != null)
                    _statusBarImages.Dispose();
            }

            // Managed and unmanaged resources that are no longer required.
            
            _alreadyDisposed = true;
        }
    }
}
