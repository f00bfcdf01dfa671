/*
 * Shows a small palette of segment types for the method editor list. The palette is filled once
 * from the accessor's source segment collection, and those items are added to the list each time
 * the form loads. Segments leave the palette either by dragging the selected items or by
 * double-clicking, which hands the editor list, palette list, accessor and the editor's segments
 * to TAMethodHelper. The window's location and client size are bound to application settings and
 * saved on dispose, and the form closes itself whenever it loses activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.UIComponents;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.ThermalGeneral.TAMethodEditor;

namespace CalroVex.ThermalGeneral
{

    /// <summary>
    /// Segment source palette form shown when clicking the segment input '+' button in the method editor.
    /// </summary>
    public class TAMethodSourceForm : Form
    {
        #region constructor

        private readonly iiAccessor accessor;

        /// <summary>
        ///     Constructor
        /// </summary>
        public TAMethodSourceForm(iiAccessor accessor, TAMethodEditListView lvEditor)
        {
            
            this.accessor = accessor;
            this.lvEditor = lvEditor;           
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            
            // Subtracting 24 from the client width keeps the single column inside the list;
            // OnResize repeats this whenever the form size changes.
            lvSegmentSource.Columns[0].Width = this.ClientRectangle.Width - 24;

            // Built once here; OnFormLoad clears the list and adds these same item instances each
            // time the form loads.
            SourceItems = iiAccessor.GetSourceSegmentCollection(accessor);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Event handler on form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The wait cursor goes on the main application form, not on this palette, and is set
            // back to Default after the items are added.
            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
            lvSegmentSource.Items.Clear();
            lvSegmentSource.Items.AddRange(this.SourceItems);
            MainApp.App.MainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Event handler on form resize
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event argument</param>
        /// <description>
        /// This function is mainly to resize the width of the first listview column so that
        /// There is no horizontal scroll bar.
        /// </description>
        private void OnResize(object sender, EventArgs e)
        {
            if (null != this.lvSegmentSource)
                this.lvSegmentSource.Columns[0].Width = this.ClientRectangle.Width - 24;
        }

        /// <summary>
        ///     Segment type items drag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSoruceItemDrag(object sender, ItemDragEventArgs e)
        {
            // Passes the list's SelectedItems collection itself as the drag data, so the drop
            // target receives every selected item at once; All lets the target choose copy or
            // move.
            this.lvSegmentSource.DoDragDrop(this.lvSegmentSource.SelectedItems, DragDropEffects.All);
        }

        /// <summary>
        ///     Event handler on double click the source list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDoubleClickSourceList(object sender, MouseEventArgs e)
        {
            // The editor list is passed twice, as the target control and as the owner of
            // TheSegments; both are read at the moment of the click.
            TAMethodHelper.CallOnDoubleClickSourceList(this.lvEditor, this.lvSegmentSource, this.accessor, this.lvEditor.TheSegments);
        }
        #endregion
        
        #region public properties

        public TAListView LvSegmentSource
        {
            get { return this.lvSegmentSource; }
            set { this.lvSegmentSource = value; }
        }
        #endregion

        #region private members

        /// <summary>
        ///     The method editor list that receives the segments.
        /// </summary>
        internal TAMethodEditListView lvEditor;

        /// <summary>
        ///     Segment type items in that source list.
        /// </summary>
        private readonly ListViewItem[] SourceItems;

        private TAListView lvSegmentSource;
        private ColumnHeader segmentHd;
        private ImageList imageList20;
        private ImageList SegmentImages;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region private methods

        /// <summary>
        /// Sets the drop effect for data dragged over the palette list. It gives Copy when KeyState
        /// is exactly 9, Move for any other key state, and None when the data's first listed format
        /// is not present. Events whose sender is the palette list itself return without setting an
        /// effect.
        /// </summary>
        private void OnSourceDragEnter(object sender, DragEventArgs e)
        {
            if (sender == this.lvSegmentSource) return; // dont accept drops from this source list.
            
            var formats = e.Data.GetFormats();
            if (e.Data.GetDataPresent(formats[0]))
            {
                e.Effect = (e.KeyState == 9) ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Closing on Deactivate makes the palette disappear as soon as focus moves to another
        /// window, such as the editor it feeds.
        /// </summary>
        private void OnFormDeactivate(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            // Save runs on every Dispose call, whether or not disposing is true. It writes the
            // MethodSourceFormLocation and MethodSourceFormSize values that the bindings in
            // InitializeComponent keep current.
            Properties.Settings.Default.Save();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter1 = new CalroVex.UIComponents.ListViewColumnSorter();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAMethodSourceForm));
            this.lvSegmentSource = new CalroVex.UIComponents.TAListView();
            this.segmentHd = new System.Windows.Forms.ColumnHeader();
            this.imageList20 = new System.Windows.Forms.ImageList(this.components);
            this.SegmentImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lvSegmentSource
            // 
            this.lvSegmentSource.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvSegmentSource.AllowDrop = true;
            this.lvSegmentSource.AlterColor = System.Drawing.Color.Empty;
            this.lvSegmentSource.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvSegmentSource.Column0ExtraPoints = 11;
            this.lvSegmentSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.segmentHd});
            resources.ApplyResources(this.lvSegmentSource, "lvSegmentSource");
            this.lvSegmentSource.Editing = false;
            this.lvSegmentSource.FullRowSelect = true;
            this.lvSegmentSource.GridLines = true;
            this.lvSegmentSource.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvSegmentSource.HeaderBackImage = null;
            this.lvSegmentSource.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvSegmentSource.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSegmentSource.HideSelection = false;
            this.lvSegmentSource.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvSegmentSource.IsDragging = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.lvSegmentSource.ItemFormats = new System.Drawing.StringFormat[] {
            stringFormat1};
            this.lvSegmentSource.LargeImageList = this.imageList20;
            this.lvSegmentSource.LastSelectedIndex = -1;
            this.lvSegmentSource.LastTopIndex = -1;
            listViewColumnSorter1.Order = System.Windows.Forms.SortOrder.Ascending;
            listViewColumnSorter1.SortColumn = 0;
            listViewColumnSorter1.SortTypes = null;
            this.lvSegmentSource.LvColumnSorter = listViewColumnSorter1;
            this.lvSegmentSource.Name = "lvSegmentSource";
            this.lvSegmentSource.OwnerDraw = true;
            this.lvSegmentSource.ParentForm = this;
            this.lvSegmentSource.PbDropGuidLine = null;
            this.lvSegmentSource.SelectedInstIndex = -1;
            this.lvSegmentSource.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.lvSegmentSource.SelectedTextColor = System.Drawing.Color.Black;
            this.lvSegmentSource.ShowGroups = false;
            this.lvSegmentSource.ShowItemToolTips = true;
            this.lvSegmentSource.SmallImageList = this.SegmentImages;
            this.lvSegmentSource.SortIndicatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.lvSegmentSource.StateImageList = this.imageList20;
            this.lvSegmentSource.UseCompatibleStateImageBehavior = false;
            this.lvSegmentSource.UseRowCursor = true;
            this.lvSegmentSource.View = System.Windows.Forms.View.Details;
            this.lvSegmentSource.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnSoruceItemDrag);
            this.lvSegmentSource.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnSourceDragEnter);
            this.lvSegmentSource.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClickSourceList);
            // 
            // segmentHd
            // 
            resources.ApplyResources(this.segmentHd, "segmentHd");
            // 
            // imageList20
            // 
            this.imageList20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
            this.imageList20.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20.Images.SetKeyName(0, "blank4x20.png");
            // 
            // SegmentImages
            // 
            this.SegmentImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SegmentImages.ImageStream")));
            this.SegmentImages.TransparentColor = System.Drawing.Color.Transparent;
            this.SegmentImages.Images.SetKeyName(0, "DataStorage");
            this.SegmentImages.Images.SetKeyName(1, "AirCool");
            this.SegmentImages.Images.SetKeyName(2, "HubEvent1");
            this.SegmentImages.Images.SetKeyName(3, "Equilibrate");
            this.SegmentImages.Images.SetKeyName(4, "GasFlowRate");
            this.SegmentImages.Images.SetKeyName(5, "HeaterPID");
            this.SegmentImages.Images.SetKeyName(6, "InitialTemperature");
            this.SegmentImages.Images.SetKeyName(7, "Isothermal");
            this.SegmentImages.Images.SetKeyName(8, "Jump");
            this.SegmentImages.Images.SetKeyName(9, "ModulateTemperature");
            this.SegmentImages.Images.SetKeyName(10, "Ramp");
            this.SegmentImages.Images.SetKeyName(11, "LnpControl");
            this.SegmentImages.Images.SetKeyName(12, "DataMark");
            this.SegmentImages.Images.SetKeyName(13, "Repeat");
            this.SegmentImages.Images.SetKeyName(14, "ACHeater");
            this.SegmentImages.Images.SetKeyName(15, "RepeatUntil");
            this.SegmentImages.Images.SetKeyName(16, "GasSelection");
            this.SegmentImages.Images.SetKeyName(17, "AbortNext");
            this.SegmentImages.Images.SetKeyName(18, "Step");
            this.SegmentImages.Images.SetKeyName(19, "DataCollectionRate");
            this.SegmentImages.Images.SetKeyName(20, "Park");
            this.SegmentImages.Images.SetKeyName(21, "FixedPower");
            this.SegmentImages.Images.SetKeyName(22, "FixedPwm");
            this.SegmentImages.Images.SetKeyName(23, "Standby");
            this.SegmentImages.Images.SetKeyName(24, "LidControl");
            this.SegmentImages.Images.SetKeyName(25, "LoadPan");
            this.SegmentImages.Images.SetKeyName(26, "UnloadPan");
            this.SegmentImages.Images.SetKeyName(27, "MarkEnd");
            this.SegmentImages.Images.SetKeyName(28, "IncrementTemperature");
            this.SegmentImages.Images.SetKeyName(29, "ZeroHeatFlow");
            this.SegmentImages.Images.SetKeyName(30, "FillLNP");
            this.SegmentImages.Images.SetKeyName(31, "Delay");
            this.SegmentImages.Images.SetKeyName(32, "Output24V");
            this.SegmentImages.Images.SetKeyName(33, "Hub");
            this.SegmentImages.Images.SetKeyName(34, "running");
            this.SegmentImages.Images.SetKeyName(35, "completed");
            this.SegmentImages.Images.SetKeyName(36, "electromagnet");
            this.SegmentImages.Images.SetKeyName(37, "balanceflowrate");
            this.SegmentImages.Images.SetKeyName(38, "hiresramp");
            this.SegmentImages.Images.SetKeyName(39, "hiressensitivity");
            this.SegmentImages.Images.SetKeyName(40, "HubEvent2");
            this.SegmentImages.Images.SetKeyName(41, "BlendGas");
            this.SegmentImages.Images.SetKeyName(42, "RampGasBlend");
            this.SegmentImages.Images.SetKeyName(43, "StepGasBlend");
            this.SegmentImages.Images.SetKeyName(44, "IncrementGasBlend");
            // 
            // TAMethodSourceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = global::CalroVex.ThermalGeneral.Properties.Settings.Default.MethodSourceFormSize;
            this.Controls.Add(this.lvSegmentSource);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "MethodSourceFormLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "MethodSourceFormSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Location = global::CalroVex.ThermalGeneral.Properties.Settings.Default.MethodSourceFormLocation;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TAMethodSourceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Deactivate += new System.EventHandler(this.OnFormDeactivate);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
