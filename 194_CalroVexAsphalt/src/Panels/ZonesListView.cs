/*
 * Shows a results file as a grid with one column per display variable and one row per point of
 * each zone's matrix, built as PassFailRowWrapper items. SetVariables builds the headers and
 * widths, and the ResultsFile setter hooks each zone matrix's change event; both end in a refill.
 * Refills and change events are moved onto the UI thread with BeginInvoke, and painting to the
 * cached image is locked while rows are rebuilt. A preference change only invalidates the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.Rheology.Common;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Linq;
using static CalroVex.Utils.MainApp;
using Maths = System.Math;

namespace CalroVex.Asphalt.Panels
{
    public class ZonesListView : VerticalLightListView
    {
        /// <summary>
        /// Maps a variable Id to a header name that replaces the preference-based name;
        /// SetVariables sets it and GetRequiredWidths reads it.
        /// </summary>
        private Dictionary<Guid, string> OverriddenNames { get; set; }
        private IResultsFile _resultsFile;
        private IVariablePreferences _preferences;
        /// <summary>
        /// Lets DisposeMain run its body only once.
        /// </summary>
        private bool _alreadyDisposed;

        public ZonesListView()
        {
            // Mouse interaction is turned off, and only columns, not rows, alternate colors.
            this.DisableMouseInteraction = true;            
            this.AlternateDataColor = false;
            this.AlternateColumnColor = true;
            
            InitializeComponent();
        }

        #region Preferences --  units, number format, etc. --  public property

        [Browsable(false)]
        public IVariablePreferences Preferences
        {
            get
            { return _preferences; }

            set
            {
                // The handler is removed from the old object before the new one is hooked, so
                // reassigning the same instance leaves exactly one subscription.
                if (_preferences != null) _preferences.PreferenceChanged -= PreferencesPreferenceChanged;
                _preferences = value;
                if (_preferences != null) _preferences.PreferenceChanged += PreferencesPreferenceChanged;
            }
        }

        /// <summary>
        /// Handles preference change events, redraws the columns
        /// </summary>
        private void PreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            Invalidate();
        }

        #endregion

        #region Misc. Properties
        public bool RefillWhenVisibilityChanges { get; set; }
        [Browsable(false)]
        public IResultsFile ResultsFile
        {
            get { return _resultsFile; }

            set
            {
                // DataChanged is unhooked from every zone matrix of the previous file, then hooked
                // to every zone matrix of the new one; zones without a matrix are skipped.
                if (_resultsFile != null)
                {
                    foreach (IResultsZone captureZone in _resultsFile)
                    {
                        if (captureZone.Matrix != null)
                        {
                            captureZone.Matrix.Events.OnChanged -= DataChanged;
                        }
                    }
                }
                _resultsFile = value;
                if (_resultsFile != null)
                {
                    foreach (IResultsZone captureZone in _resultsFile)
                    {
                        if (captureZone.Matrix != null)
                        {
                            captureZone.Matrix.Events.OnChanged += DataChanged;
                        }
                    }
                }
                // A refill also runs when the new value is null, which leaves the list cleared.
                ThreadSafeFillList();
            }
        }

        [Browsable(false)]
        public List<IVariableDisplay> ColumnVariables { get; private set; }

        public override int HeaderCellCount { get { return 2; } }
        /// <summary>
        /// When true, FillListHelper skips the first zone the file enumerates.
        /// </summary>
        public bool DoIgnoreFirstZone { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Configured for standard usage
        /// other configuration methods offer a different configuration
        /// </summary>
        public void InitializeControl()
        {
            // Defaults: last column not stretched, columns sizable and rearrangeable, not
            // sortable.
            InitializeControl(false, true, false, true);
        }

        public void InitializeControl(bool stretchLast, bool columnsSizable, bool columnsSortable, bool columnsRearrangable)
        {
            StretchLast = stretchLast;
            ShowIcons = false;
            ColumnsSizable = columnsSizable;
            ColumnsSortable = columnsSortable;
            ColumnsRearrangable = columnsRearrangable;
        }

        /// <summary>
        /// Triggers a reload of the results page
        /// Call when the set of columns changes
        /// </summary>
        public void SetVariables(List<IVariableDisplay> variablesToDisplay, Dictionary<Guid,string> names)
        {
            // OverriddenNames and ColumnVariables are stored before GetColumnWidths runs, because
            // the width calculation reads both; names must not be null.
            OverriddenNames = names;
            LightHeaders.Clear();
            int number = 0;
            this.ColumnVariables = variablesToDisplay;
            // With no variables, the headers stay cleared and the method returns before refilling.
            if (variablesToDisplay.Count < 1) return;
            List<int> widths = GetColumnWidths();
            for (int index = 0; index < variablesToDisplay.Count; index++)
            {
                IVariableDisplay variable = variablesToDisplay[index];
                // An override name replaces the preference name, and non-empty units go on a
                // second header line.
                string name = names.ContainsKey(variable.Id) ? names[variable.Id] : variable.GetCurrentName(_preferences);
                string units = variable.GetCurrentUnits(_preferences);
                if (!string.IsNullOrEmpty(units))
                {
                    name = name + "\r\n" + units;
                }
                StringAlignment alignment = StringAlignment.Near;

                // The first column is left-aligned; later columns are centered for switch text and
                // right-aligned otherwise.
                if (index > 0)
                {
                    alignment = variable.IsSwitchText ? StringAlignment.Center : StringAlignment.Far;
                }

                AddColumn(name, widths[index], true, number, StringComparer, StringFormat, alignment);
                number++;
            }
            ThreadSafeFillList();
        }

        /// <summary>
        /// Go back t optimal width
        /// </summary>
        public void FixColumnWidths()
        {
            // Assigns widths only up to the shorter of the two lists.
            List<int> widths = GetColumnWidths();
            for (int i = 0; i < widths.Count && i < LightHeaders.Count; i++)
            {
                ((LightListViewHeader)LightHeaders[i]).Width = widths[i];
            }
        }

        /// <summary>
        /// Gets optimal column widths (before space set)
        /// </summary>
        /// <returns></returns>
        public List<int> GetRequiredWidths()
        {
            var widths = new List<int>();
            // An empty column list gives an empty width list.
            if (ColumnVariables.Count < 1) return widths;
            using (Graphics graphics = this.CreateGraphics())
            {
                // The width of the sample text "0.00000" is the minimum for every numeric column.
                int asterisk = (int)Maths.Ceiling(graphics.MeasureString("0.00000", this.Font).Width);
                foreach (IVariableDisplay variable in ColumnVariables)
                {
                    string name = OverriddenNames.ContainsKey(variable.Id) ? OverriddenNames[variable.Id] : variable.GetCurrentName(_preferences);
                    int width;
                    // The first column ignores its name and gets 1.5 times the width of "0"; if
                    // "0" measures 7.2, the ceiling 8 gives 12.
                    if (widths.Count == 0)
                    {
                        width = (int)(Maths.Ceiling(graphics.MeasureString("0", this.Font).Width) * 1.5);
                    }
                    else
                    {
                        string units = variable.GetCurrentUnits(_preferences);
                        if (!string.IsNullOrEmpty(units))
                        {
                            name = name + "\r\n" + units;
                        }
                        // MeasureString on the two-line header returns the width of its widest
                        // line; the units are also measured alone, and the larger value is kept.
                        width = (int)Maths.Ceiling(graphics.MeasureString(name, this.Font).Width);
                        width = Maths.Max((int)Maths.Ceiling(graphics.MeasureString(units, this.Font).Width), width);

                        if (variable.IsSwitchText)
                        {
                            // A switch-text column is at least as wide as its widest switch
                            // string.
                            foreach (string text in variable.GetSwitchText(_preferences, null)) width = Maths.Max(width, (int)Maths.Ceiling(graphics.MeasureString(text, this.Font).Width));
                        }
                        else
                        {
                            width = Maths.Max(width, asterisk);
                        }
                    }
                    widths.Add(width);
                }
            }
            return widths;
        }

        /// <summary>
        /// Gets current column widths, reconfigured, so not larger than the surface width
        /// </summary>
        /// <returns></returns>
        private List<int> GetColumnWidths()
        {
            // Scales the required widths down when their total exceeds the control's Width.
            List<int> widths = GetRequiredWidths();
            if (widths.Count <= 0) return widths;

            int requiredWidth = widths.Sum();
            if (requiredWidth <= Width) return widths;

            int difference = requiredWidth - Width;
            // The excess is shared over all columns, at least 1 each, but the loop stops before
            // index 0, so the first column is never reduced. With widths 12, 100, 100, 100 and
            // Width 250, the excess is 62 and the share is 15; the last three columns become 85
            // each, for a total of 267.
            int reduceBy = difference / ColumnVariables.Count;
            if (reduceBy < 1)
            {
                reduceBy = 1;
            }
            for (int number = widths.Count - 1; number >= 1 && difference > 0; number--)
            {
                widths[number] -= reduceBy;
                difference -= reduceBy;
            }
            return widths;
        }
        #endregion

        #region Protected Dispose method

        /// <summary>
        /// Overriden base method for IDisposable implementation DisposeMain
        /// </summary>
        /// <param name="isDisposing">if calling dispose, otherwise finalyzing</param>
        protected override void DisposeMain(bool isDisposing)
        {
            // Unhooks the preference and results-file handlers and disposes components only when
            // called from Dispose.
            if (_alreadyDisposed) return;

            // dispose of IDisposable items
            if (isDisposing)
            {
                if (_preferences != null)
                {
                    _preferences.PreferenceChanged -= PreferencesPreferenceChanged;
                }

                if (_resultsFile != null)
                {
                    _resultsFile.Events.OnChanged -= DataChanged;
                }

                components.Dispose();
            }
            // Set on the finalizer path too, so a later call does nothing.
            _alreadyDisposed = true;
        }

        #endregion

        #region DataChanged event - causes live ui updates

        private delegate void MultipleEventsDelegate(MultipleEventArgs e);
        private void DataChanged(object sender, MultipleEventArgs e)
        {
            if (InvokeRequired)
            {
                // The delegate takes one argument, so it binds to the single-argument overload
                // below, which then runs on the UI thread; BeginInvoke does not wait for it.
                BeginInvoke(new MultipleEventsDelegate(DataChanged), e);
            }
            else
            {
                DataChanged(e);
            }
        }

        private void DataChanged(MultipleEventArgs e)
        {
            using (Transaction.On(ResultsFile))
            {

                // dont redo cached images until done adding
                LockPaintingToImage = true;

                //rebuild the list items
                FillListHelper();

                //done adding items, unlock the repainting cache
                LockPaintingToImage = false;

                //repaint the control
                AdjustAndUpdate();
                Refresh();
            }
        }
        #endregion

        #region ListItems

        /// <summary>
        /// Threadsafe implementation
        /// </summary>
        private delegate void ThreadSafeFillScalarListCallback();
        private void ThreadSafeFillList()
        {
            if (InvokeRequired)
            {
                // no wait - to avoid potential deadlocks
                ThreadSafeFillScalarListCallback callBack = ThreadSafeFillList;
                BeginInvoke(callBack);
            }
            else
            {
                LockPaintingToImage = true;
                ClearList();
                // Rows are rebuilt only when a file and at least one column are set; otherwise the
                // list stays empty after ClearList.
                if (_resultsFile != null && ColumnVariables != null && ColumnVariables.Count > 0)
                {
                    FillListHelper();
                }

                LockPaintingToImage = false;

                AdjustAndUpdate();
                Refresh();
            }
        }

        /// <summary>
        /// Used locally to fill the list, after the list has been cleared or as part of a reset
        /// Not to be called from dragging operation
        /// </summary>
        private void FillListHelper()
        {
            // FillListHelper clears the list itself, so DataChanged can call it without clearing
            // first.
            using (Transaction.On(ResultsFile))
            {
                ClearList();

                // The row counter runs across zones, so a zone of 3 points followed by a zone of 2
                // gives rows 0 to 4.
                int row = 0;
                bool isFirst = true;

                foreach (IResultsZone captureZone in _resultsFile)
                {
                    // Only the first zone in enumeration order is skipped, whether or not it has a
                    // matrix, because isFirst is set to false after every zone.
                    if (isFirst && DoIgnoreFirstZone)
                    {
                        isFirst = false;
                        continue;
                    }

                    if (captureZone.Matrix != null)
                    {
                        for (int point = 0; point < captureZone.Matrix.PointCount; point++)
                        {
                            // Each point gets one row that reads its values from the zone, the
                            // columns and the preferences.
                            var wrapper = new PassFailRowWrapper(captureZone, point, row, ColumnVariables, _preferences);
                            row++;
                            AddRowItem(wrapper);
                        }
                    }
                    isFirst = false;
                }
            }
        }
        #endregion

        #region InitializeComponent()

        private ImageList _imageList1;
        private IContainer components;

        /// <summary>
        /// Loads the plus and minus images from the form's resources into an image list set as
        /// SmallImageList, and turns off tree expanders.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZonesListView));
            _imageList1 = new ImageList(components);
            SuspendLayout();
            // 
            // _imageList1
            // 
            _imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("_imageList1.ImageStream")));
            _imageList1.TransparentColor = Color.Transparent;
            _imageList1.Images.SetKeyName(0, "plus.bmp");
            _imageList1.Images.SetKeyName(1, "minus.bmp");
            // 
            // ZonesListView
            // 
            resources.ApplyResources(this, "$this");
            Name = "ZonesListView";
            SmallImageList = _imageList1;
            UseTreeExpanders = false;
            ResumeLayout(false);
        }

        #endregion
    }
}
