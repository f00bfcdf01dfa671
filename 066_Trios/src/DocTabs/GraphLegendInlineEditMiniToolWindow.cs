/*
 * Shows two tool strips of text formatting tools: font family and font size drop-down lists, then
 * buttons whose tags are FontBold, FontItalic, FontUnderline, FontSmaller and FontLarger, plus a
 * drop-down holding a color picker. The constructor fills the two lists, and
 * AttachToCommandHandling registers both strips with the application wrapper. After that, Tweak
 * refreshes the buttons, and the two lists are refreshed whenever the window's visibility or the
 * selection changes. Picking a color closes the color drop-down, gives focus back to FocusControl
 * and hides the window.
 */
#region --- usings (Header) ---------------------------------------------------

using CalroVex;
using CalroVex.CommonComponents.Graph;
using CalroVex.RibbonSupport.ToolStripControls;
using CalroVex.Utils;
using System.Windows.Forms;

#endregion --- usings (Header) ------------------------------------------------

namespace Trios.DocTabs
{
    public class GraphLegendInlineEditMiniToolWindow : Form, IMiniToolWindow
    {
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStripContainer toolStripContainer3;
        private ToolStripAllowClick toolStrip1;
        private ToolStripComboBox fontNameComboBox;
        private ToolStripComboBox fontSizeComboBox;
        private ToolStripContainer toolStripContainer4;
        private ToolStripAllowClick toolStrip2;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private ToolStripColorPicker toolStripColorPicker4;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;

        public GraphLegendInlineEditMiniToolWindow()
        {
            InitializeComponent();

            // The Graphics object is borrowed from the main form only to fill the font family
            // list, and the using block disposes it after both lists are filled.
            using (System.Drawing.Graphics g = EuphylliaAppWrap.Instance.MainForm.CreateGraphics())
            {
                FontHandler.FillFontFamilyItems(fontNameComboBox, g);
                FontHandler.FillFontSizeComboBox(fontSizeComboBox);
            }

            // Subscribed here rather than in InitializeComponent, so that a color pick closes the
            // drop-down and hides this window.
            toolStripColorPicker4.ColorPickerControl.SelectedColorChanged += ColorPickerControl_SelectedColorChanged;
        }

        /// <summary>
        /// Determines the size handling for showing the mini tool window
        /// </summary>
        public MiniToolWindowSizing SizeHandling
        {
            get { return MiniToolWindowSizing.MatchLarger; }
        }

        /// <summary>
        /// determines if the mini tool window unlolding shoud occur
        /// ( if the mini tool window contains no visible tools, the tweaking method
        ///   should never be called.
        /// </summary>
        public bool TweakingRequired
        {
            // Returns true because this window has visible tools, so the caller is expected to
            // call Tweak.
            get { return true; }
        }

        /// <summary>
        /// determines if the mini tool window is already show before
        /// </summary>
        public bool AlreadyShown
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the focus control.
        /// </summary>
        /// <value>The focus control.</value>
        public Control FocusControl
        {
            get;
            set;
        }

        /// <summary>
        /// This function is used to do any application specific tweaking
        /// that we cannot express in the resource editor.  This function is called
        /// once before the form is initially displayed
        /// </summary>
        public void AttachToCommandHandling()
        {
            // Tag each tool strip with the resource name so MainForm can find it to tweak it when loaded
            // In theory we shouold be able to do this in the designer with a ToolStripContainer!
            EuphylliaAppWrap.Instance.AttachToolStrip(toolStrip1);
            // Both strips are registered, so the button and list refreshes in Tweak and
            // UpdateComboBoxes cover every tool in the window.
            EuphylliaAppWrap.Instance.AttachToolStrip(toolStrip2);
        }

