/*
 * Shows the DMA clamps held by a geometry manager in a ListView and reports selection changes to
 * its host. FillList rebuilds the items from the manager and marks the manager's selected clamp
 * with SelectFlag and an italic font. Before that, the constructor extends each image list so that
 * every clamp icon has a ticked copy, which SelectFlag switches to. A change of selection raises
 * OnSelectedClampsChanged with the current selection, while a double-click flags the single
 * selected item as active and raises SelectedClampChanged with its clamp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.SimpleStep.Properties;
using Point = System.Drawing.Point;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    public class ClampListViewControl : System.Windows.Forms.UserControl
    {
        private IContainer components;
        private ListView clampListView;
        private ToolTip toolTip1;
        private ColumnHeader shapeHdr;
        private ColumnHeader typeHeader;
        private ColumnHeader nameHdr;
        private ImageList clampImageSmall;
        private ImageList clampImageLarge;
        private List<string> geomNameIcon = new List<string>();
        private List<Icon> geomIcon = new List<Icon>();
        /// <summary>
        /// A single italic font shared by the active item; FillList and Dispose release it before
        /// it is replaced or dropped.
        /// </summary>
        private Font activeFont;

        /// <summary>
        ///     Constructor
        /// </summary>
        public ClampListViewControl()
        {
            InitializeComponent();

            // Overrides the Details view set in InitializeComponent; hosts can switch it through
            // the ListView property.
            clampListView.View = System.Windows.Forms.View.Tile;

            // Must run after InitializeComponent has loaded the image lists, because the ticked
            // copies are drawn from the loaded icons.
            addBigImageActive();
            addSmallImageActive();
        }

        /// <summary>
        /// Rebuilds the list from scratch between BeginUpdate and EndUpdate so the control redraws
        /// once. It returns the number of clamp items added; geometries that are not IDmaClamp are
        /// skipped and not counted.
        /// </summary>
        public int FillList(IGeometryManager geomMgr)
        {
            clampListView.BeginUpdate();        // refreshing the widget display
            clampListView.Items.Clear();
            if (activeFont != null)
            {
                activeFont.Dispose();
                activeFont = null;
            }

            geomNameIcon.Clear();
            geomIcon.Clear();

            IGeometryDoc[] geometryDocs = geomMgr.GetGeometries();      // all geometries in the directory

            foreach (IGeometryDoc geometryDoc in geometryDocs)
            {
                if (geometryDoc.Geometry is IDmaClamp)
                {
                    IDmaClamp theClamp = geometryDoc.Geometry as IDmaClamp;     // get this clamp
                    ClampListViewItem listItem = new ClampListViewItem( theClamp, geometryDoc.Id );

                    // Compares by reference with the manager's selected geometry, and the match
                    // gets the ticked icon and the italic font. The font is created on the first
                    // match only and reused for any later match.
                    if (theClamp == geomMgr.SelectedGeometry )
                    {
                        listItem.SelectFlag = true;
                        if (activeFont == null)
                            activeFont = new Font( this.Font, FontStyle.Italic );
                        listItem.Font = activeFont;
                    }
                    clampListView.Items.Add( listItem );
                }
            }
            clampListView.EndUpdate();

            return clampListView.Items.Count;               // number of geometries added
        }


        /// <summary>
        ///     List of selected clamps ( single pick only but a set is returned )
        /// </summary>
        public List<ClampListViewItem> SelectedClamps
        {
            // Copies the selected items into a new list, so callers can keep or change it without
            // touching the control; the list is empty when nothing is selected.
            get
            {
                List<ClampListViewItem> set = new List<ClampListViewItem>();
                foreach (ClampListViewItem item in clampListView.SelectedItems)
                {
                    set.Add( item );
                }
                return set;
            }
        }


        /// <summary>
        ///     View mode of the clamp list
        /// </summary>
        public View ListView
        {
            get
            {
                return clampListView.View;
            }
            set
            {
                clampListView.View = value;
            }
        }


        public delegate void ClampSet( List<ClampListViewItem> clampSet );
        public event ClampSet OnSelectedClampsChanged;             // some clamps selected or not

        /// <summary>
        /// Notifies listeners that the clamp selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onSelGeometryChng(object sender, EventArgs e)
        {
            // Wired to SelectedIndexChanged; it passes a fresh copy of the selection, which is
            // empty when items have been deselected.
            if (OnSelectedClampsChanged != null)
                OnSelectedClampsChanged( SelectedClamps );  // notify possible listeners
        }



        /// <summary>
        /// Appends a ticked copy of each large icon. Each 32x32 copy holds the original at the
        /// origin, with the tick scaled into the 16x16 square that starts at x=16, y=0. The count
        /// is read before the loop so the copies it appends are not processed again. With the nine
        /// keyed images, the copy of image i lands at index i + 9, the offset ClampListViewItem
        /// uses for SelectFlag.
        /// </summary>
        private void addBigImageActive()
        {
            Rectangle dest = new Rectangle( 16, 0, 16, 16 );    // offset determines where you draw the tick
            Bitmap active = Resources.GeometryActiveTick;
            // MakeTransparent with no argument treats the colour of the bitmap's lower-left pixel
            // as transparent.
            active.MakeTransparent();

            int index = clampImageLarge.Images.Count;
            for (int i = 0; i < index; i++)
            {
                // Create a new image from the original that we can modify
                using (Bitmap bm = new Bitmap( 32, 32 ))
                {
                    using (Graphics gr = Graphics.FromImage( bm ))
                    {
                        Image curr = (Image)clampImageLarge.Images[i];  //  what image are we adding to?
                        gr.DrawImage( curr, 0, 0 );                 // draw original
                        gr.DrawImage( active, dest );               // draw tick into dest

                        clampImageLarge.Images.Add( bm );           // append the larger bitmap into the list
                    }
                }
            }
        }


        /// <summary>
        /// Uses the same scheme for the 16x16 list, but draws the tick into a 15x15 square at the
        /// origin, so it covers nearly the whole icon.
        /// </summary>
        private void addSmallImageActive()
        {
            Rectangle dest = new Rectangle( 0, 0, 15, 15 );     // offset determines where you draw the tick
            Bitmap active = Resources.GeometryActiveTick;
            active.MakeTransparent();

            int index = clampImageSmall.Images.Count;
            for (int i = 0; i < index; i++)
            {
                // Create a new image from the original that we can modify
                using (Bitmap bm = new Bitmap( 16, 16 ))
                {
                    using (Graphics gr = Graphics.FromImage( bm ))
                    {
                        Image curr = (Image)clampImageSmall.Images[i];          // what image are we adding to?
                        gr.DrawImage( curr, 0, 0 );                 // draw original
                        gr.DrawImage( active, dest );               // draw tick into dest    

                        clampImageSmall.Images.Add( bm );           // append the bitmap into the list
                    }
                }
            }
        }



        /// <summary>
        ///     Handle double click on an item.
        ///     Selects the clicked clamp and informs the listeners
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDblClickClamp(object sender, EventArgs e)
        {
            IDmaClamp clamp;
            // Only a single-item selection raises SelectedClampChanged. The handler is copied to a
            // local first, so a listener removed between the null check and the call is not
            // invoked through a null reference.
            if (setSelectedClamp( out clamp ))
            {
                EventHandler<SelectedClampEventArgs> thisEvent = SelectedClampChanged;
                if (thisEvent != null)
                    thisEvent( this, new SelectedClampEventArgs { Clamp = clamp } );       // inform
            }
        }


        /// <summary>
        ///     Flags the selected clamp or index
        /// </summary>
        /// <param name="selectedClamp">the clamp matching the index</param>
        /// <returns>true if the clamp was successful selected</returns>
        private bool setSelectedClamp(out IDmaClamp selectedClamp)
        {
            // Returns true whenever exactly one item is selected, and sets SelectFlag on the
            // chosen item while clearing it on every other, so only the chosen one shows its
            // ticked icon. selectedClamp stays null if the item at that index is not a
            // ClampListViewItem. For example, with three items and index 1 selected, items 0 and 2
            // get their plain icons and item 1 its ticked one.
            selectedClamp = null;
            if (clampListView.SelectedIndices.Count == 1)
            {
                int index = clampListView.SelectedIndices[0];
                for (int i = 0; i < clampListView.Items.Count; i++)
                {
                    ClampListViewItem item = clampListView.Items[i] as ClampListViewItem;
                    if (item != null)
                    {
                        item.SelectFlag = ( index == i );
                        if (index == i)
                        {
                            selectedClamp = item.Clamp;
                        }
                    }
                }
                return true;
            }
            return false;
        }


        public event EventHandler<SelectedClampEventArgs> SelectedClampChanged;




        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            // The italic font is created by FillList rather than held by the designer container,
            // so it has to be released separately here.
            if (disposing && activeFont != null)
            {
                activeFont.Dispose();
                activeFont = null;
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Both image lists receive the same nine keys in the same order, so a given index picks
        /// the same clamp picture at either size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClampListViewControl));
            this.clampListView = new System.Windows.Forms.ListView();
            this.nameHdr = new System.Windows.Forms.ColumnHeader();
            this.typeHeader = new System.Windows.Forms.ColumnHeader();
            this.shapeHdr = new System.Windows.Forms.ColumnHeader();
            this.clampImageLarge = new System.Windows.Forms.ImageList(this.components);
            this.clampImageSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // clampListView
            // 
            this.clampListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHdr,
            this.typeHeader,
            this.shapeHdr});
            resources.ApplyResources(this.clampListView, "clampListView");
            this.clampListView.LargeImageList = this.clampImageLarge;
            this.clampListView.Name = "clampListView";
            this.clampListView.SmallImageList = this.clampImageSmall;
            this.clampListView.UseCompatibleStateImageBehavior = false;
            this.clampListView.View = System.Windows.Forms.View.Details;
            this.clampListView.SelectedIndexChanged += new System.EventHandler(this.onSelGeometryChng);
            this.clampListView.DoubleClick += new System.EventHandler(this.onDblClickClamp);
            // 
            // nameHdr
            // 
            resources.ApplyResources(this.nameHdr, "nameHdr");
            // 
            // typeHeader
            // 
            resources.ApplyResources(this.typeHeader, "typeHeader");
            // 
            // shapeHdr
            // 
            resources.ApplyResources(this.shapeHdr, "shapeHdr");
            // 
            // clampImageLarge
            // 
            this.clampImageLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("clampImageLarge.ImageStream")));
            this.clampImageLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.clampImageLarge.Images.SetKeyName(0, "ClampedBendingDual.ico");
            this.clampImageLarge.Images.SetKeyName(1, "TensionFilm.ico");
            this.clampImageLarge.Images.SetKeyName(2, "Compression.ico");
            this.clampImageLarge.Images.SetKeyName(3, "ShearSandwich.ico");
            this.clampImageLarge.Images.SetKeyName(4, "FreeBending3Point.ico");
            this.clampImageLarge.Images.SetKeyName(5, "TensionFiber.ico");
            this.clampImageLarge.Images.SetKeyName(6, "penetration.ico");
            this.clampImageLarge.Images.SetKeyName(7, "manualFactor.ico");
            this.clampImageLarge.Images.SetKeyName(8, "ClampedBendingSingle.ico");
            // 
            // clampImageSmall
            // 
            this.clampImageSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("clampImageSmall.ImageStream")));
            this.clampImageSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.clampImageSmall.Images.SetKeyName(0, "ClampedBendingDual.ico");
            this.clampImageSmall.Images.SetKeyName(1, "TensionFilm.ico");
            this.clampImageSmall.Images.SetKeyName(2, "Compression.ico");
            this.clampImageSmall.Images.SetKeyName(3, "ShearSandwich.ico");
            this.clampImageSmall.Images.SetKeyName(4, "FreeBending3Point.ico");
            this.clampImageSmall.Images.SetKeyName(5, "TensionFiber.ico");
            this.clampImageSmall.Images.SetKeyName(6, "penetration.ico");
            this.clampImageSmall.Images.SetKeyName(7, "manualFactor.ico");
            this.clampImageSmall.Images.SetKeyName(8, "ClampedBendingSingle.ico");
            // 
            // ClampListViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.clampListView);
            this.Name = "ClampListViewControl";
            this.ResumeLayout(false);

        }
    }



    /// <summary>
    ///     Event data carrying the selected clamp
    /// </summary>
    public class SelectedClampEventArgs : EventArgs
    {
        /// <summary>
        ///     Clamp selected for a given index
        /// </summary>
        public IDmaClamp Clamp { get; set; }
    }
}
