/*
 * Shows the colors of a style scheme as a list in a fixed tool window with no control box and no
 * taskbar entry. The owner sets Scheme before showing the form. The Load handler then fills the
 * ColorsListView from the scheme's values. Any assignment made after the window handle exists
 * fills the list again at once.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.General;

    internal class ColorSchemePreviewDropDown : Form
    {
        #region Instance Variables (1) 

        private CalroVex.CommonComponents.GeneralUI.ColorsListView colorsListView;
        private System.ComponentModel.IContainer components = null;
        private CalroVex.CommonComponents.Graph.Curves.StyleScheme<Color> scheme;

        #endregion Instance Variables 

        #region Constructors (1) 

        public ColorSchemePreviewDropDown()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Set by the owner before the form is shown. It is read in the Load handler, and a later
        /// assignment refreshes the list once the form has been loaded.
        /// </summary>
        public CalroVex.CommonComponents.Graph.Curves.StyleScheme<Color> Scheme
        {
            get { return scheme; }
            set
            {
                scheme = value;
                // Before the handle exists, the Load handler does the filling, so here the value
                // is only stored. A null scheme is stored but leaves the list as it was.
                if (IsHandleCreated && value != null)
                    colorsListView.SetColors(value.Values, new string[] { "test" });
            }
        }

        #endregion Properties 

        #region Methods (4) 

        // Private Methods (4) 

        private void ColorSchemePreviewDropDown_Load(object sender, EventArgs e)
        {
            // Runs once, when the form first loads, and reads whatever Scheme holds at that
            // moment. The owner must therefore assign it before calling Show.
            colorsListView.SetColors(Scheme.Values, new string[] { "test" });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the container created in InitializeComponent, so disposing it releases
            // what the designer code registered there.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorSchemePreviewDropDown));
            this.colorsListView = new CalroVex.CommonComponents.GeneralUI.ColorsListView();
            this.SuspendLayout();
            // 
            // colorsListView
            // 
            this.colorsListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.colorsListView, "colorsListView");
            this.colorsListView.Colors = new System.Drawing.Color[0];
            this.colorsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.colorsListView.HoverSelection = true;
            this.colorsListView.Name = "colorsListView";
            this.colorsListView.OwnerDraw = true;
            this.colorsListView.ShowDescription = false;
            this.colorsListView.UseCompatibleStateImageBehavior = false;
            this.colorsListView.View = System.Windows.Forms.View.Details;
            // 
            // ColorSchemePreviewDropDown
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.colorsListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ColorSchemePreviewDropDown";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ColorSchemePreviewDropDown_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion Methods 
    }
}