        /// <summary>
        /// Updates the state of the toolstip
        /// </summary>
        /// <param name="graph"></param>
        public void Tweak(ElteVan graph)
        {
            // Runs on every Tweak call; the graph argument is not read, and the refresh relies
            // only on the two strips' item collections.
            EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStrip1.Items);
            EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStrip2.Items);
        }

        public void OnSelectionChanged()
        {
            // A selection change and a visibility change both lead to the same refresh of the two
            // lists.
            UpdateComboBoxes();
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        private void GraphLegendInlineEditMiniToolWindow_VisibleChanged(object sender, System.EventArgs e)
        {
            UpdateComboBoxes();
        }

        private void UpdateComboBoxes()
        {
            // VisibleChanged also fires when the window is hidden, and this check skips the
            // refresh in that case.
            if (this.Visible)
            {
                // Each list is wrapped so the application can update it like a menu item; the
                // lists are told apart by their tags, FontFamily and FontSize.
                EuphylliaAppWrap.Instance.TweakMenuItem(new MenuItemWrapper(fontNameComboBox));
                EuphylliaAppWrap.Instance.TweakMenuItem(new MenuItemWrapper(fontSizeComboBox));
            }
        }

        private void ColorPickerControl_SelectedColorChanged(object sender, System.EventArgs e)
        {
            // The picker sits inside this drop-down, so the drop-down is closed explicitly before
            // the window goes away.
            this.toolStripDropDownButton1.DropDown.Close();

            // FocusControl may be unset, in which case the window only hides.
            if (FocusControl != null)
            {
                FocusControl.Focus();
            }

            Hide(); // after focus box
        }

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

        #region --- Windows Form Designer generated code ------------------------
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphLegendInlineEditMiniToolWindow));
            this.toolStripContainer3 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new ToolStripAllowClick();
            this.fontNameComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.fontSizeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripContainer4 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip2 = new ToolStripAllowClick();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripColorPicker4 = new CalroVex.RibbonSupport.ToolStripControls.ToolStripColorPicker();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripContainer3.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer4.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer4.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer3
            // 
            this.toolStripContainer3.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer3.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer3.ContentPanel, "toolStripContainer3.ContentPanel");
            this.toolStripContainer3.LeftToolStripPanelVisible = false;
            resources.ApplyResources(this.toolStripContainer3, "toolStripContainer3");
            this.toolStripContainer3.Name = "toolStripContainer3";
            this.toolStripContainer3.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer3.TopToolStripPanel
            // 
            this.toolStripContainer3.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontNameComboBox,
            this.fontSizeComboBox});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // fontNameComboBox
            // 
            resources.ApplyResources(this.fontNameComboBox, "fontNameComboBox");
            this.fontNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontNameComboBox.DropDownWidth = 160;
            this.fontNameComboBox.Name = "fontNameComboBox";
            this.fontNameComboBox.Tag = "FontFamily";
            // 
            // fontSizeComboBox
            // 
            resources.ApplyResources(this.fontSizeComboBox, "fontSizeComboBox");
            this.fontSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontSizeComboBox.DropDownWidth = 50;
            this.fontSizeComboBox.Name = "fontSizeComboBox";
            this.fontSizeComboBox.Tag = "FontSize";
            // 
            // toolStripContainer4
            // 
            this.toolStripContainer4.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer4.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer4.ContentPanel, "toolStripContainer4.ContentPanel");
            this.toolStripContainer4.LeftToolStripPanelVisible = false;
            resources.ApplyResources(this.toolStripContainer4, "toolStripContainer4");
            this.toolStripContainer4.Name = "toolStripContainer4";
            this.toolStripContainer4.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer4.TopToolStripPanel
            // 
            this.toolStripContainer4.TopToolStripPanel.Controls.Add(this.toolStrip2);
            // 
            // toolStrip2
            // 
            this.toolStrip2.CanOverflow = false;
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripDropDownButton1,
            this.toolStripButton4,
            this.toolStripButton5});
            this.toolStrip2.Name = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = Trios.Properties.Resources.text_bold;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Tag = "FontBold";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = Trios.Properties.Resources.text_italics1;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Tag = "FontItalic";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = Trios.Properties.Resources.text_underlined1;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Tag = "FontUnderline";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripColorPicker4});
            this.toolStripDropDownButton1.Image = Trios.Properties.Resources.fonts2;
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Tag = "TextColor";
            // 
            // toolStripColorPicker4
            // 
            resources.ApplyResources(this.toolStripColorPicker4, "toolStripColorPicker4");
            this.toolStripColorPicker4.Checked = false;
            this.toolStripColorPicker4.Color = System.Drawing.Color.Black;
            this.toolStripColorPicker4.ContextMenu = null;
            this.toolStripColorPicker4.FeatureName = null;
            this.toolStripColorPicker4.Name = "toolStripColorPicker4";
            this.toolStripColorPicker4.Tag = "TextColorPicker";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = Trios.Properties.Resources.FS;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Tag = "FontSmaller";
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = Trios.Properties.Resources.FL;
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Tag = "FontLarger";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.toolStripContainer3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.toolStripContainer4, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphLegendInlineEditMiniToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Tag = "LegendInlineEdit";
            this.VisibleChanged += new System.EventHandler(this.GraphLegendInlineEditMiniToolWindow_VisibleChanged);
            this.toolStripContainer3.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer3.TopToolStripPanel.PerformLayout();
            this.toolStripContainer3.ResumeLayout(false);
            this.toolStripContainer3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer4.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer4.TopToolStripPanel.PerformLayout();
            this.toolStripContainer4.ResumeLayout(false);
            this.toolStripContainer4.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion --- Windows Form Designer generated code ---------------------
    }
}
