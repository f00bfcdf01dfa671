using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    /// <summary>
    /// This control wraps a single-column ListView of geometries. Item image keys follow the
    /// pattern Type, Type + "Active" and Type + "Calibrate".
    /// </summary>
    public class GeometryListView : UserControl
    {
        private class GeometryListViewItemComparer : IComparer<GeometryListViewItem>
        {
            public int Compare(GeometryListViewItem item1, GeometryListViewItem item2)
            {
                // Any null item compares as equal, so its position after the sort is not defined.
                if (item1 != null && item2 != null)
                {
                    // The underlying objects may be (or may not be) suitable for comparison.  The geometry name
                    // is really the only way to decide what order the geometries end up in.
                    var geometry1 = item1.Geometry;
                    var geometry2 = item2.Geometry;
                    if (geometry1 != null && geometry2 != null)
                    {
                        // No need to worry about RheologyCollection vs RheologyGeneral - same implementation.
                        return string.Compare(geometry1.Name, geometry2.Name, false, CultureInfo.CurrentCulture);
                    }
                }

                // This is also reached when either item has no geometry, such as the text-only
                // items.
                return 0;
            }
        }

        /// <summary>An extension of the ListViewItem class that provides for improved functionality in the geometry manager context.</summary>
        public class GeometryListViewItem : ListViewItem
        {
            #region Private Data Members

            /// <summary>
            /// This is null for items built from text alone. GeometryType then reports Unknown.
            /// </summary>
            private readonly IGeometry _geometry;
            #endregion

            #region Constructors

            /// <summary>An extension of the ListViewItem class that provides for improved functionality in the geometry manager context.</summary>
            /// <param name="geometry">An object that implements the IGeometry interface.</param>
            /// <param name="imageIndex">A numeric index that points into an image collection.</param>
            /// <remarks>The geometry/type interfaces are used to minimize interaction between packages.  The views don't need to know
            /// about each of the specific geometry/instrument combinations - they don't really perform any important operations.</remarks>
            public GeometryListViewItem(IGeometry geometry, int imageIndex)
                : base(geometry.Name, imageIndex)
            {
                _geometry = geometry;

                // Provide for the tooltip information.
                ToolTipText = geometry.Name;
            }

            /// <summary>An extension of the ListViewItem class that provides for improved functionality in the geometry manager context.</summary>
            /// <param name="text">The text to be placed into the ListView item.</param>
            public GeometryListViewItem(string text)
                : base(text, -1)
            {
            }

            /// <summary>An extension of the ListViewItem class that provides for improved functionality in the geometry manager context.</summary>
            /// <remarks>Improves memory footprint for lightweight modes of operation where a file view wants to know
            /// only the text within the item, not the geometry associated with it.</remarks>
            protected GeometryListViewItem()
            {
            }

            #endregion

            /// <summary>Gets the numerical value of the geometry type.</summary>
            /// <value>A geometry type</value>
            public GeometryType GeometryType { get { return _geometry?.Type ?? GeometryType.Unknown; } }

            /// <summary>Gets an interface pointer to the underlying geometry.</summary>
            /// <value>An interface of the specified type.</value>
            public IGeometry Geometry { get { return _geometry; } }
        }

        /// <summary>
        /// This flag guards against FillList re-entering itself, for example when a message is
        /// pumped during the fill. It is always cleared in the finally block.
        /// </summary>
        private bool _fillListInProgress;
        private ListView filesListView;
        private ImageList imageList;
        private ColumnHeader columnHeader1;
        private System.ComponentModel.IContainer components = null;

        public GeometryListView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseImageListResources();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        public event EventHandler SelectedIndexChanged;
        #endregion

        #region Properties

        /// <summary>Gets the count of files currently displayed.</summary>
        /// <value>A value suitable for reading from GeometryListView user control level of abstraction.</value>
        [Browsable(false)]
        public int Count => filesListView.SafeFunc(() => filesListView?.Items?.Count ?? 0);

        /// <summary>Gets a value indicating whether any file has been selected.</summary>
        /// <value>A value suitable for reading from GeometryListView user control level of abstraction.</value>
        [Browsable(false)]
        public bool AnySelected => filesListView.SafeFunc(() => filesListView?.SelectedItems?.Count > 0);

        /// <summary>Gets a pointer to the selected geometry.</summary>
        /// <value>A value suitable for reading from GeometryListView user control level of abstraction.</value>
        [Browsable(false)]
        public IGeometry SelectedGeometry => filesListView.SafeFunc(() =>
                                                                 {
                                                                     IGeometry validFile = null;

                                                                     var selected = filesListView.SelectedItems;
                                                                     if (selected.Count > 0)
                                                                     {
                                                                         // Forget about the ExperimentInformation, it's simpler to wrap the geometry up and decode it as needed.
                                                                         var selectedItem = filesListView.SelectedItems[0] as GeometryListViewItem;
                                                                         if (selectedItem != null)
                                                                         {
                                                                             validFile = selectedItem.Geometry;
                                                                         }
                                                                     }

                                                                     return validFile;
                                                                 });

        public bool ShowItemToolTips
        {
            get
            {
                return filesListView.SafeFunc(() => filesListView.ShowItemToolTips);
            }

            set
            {
                filesListView.SafeAction(() => filesListView.ShowItemToolTips = value);
            }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                if (InvokeRequired)
                {
                    return (ContextMenuStrip)Invoke(new Func<ContextMenuStrip>(() => base.ContextMenuStrip));
                }

                return base.ContextMenuStrip;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(() => base.ContextMenuStrip = value));
                }
                else
                {
                    base.ContextMenuStrip = value;
                }
            }
        }
        #endregion

        #region GeneralMethods

        /// <summary>Enumerate through the instruments and identify the data files.</summary>
        public void FillList(GeometryManager geometryManager)
        {
            FillList(geometryManager, false);
        }

        /// <summary>Enumerate through the instruments and identify the data files.</summary>
        /// <param name="geometryManager">A pointer to the geometry manager.</param>
        /// <param name="lightweight">If true, the icons are tracked as preloaded indexes instead of System.Drawing.Image allocations.
        /// This value is required because certain of the applications use improved mechanisms for managing icons.</param>
        public void FillList(GeometryManager geometryManager, bool lightweight)
        {
            // Pre-generate the icons and names.
            // Rebuild the collection from scratch - if a GDI+ resource exception interrupts
            // the fill we must not allow the ListView to retain indexes into the old ImageList.
            filesListView.SafeAction(() =>
            {
                // A nested call made while a fill is already running is dropped, not queued.
                if (_fillListInProgress)
                    return;

                _fillListInProgress = true;
                // Merged icons created here are owned by this call. The finally block disposes
                // them after their 16x16 copies have been added to the image list.
                var ephemeralIcons = new List<Icon>();
                var layoutSuspended = false;
                try
                {
                    filesListView.BeginUpdate();
                    filesListView.SuspendLayout();
                    layoutSuspended = true;

                var icons = new List<Icon>();
                var iconNames = new List<string>();
                var items = new List<GeometryListViewItem>();

                // The geometries are read and sorted before the list is touched. A failure at this
                // stage leaves the existing items in place.
                var geometries = geometryManager.GetGeometries();
                foreach (var geometryDoc in geometries)
                {
                    var geometry = geometryDoc.Geometry;

                    if (lightweight)
                    {
                        // A pointer to an ExperimentInformation object needs a geometry type...
                        items.Add(new GeometryListViewItem(geometry, -1));
                    }
                    else
                    {
                        // Retrieve images from the geometry for display.
                        int imageIndex;
                        // When the icons cannot be built, the item is still listed, but with no
                        // image.
                        if (!TryBuildGeometryListIcons(geometry, icons, iconNames, ephemeralIcons, out imageIndex))
                        {
                            items.Add(new GeometryListViewItem(geometry, -1));
                        }
                        else
                        {
                            items.Add(new GeometryListViewItem(geometry, imageIndex));
                        }
                    }
                }

                // The items are sorted by name using the current culture. Image indexes are not
                // affected by the sort.
                items.Sort(new GeometryListViewItemComparer());

                // Unbind the old icons before replacing them so an exception earlier
                // in the method cannot leave the ListView with stale/out-of-range indexes.
                UnbindImageList();

                // Clear all items in the list.
                filesListView.Items.Clear();

                // Lightweight mode doesn't have the need for icons (mostly used for file open context).
                // Icons are managed in another way in RheologyAnalysis.
                if (lightweight)
                {
                    var lightItems = new List<ListViewItem>(items.Count);
                    foreach (var item in items)
                    {
                        lightItems.Add(item);
                    }
                    // Lightweight mode leaves the image lists unbound. The finally block relies on
                    // that to skip rebinding them.
                    filesListView.Items.AddRange(lightItems.ToArray());
                    return;
                }

                // The image list is cleared only after it has been unbound, so the native list
                // never points at removed indexes.
                ClearImageList(imageList);
                // The image list is keyed by name. Items that have an icon are given the index
                // of their type key, so a skipped icon does not shift the other items.
                PopulateImageList(imageList, icons, iconNames);
                filesListView.SmallImageList = imageList;
                filesListView.LargeImageList = imageList;

                var listItems = new List<ListViewItem>(items.Count);
                foreach (var item in items)
                {
                    if (item.ImageIndex >= 0)
                    {
                        item.ImageIndex = imageList.Images.IndexOfKey(item.GeometryType.ToString());
                    }

                    listItems.Add(item);
                }

                filesListView.Items.AddRange(listItems.ToArray());
                }
                catch (ObjectDisposedException)
                {
                    // A disposed control is rethrown rather than logged, because continuing the
                    // fill would be pointless.
                    throw;
                }
                catch (ExternalException ex)
                {
                    Trace.WriteLine("GeometryListView.FillList GDI+ failure: " + ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    Trace.WriteLine("GeometryListView.FillList ImageList failure: " + ex.Message);
                }
                catch (TargetInvocationException ex)
                {
                    Trace.WriteLine("GeometryListView.FillList resource failure: " + ex.Message);
                }
                finally
                {
                    DisposeEphemeralIcons(ephemeralIcons);

                    // Always leave rendering enabled: when lightweight mode added items before
                    // a .NET icon stream failure, bound-but-unrendered rows would hide all rows.
                    try
                    {
                        if (layoutSuspended)
                        {
                            filesListView.ResumeLayout();
                        }

                        // If an exception struck between unbinding and rebinding, the image list
                        // is restored here so that the later images can still be drawn.
                        if (!lightweight && filesListView.SmallImageList == null)
                        {
                            filesListView.SmallImageList = imageList;
                            filesListView.LargeImageList = imageList;
                        }

                        // EndUpdate always runs here to balance BeginUpdate. Without it the list
                        // would stay frozen and show nothing.
                        filesListView.EndUpdate();
                    }
                    catch (ObjectDisposedException)
                    {
                        throw;
                    }
                    catch (ExternalException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }

                    // The flag is cleared last so that a new fill can start only after this
                    // cleanup has finished.
                    _fillListInProgress = false;
                }
            });
        }

        private bool TryBuildGeometryListIcons(IGeometry geometry, List<Icon> icons, List<string> iconNames, List<Icon> ephemeralIcons, out int imageIndex)
        {
            // The index starts at -1 so that a failed build leaves the caller with "no image".
            imageIndex = -1;

            try
            {
                var typeImage = geometry.TypeImage;
                var typeImageActive = geometry.TypeImageActive;
                var typeImageCalibrating = geometry.TypeImageCalibrating;

                // A type image shared between geometries is added only once. IndexOf compares by
                // reference or by Equals.
                imageIndex = icons.IndexOf(typeImage);
                if (imageIndex < 0)
                {
                    imageIndex = icons.Count;
                    icons.Add(typeImage);
                    iconNames.Add(geometry.Type.ToString());
                }

                // Each key is added once per type name. A second geometry of the same type reuses
                // its active and calibrating icons.
                var activeName = geometry.Type.ToString() + "Active";
                if (iconNames.IndexOf(activeName) < 0)
                {
                    if (typeImageActive == null)
                    {
                        // When the geometry provides no active icon, a tick is overlaid on the
                        // base icon. The merged icon goes into ephemeralIcons so that it gets
                        // disposed.
                        var activeIcon = MakeActiveIcon(icons[imageIndex]);
                        icons.Add(activeIcon);
                        ephemeralIcons.Add(activeIcon);
                    }
                    else
                    {
                        icons.Add(typeImageActive);
                    }

                    iconNames.Add(activeName);
                }

                var calibratingName = geometry.Type.ToString() + "Calibrate";
                if (iconNames.IndexOf(calibratingName) < 0)
                {
                    if (typeImageCalibrating == null)
                    {
                        var calibratingIcon = MakeCalibratingIcon(icons[imageIndex]);
                        icons.Add(calibratingIcon);
                        ephemeralIcons.Add(calibratingIcon);
                    }
                    else
                    {
                        icons.Add(typeImageCalibrating);
                    }

                    iconNames.Add(calibratingName);
                }

                return true;
            }
            catch (Exception ex) when (IsIconResourceFailure(ex))
            {
                // A single misconnected geometry must not kill the full design list.
                Trace.WriteLine("GeometryListView skipped icon for " + geometry.Type + ": " + ex.Message);
                // On failure some icons may already have been added for this geometry. The lists
                // keep them, so later indexes still count those entries.
                return false;
            }
        }

        /// <summary>
        /// Covers multiple .NET and WinForms failures when loading geometry icon .ico streams
        /// (main stream, reconnect stream, or 16x16 copy) so list creation degrades per-item.
        /// </summary>
        private static bool IsIconResourceFailure(Exception ex)
        {
            // The whole inner exception chain is walked, because icon failures are often wrapped
            // by reflection or by resource loading.
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (current is ExternalException || current is InvalidOperationException)
                    return true;

                // Icon disposed/corrupt streams surface as Win32Exception (e.g. ERROR_INVALID_PARAMETER).
                if (current is Win32Exception windowsException && windowsException.NativeErrorCode == 8)
                    return true;
            }

            // A TargetInvocationException is treated as an icon failure even when none of its
            // inner exceptions matched.
            return ex is TargetInvocationException;
        }

        /// <summary>
        /// Adds 16x16 copies of each icon/name pair to the supplied image collection
        /// without disposing source icons (geometry manager resources stay valid).
        /// </summary>
        private static void PopulateImageList(ImageList target, IList<Icon> icons, IList<string> iconNames)
        {
            // With no icons there is nothing to add, and the list stays empty after
            // ClearImageList.
            if (icons.Count == 0)
                return;

            for (var i = 0; i < icons.Count; i++)
            {
                var icon = icons[i];
                // A null icon is skipped without adding its name, which shifts the positions of
                // every image after it.
                if (icon == null)
                    continue;

                try
                {
                    var name = iconNames[i];
                    // A key that is already present is skipped, so duplicate names never produce a
                    // second image.
                    if (target.Images.IndexOfKey(name) < 0)
                    {
                        using (var temp = new Icon(icon, new Size(16, 16)))
                        using (var bitmap = temp.ToBitmap())
                        {
                            // A clone is added because the bitmap is disposed when this using
                            // block ends.
                            target.Images.Add(name, (Image)bitmap.Clone());
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    // ObjectDisposedException derives from InvalidOperationException, so it must
                    // be rethrown before the filter below catches it.
                    throw;
                }
                catch (Exception ex) when (
                    ex is ExternalException || ex is ArgumentException || ex is InvalidOperationException)
                {
                    Trace.WriteLine("GeometryListView skipped icon '" + iconNames[i] + "': " + ex.Message);
                }
            }
        }

        private static void ClearImageList(ImageList imagesToClear)
        {
            if (imagesToClear == null)
                return;

            imagesToClear.Images.Clear();
        }

        /// <summary>
        /// Clears ListView references to the shared image list.
        /// Call before Images.Clear() so ComCtl32 never references removed indexes.
        /// </summary>
        private void UnbindImageList()
        {
            // The image lists are unbound here so that ComCtl32 stops referencing image indexes
            // before they are cleared.
            filesListView.SmallImageList = null;
            filesListView.LargeImageList = null;
        }

        private void ReleaseImageListResources()
        {
            UnbindImageList();
            // The images are cleared but not disposed one by one, unlike in RemoveImages.
            imageList?.Images.Clear();
        }

        private static void DisposeEphemeralIcons(List<Icon> ephemeralIcons)
        {
            if (ephemeralIcons == null)
                return;

            foreach (var icon in ephemeralIcons)
            {
                icon?.Dispose();
            }

            ephemeralIcons.Clear();
        }

        private Icon MakeActiveIcon(Icon geometryIcon)
        {
            using (var active = new Bitmap(Resources.GeometryActiveTick))
            {
                // The overlay bitmap is disposed when this block ends, so the merged icon must not
                // depend on it.
                return MergedImage.MakeMergedIcon(geometryIcon, active);
            }
        }

        private Icon MakeCalibratingIcon(Icon geometryIcon)
        {
            using (var active = new Bitmap(Resources.GeometryActive))
            {
                return MergedImage.MakeMergedIcon(geometryIcon, active);
            }
        }

        public static void RemoveImages(ImageList imagesToRemove)
        {
            while (imagesToRemove.Images.Count > 0)
            {
                // Images are removed from the end so that the remaining indexes stay valid while
                // the list is emptied.
                var image = imagesToRemove.Images[imagesToRemove.Images.Count - 1];
                imagesToRemove.Images.RemoveAt(imagesToRemove.Images.Count - 1);

                image.Dispose();
            }
        }

        /// <summary>Selects the item at the specified index.</summary>
        /// <param name="index">An integer index.</param>
        public void Select(int index)
        {
            // An index outside the range throws inside SafeAction.
            filesListView.SafeAction(() => filesListView.Items[index].Selected = true);
        }

        public void SelectGeometry(IGeometry geometry)
        {
            filesListView.SafeAction(() =>
            {
                filesListView.BeginUpdate();

                foreach (ListViewItem listViewItem in filesListView.Items)
                {
                    // There should only be geometry items in this ListView...
                    var item = listViewItem as GeometryListViewItem;
                    // This check reports any item that is not a geometry item. The null guard that
                    // follows still skips such an item if the check does not throw.
                    CheckParameter.ForNull(item, null);

                    if (item != null)
                    {
                        // Geometries are matched by reference, so a different instance of the same
                        // geometry will not be selected.
                        listViewItem.Selected = item.Geometry == geometry;
                    }
                }

                filesListView.EndUpdate();
            });
        }

        public void MakeActiveGeometry(IGeometry geometry, bool isCalibrating)
        {
            filesListView.SafeAction(() =>
            {
                filesListView.BeginUpdate();

                foreach (var listViewItem in filesListView.Items)
                {
                    // There should only be geometry items in this ListView...
                    var item = listViewItem as GeometryListViewItem;
                    CheckParameter.ForNull(item, null);

                    if (item != null)
                    {
                        // A non-matching item falls back to its plain type icon, which clears any
                        // earlier active or calibrating mark.
                        var imageKey = item.Geometry.Type.ToString();

                        // When present in calibration mode, make an active calibration geometry.
                        if (item.Geometry == geometry)
                        {
                            if (isCalibrating)
                            {
                                imageKey += "Calibrate";
                            }
                            else
                            {
                                imageKey += "Active";
                            }
                        }

                        // IndexOfKey returns -1 for a missing key, which shows no image. That is
                        // the case in lightweight mode or when the icon was skipped.
                        item.ImageIndex = imageList.Images.IndexOfKey(imageKey);
                    }
                }

                filesListView.EndUpdate();
            });
        }

        /// <summary>Clears the current item (no selected item).</summary>
        public void ClearSelection()
        {
            filesListView.SafeAction(() =>
            {
                filesListView.BeginUpdate();
                filesListView.SelectedItems.Clear();
                filesListView.EndUpdate();
            });
        }

        #endregion

        private void FilesListViewSizeChanged(object sender, EventArgs e)
        {
            // The column is narrowed by the scroll bar's width so that it never forces a
            // horizontal scroll bar.
            this.columnHeader1.Width = filesListView.Width - SystemInformation.VerticalScrollBarWidth;

            Trace.WriteLine("FilesListView size changed " + filesListView.Width + " scroll " + SystemInformation.VerticalScrollBarWidth);
        }

        private void FilesListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            // The ListView is passed on as the sender, not this control.
            SelectedIndexChanged?.Invoke(sender, e);
        }

        private void FilesListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The double click is raised on this control so that a form can subscribe to
            // MouseDoubleClick.
            OnMouseDoubleClick(e);
        }

        private void FilesListViewDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (e.Item == null)
                return;

            e.DrawBackground();
            if ((e.State & ListViewItemStates.Focused) != 0)
            {
                e.DrawFocusRectangle();
            }

            if (e.Item.ImageIndex >= 0)
            {
                // This assumes an image list is bound whenever ImageIndex is 0 or greater.
                var image = e.Item.ImageList.Images[e.Item.ImageIndex];
                e.Item.ImageList.Draw(
                    e.Graphics,
                    e.Bounds.Left,
                    e.Bounds.Top + (e.Bounds.Height - image.Height) / 2,
                    image.Width,
                    image.Height,
                    e.Item.ImageIndex);
            }

            e.DrawText();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryListView));
            this.filesListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.imageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // filesListView
            // 
            this.filesListView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            resources.ApplyResources(this.filesListView, "filesListView");
            this.filesListView.FullRowSelect = true;
            this.filesListView.HeaderStyle = ColumnHeaderStyle.None;
            this.filesListView.HideSelection = false;
            this.filesListView.LargeImageList = this.imageList;
            this.filesListView.MultiSelect = false;
            this.filesListView.Name = "filesListView";
            this.filesListView.ShowItemToolTips = true;
            this.filesListView.SmallImageList = this.imageList;
            this.filesListView.UseCompatibleStateImageBehavior = false;
            this.filesListView.View = View.Details;
            this.filesListView.DrawItem += new DrawListViewItemEventHandler(this.FilesListViewDrawItem);
            this.filesListView.SelectedIndexChanged += new EventHandler(this.FilesListViewSelectedIndexChanged);
            this.filesListView.SizeChanged += new EventHandler(this.FilesListViewSizeChanged);
            this.filesListView.MouseDoubleClick += new MouseEventHandler(this.FilesListViewMouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = Color.Transparent;
            // 
            // GeometryListView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.filesListView);
            this.Name = "GeometryListView";
            this.ResumeLayout(false);
        }
    }
}
