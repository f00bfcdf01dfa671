/*
 * Lists the geometry types that a factory offers in a details-view list with 32×32 icons, and
 * reports the user's pick through SelectionChanged and SelectedGeometryType. GeometryFactory must
 * be set before the control loads, because Load is where the list is first filled. On load, the
 * "show all" checkbox appears only when the factory supports a selective list, and its state comes
 * from a per-factory user setting. Toggling the box refills the list from the chosen list type and
 * writes the new state back to that setting.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class GeometrySelectPage : UserControl
    {
        public GeometrySelectPage()
        {
            InitializeComponent();
        }

        #region Handlers

        public event EventHandler SelectionChanged;
        #endregion

        #region Properties
        public IGeometryFactory GeometryFactory
        {
            get { return _geometryFactory; }
            set { _geometryFactory = value; }
        }
        /// <summary>
        /// Reads the AvailableGeometry stored in the Tag of the first selected item. With no
        /// selection, or with a Tag of another type, it returns -1 cast to GeometryType as a
        /// "nothing selected" marker, and the wizard page compares against that marker.
        /// </summary>
        public GeometryType SelectedGeometryType
        {
            get
            {
                if (typesList.SelectedIndices.Count > 0)
                {
                    if (typesList.Items[typesList.SelectedIndices[0]].Tag is AvailableGeometry)
                    {
                        return ((AvailableGeometry) typesList.Items[typesList.SelectedIndices[0]].Tag).Type;
                    }
                }
                return (GeometryType) (-1);
            }
        }
        #endregion

        #region Private Methods

        private void GeometrySelectPageLoad(object sender, EventArgs e)
        {
            // When the factory can't show a selective list, the box is hidden but checked, so
            // FillTypesList always asks for the All list.
            if ((GeometryFactory != null) && GeometryFactory.CanShowSelectiveGeometryList)
            {
                checkBoxShowAll.Visible = true;
                bool checkState = false;
                IGeometryFactorySettings showAllSettings = GeometryFactory as IGeometryFactorySettings;
                if ((showAllSettings != null) && (!String.IsNullOrEmpty(showAllSettings.GeometryFactoryKey)))
                {
                    // The setting is stored as an int with 0 as the default when it was never
                    // saved, so only a stored 1 starts the box checked.
                    int showAll = (int)MainApp.App.Prefs.GetUserSetting(
                        showAllSettings.GeometryFactoryKey, ShowAllSubKey, 0);
                    checkState = (showAll == 1);
                }

                // If this changes the box's state, CheckBoxShowAllCheckedChanged runs at once and
                // refills the list; the FillTypesList call below then fills it again.
                checkBoxShowAll.Checked = checkState;
            }
            else
            {
                checkBoxShowAll.Visible = false;
                checkBoxShowAll.Checked = true;
            }
            typesList.Visible = true;
            FillTypesList();
        }

        private void FillTypesList()
        {
            // With no factory, the list is left as it is.
            if (GeometryFactory != null)
            {
                FillTypesList(_geometryFactory.GetAvailableGeometries(
                    checkBoxShowAll.Checked ?
                    GeometryListType.All : GeometryListType.CurrentAvailability));
            }
        }
        /// <summary>
        /// Each item's image index i matches the slot that its image is appended to in imageList,
        /// so items and images must be cleared and rebuilt together. For example, the third
        /// geometry gets image index 2 and the third image added.
        /// </summary>
        private void FillTypesList(AvailableGeometry[] types)
        {
            typesList.SuspendLayout();
            typesList.Items.Clear();
            RemoveImages();
            // The size is set before any image is added, and each geometry is asked for an image
            // of that same size.
            imageList.ImageSize = new Size(32, 32);
            for (int i = 0; i < types.Length; ++i)
            {
                var item = new ListViewItem(new string[] { types[i].Name, types[i].Description }, i)
                {
                    Tag = types[i]
                };

                typesList.Items.Add(item);
                imageList.Images.Add(types[i].GetImage(imageList.ImageSize));
            }

            typesList.ResumeLayout();
            typesList.PerformLayout();
        }

        /// <summary>
        /// Takes images off the end one at a time and disposes each Image obtained for the removed
        /// slot.
        /// </summary>
        private void RemoveImages()
        {
            while (imageList.Images.Count > 0)
            {
                Image im = imageList.Images[imageList.Images.Count - 1];
                imageList.Images.RemoveAt(imageList.Images.Count - 1);
                im.Dispose();
            }
        }

        private void ListView1SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the event to a local before the null test and re-raises it with this control
            // as the sender.
            EventHandler handler = SelectionChanged;
            if (handler != null)
                handler(this, e);
        }

        private void TypesListSizeChanged(object sender, EventArgs e)
        {
            // Makes the single column fill the list minus the vertical scrollbar width and a
            // 4-pixel margin: a 300-pixel list with a 17-pixel scrollbar gives 279.
            columnHeader1.Width = (typesList.Width -
                                    SystemInformation.VerticalScrollBarWidth) - 4;
        }

        /// <summary>
        /// Sub-key stored under each factory's own GeometryFactoryKey, so every factory keeps its
        /// own "show all" choice.
        /// </summary>
        private static string ShowAllSubKey = "ShowAllGeometries";
        /// <summary>
        /// Refills first, then saves the state only for factories that offer a selective list and
        /// have a non-empty key. When the box is hidden and forced checked on load, nothing is
        /// saved.
        /// </summary>
        private void CheckBoxShowAllCheckedChanged(object sender, EventArgs e)
        {
            FillTypesList();
            if ((GeometryFactory != null) && GeometryFactory.CanShowSelectiveGeometryList)
            {
                IGeometryFactorySettings showAllSettings = GeometryFactory as IGeometryFactorySettings;
                if ((showAllSettings != null) && (!String.IsNullOrEmpty(showAllSettings.GeometryFactoryKey)))
                {
                    MainApp.App.Prefs.SetUserSetting(
                        showAllSettings.GeometryFactoryKey, ShowAllSubKey,
                        checkBoxShowAll.Checked ? 1 : 0);
                }
            }
        }
        #endregion

        #region Private Fields
        private IGeometryFactory _geometryFactory;
        #endregion

        #region Dispose Overload
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (GeometrySelectPage));
            typesList = new ListView();
            columnHeader1 = new ColumnHeader();
            imageList = new ImageList(components);
            label1 = new Label();
            checkBoxShowAll = new CheckBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // typesList
            // 
            resources.ApplyResources(typesList, "typesList");
            typesList.Columns.AddRange(new ColumnHeader[] {
            columnHeader1});
            typesList.FullRowSelect = true;
            typesList.HeaderStyle = ColumnHeaderStyle.None;
            typesList.HideSelection = false;
            typesList.MultiSelect = false;
            typesList.Name = "typesList";
            typesList.SmallImageList = imageList;
            typesList.UseCompatibleStateImageBehavior = false;
            typesList.View = View.Details;
            typesList.SelectedIndexChanged += new EventHandler(ListView1SelectedIndexChanged);
            typesList.SizeChanged += new EventHandler(TypesListSizeChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(columnHeader1, "columnHeader1");
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(imageList, "imageList");
            imageList.TransparentColor = Color.Transparent;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // checkBoxShowAll
            // 
            resources.ApplyResources(checkBoxShowAll, "checkBoxShowAll");
            checkBoxShowAll.Name = "checkBoxShowAll";
            checkBoxShowAll.UseVisualStyleBackColor = true;
            checkBoxShowAll.CheckedChanged += new EventHandler(CheckBoxShowAllCheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(checkBoxShowAll);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // GeometrySelectPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(typesList);
            Name = "GeometrySelectPage";
            Load += new EventHandler(GeometrySelectPageLoad);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
        private ListView typesList;
        private ColumnHeader columnHeader1;
        private Label label1;
        private ImageList imageList;
        private CheckBox checkBoxShowAll;
        private FlowLayoutPanel flowLayoutPanel1;
        private IContainer components = null;
        #endregion
        }
}
