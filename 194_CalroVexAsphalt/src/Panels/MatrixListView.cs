/*
 * Displays the rows of a ResultsMatrix as a list with one column per display variable, each row
 * backed by a MatrixRowWrapper. SetVariables builds the headers and fills the list, and setting
 * ResultsMatrix moves the change subscription to the new matrix and refills. Matrix change events
 * are marshalled to the UI thread. Depending on the event, they trigger a full refill, an append
 * of rows, or AdjustAndUpdate. Preference changes only repaint, and DisposeMain unhooks both
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;

namespace CalroVex.Asphalt.Panels
{    
    public class MatrixListView : PrintableLightListView
    {
        private ResultsMatrix _resultsMatrix;
        private IVariablePreferences _preferences;
        /// <summary>
        /// Guards DisposeMain so that unhooking the handlers and disposing the components run only
        /// once.
        /// </summary>
        private bool _alreadyDisposed;
        private System.Windows.Forms.ImageList _imageList1;
        private System.ComponentModel.IContainer components;

        public MatrixListView()
        {
            DisableMouseInteraction = true;
            InitializeComponent();            
            BorderColor = Color.FromArgb(101, 147, 207);
            System.Diagnostics.Trace.WriteLine("MatrixListView.MatrixListView()");
        }

        [Browsable(false)]
        public IVariablePreferences Preferences
        {
            get { return _preferences; }
            // The setter moves the PreferenceChanged handler from the old object to the new one,
            // so a replaced preferences object no longer repaints this list.
            set
            {
                if (_preferences != null)
                {
                    _preferences.PreferenceChanged -=
                        PreferencesPreferenceChanged;
                }

                _preferences = value;

                if (_preferences != null)
                {
                    _preferences.PreferenceChanged +=
                        PreferencesPreferenceChanged;
                }
            }
        }

        public bool RefillWhenVisibilityChanges { get; set; }

        [Browsable(false)]
        public ResultsMatrix ResultsMatrix
        {
            get { return _resultsMatrix; }
            set
            {
                if (_resultsMatrix != null)
                {
                    _resultsMatrix.Events.OnChanged -= MatrixChanged;
                }

                _resultsMatrix = value;

                if (_resultsMatrix != null)
                {
                    _resultsMatrix.Events.OnChanged += MatrixChanged;
                }

                // The refill runs even when the value is null, which just clears the list.
                ThreadSafeFillList();
            }
        }

        /// <summary>
        /// Set by SetVariables. The same list instance is handed to every MatrixRowWrapper, and
        /// each row reads its columns from it.
        /// </summary>
        public List<IVariableDisplay> ColumnVariables { get; private set; }

        public void InitializeControl()
        {
            // Defaults: the last column is not stretched, and columns are sizable and
            // rearrangeable but not sortable.
            InitializeControl(false, true, false, true);            
        }

        public void InitializeControl(bool stretchLast, bool columnsSizable, 
            bool columnsSortable, bool columnsRearrangable)
        {
            StretchLast = stretchLast;
            ShowIcons = false;
            ColumnsSizable = columnsSizable;
            ColumnsSortable = columnsSortable;
            ColumnsRearrangable = columnsRearrangable;            
        }

        public void SetVariables(List<IVariableDisplay> variablesToDisplay)
        {
            // With an empty list the headers are removed but no refill happens, so any existing
            // rows are left in place.
            LightHeaders.Clear();

            var columnIndex = 0;
            ColumnVariables = variablesToDisplay;

            if (variablesToDisplay.Count > 0)
            {
                // Integer division splits the current width evenly; a width of 500 with 3
                // variables gives columns 166 wide.
                var columnWidth = Width / variablesToDisplay.Count;

                foreach (var variableDisplay in variablesToDisplay)
                {
                    // Name and units come from the current preferences, and units are appended
                    // when present; "Temp" with units "C" becomes "Temp (C)".
                    var colName = variableDisplay.GetCurrentName(_preferences);
                    var units = variableDisplay.GetCurrentUnits(_preferences);

                    if (!string.IsNullOrEmpty(units))
                    {
                        colName += " (" + units + ")";
                    }

                    AddColumn(colName, columnWidth, true, columnIndex++,
                        StringComparer, StringFormat, StringAlignment.Near, StringAlignment.Near);
                }

                ThreadSafeFillList();
            }            
        }

        protected override void DisposeMain(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                if (_preferences != null)
                {
                    _preferences.PreferenceChanged -=
                        PreferencesPreferenceChanged;
                }

                if (_resultsMatrix != null)
                {
                    _resultsMatrix.Events.OnChanged -= MatrixChanged;
                }

                // components is created in InitializeComponent, so it is set whenever the
                // constructor has run.
                components.Dispose();
            }

            _alreadyDisposed = true;
        }

        private void PreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            // A preference change only repaints; the column headers built by SetVariables are not
            // rebuilt here.
            Invalidate();
        }

        private delegate void MultipleEventsDelegate(MultipleEventArgs e);

        private void MatrixChanged(object sender, MultipleEventArgs e)
        {
            // Events raised off the UI thread are re-posted with BeginInvoke, so this call returns
            // before the list has been updated.
            if (InvokeRequired)
            {
                BeginInvoke(new MultipleEventsDelegate(MatrixChanged), e);
                return;
            }

            // ReSharper disable RedundantNameQualifier
            MatrixChanged(e);
            // ReSharper restore RedundantNameQualifier
        }

        private void MatrixChanged(MultipleEventArgs e)
        {
            using (Transaction.On(ResultsMatrix))
            {
                // The flags are not reset inside the loop, so once an event sets one, every later
                // event in the batch repeats that action. Repopulating wins over appending rows,
                // and appending wins over AdjustAndUpdate. For RowAdded followed by CellDSA, the
                // append branch runs for both events and AdjustAndUpdate is not reached.
                var adjustAndUpdate = false;
                var repopulateList = false;
                var adjustRowCount = false;

                for (var i = 0; i < e.Count; i++)
                {
                    switch ((ResultsMatrixEventType)e[i].Type)
                    {
                        case ResultsMatrixEventType.RowAdded:
                            {
                                adjustRowCount = true;
                                break;
                            }
                        case ResultsMatrixEventType.CellsAdded:
                            {
                                repopulateList = true;
                                break;
                            }
                        case ResultsMatrixEventType.CellDSA:
                            {
                                adjustAndUpdate = true;
                                break;
                            }
                        case ResultsMatrixEventType.TitleChanged:
                            {
                                repopulateList = true;
                                break;
                            }
                        case ResultsMatrixEventType.NotesChanged:
                            {
                                repopulateList = true;
                                break;
                            }
                    }

                    if (repopulateList)
                    {
                        ThreadSafeFillList();
                    }
                    else if (adjustRowCount)
                    {
                        LockPaintingToImage = true; 

                        // Starts at RowCount rather than 0, so only rows at or past that index get
                        // new wrappers; RowCount 10 with 12 points adds rows 10 and 11.
                        FillListHelper(RowCount);

                        LockPaintingToImage = false;

                        Refresh();
                    }                    
                    else if (adjustAndUpdate)
                    {                        
                        AdjustAndUpdate();
                    }                    
                }
            }
        }

        /// <summary>
        /// Used by ThreadSafeFillList to re-post itself with BeginInvoke.
        /// </summary>
        private delegate void ThreadSafeFillScalarListCallback();

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixListView));
            this._imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this._imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList1.ImageStream")));
            this._imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList1.Images.SetKeyName(0, "plus.bmp");
            this._imageList1.Images.SetKeyName(1, "minus.bmp");
            // 
            // MatrixListView
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MatrixListView";
            this.SmallImageList = this._imageList1;
            this.ResumeLayout(false);

        }
        
        private void ThreadSafeFillList()
        {
            if (InvokeRequired)
            {
                var writeLog = new ThreadSafeFillScalarListCallback(ThreadSafeFillList);
                BeginInvoke(writeLog);
                return;
            }

            LockPaintingToImage = true;

            // The list is cleared unconditionally, so with no matrix or no columns it ends up
            // empty.
            ClearList();

            if ((_resultsMatrix != null) && (ColumnVariables != null) &&
                (ColumnVariables.Count > 0))
            {
                FillListHelper(0);
            }

            LockPaintingToImage = false;
            
            Refresh();
        }

        private void FillListHelper(int startRow)
        {
            using (Transaction.On(ResultsMatrix))
            {
                // PointCount is re-read on each pass, inside the matrix transaction.
                for (var i = startRow; i < ResultsMatrix.PointCount; i++)
                {
                    var wrapper = new MatrixRowWrapper(_resultsMatrix,
                        i, ColumnVariables, _preferences);
                    AddRowItem(wrapper);
                }
            }
        }
    }    
}
