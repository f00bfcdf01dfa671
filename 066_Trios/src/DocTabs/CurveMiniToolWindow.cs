#region --- usings (Header) ---------------------------------------------------

using System.Globalization;
using System.Text;
using System.Windows.Forms;

using CalroVex;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using System.IO;

#endregion --- usings (Header) ------------------------------------------------

namespace Trios.DocTabs
{
    /// <summary>
    /// This class is a curve mini tool window for the ContextMenu.
    /// It shows the description and the file name of the experiment for the
    /// curve above which the mouse is.
    /// </summary>
    public class CurveMiniToolWindow : Form, IMiniToolWindow
    {
        /// <summary>
        /// Longer text is cut to 67 characters plus "...", making 70, and the full text goes in the
        /// tooltip.
        /// </summary>
        private const int MaxCharacters = 70; // max number of characters to display in the control

        private Label labelHeading;
        private TextBox curveInformationText;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;

        public CurveMiniToolWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Determines the size handling for showing the mini tool window
        /// </summary>
        public MiniToolWindowSizing SizeHandling
        {
            get { return MiniToolWindowSizing.MatchContextMenuWidth; }
        }

        /// <summary>
        /// determines if the mini tool window unlolding shoud occur
        /// ( if the mini tool window contains no visible tools, the tweaking method
        ///   should never be called.
        /// </summary>
        public bool TweakingRequired
        {
            get { return false; }
        }

        /// <summary>
        /// determines if the mini tool window iss already show before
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
        /// Shown without taking focus from the graph or context menu.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// This function is used to do any application specific tweaking
        /// that we cannot express in the resource editor.  This function is called
        /// once before the form is initially displayed
        /// </summary>
        public void AttachToCommandHandling()
        {
            // nothing to do, but we need to have the method
        }

        /// <summary>
        /// Sets information in the edit controls of the mini tool window.
        /// </summary>
        /// <param name="graph">graph whisch contains the curve</param>
        public void Tweak(ElteVan graph)
        {
            if (graph != null)
            {
                bool show = false;

                if (graph.Selection.AnySelected)
                {
                    // Only the first selected item is considered. It must be a curve selection.
                    IGraphCurveSelection curveSelection = graph.Selection[0] as IGraphCurveSelection;
                    if (curveSelection != null)
                    {
                        if (curveSelection.Curve.IsDefined)
                        {
                            IGraphResultsMatrix grm = curveSelection.Curve.GraphResultsMatrix;

                            // Handle situation when the file or sample is missing from the curve's experiment
                            if (grm != null && grm.OriginalResultsMatrix != null && grm.OriginalResultsMatrix.Zone != null)
                            {
                                var sb = new StringBuilder();

                                IResultsZone zone = grm.OriginalResultsMatrix.Zone;
                                if (zone != null && zone.File != null)
                                {
                                    // The cast assumes the file implements IResultsFileEx.
                                    string fileName = ((IResultsFileEx)zone.File).FullFileName;
                                    if (!string.IsNullOrEmpty(fileName))
                                    {
                                        // get the filename without the path
                                        fileName = Path.GetFileName(fileName);
                                        if (!string.IsNullOrEmpty(fileName))
                                        {
                                            sb.Append(fileName);
                                            // The current culture's list separator is used between
                                            // parts. For example, "run1.tri, SampleA, Step 2" when
                                            // the separator is a comma.
                                            sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                                            sb.Append(" ");
                                        }
                                    }

                                    if (zone.File.Sample != null &&
                                        !string.IsNullOrEmpty(zone.File.Sample.Name))
                                    {
                                        sb.Append(zone.File.Sample.Name);
                                        sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                                        sb.Append(" ");
                                    }
                                }

                                // The zone name is always appended, even if the file and sample
                                // parts are absent.
                                sb.Append(zone.Name);

                                show = true;

                                InformationText = sb.ToString();

                                string text = sb.ToString();

                                if (text.Length > MaxCharacters)
                                {
                                    curveInformationText.Text = text.Substring(0, MaxCharacters - 3) + "...";
                                    toolTip1.SetToolTip(curveInformationText, text);
                                }
                                else
                                {
                                    curveInformationText.Text = text;
                                    toolTip1.SetToolTip(curveInformationText, string.Empty);
                                }

                                // Clears any highlighted selection in the read-only box after the
                                // text changes.
                                curveInformationText.SelectionLength = 0;
                            }
                        }
                    }
                }

                // Also hides text left over from an earlier selection when the current selection
                // gives no curve information.
                curveInformationText.Visible = show;
            }
        }

        /// <summary>
        /// Information text obtained from curve information
        /// </summary>
        private string InformationText { get; set; }

        public void OnSelectionChanged()
        {
            // nothing to do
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveMiniToolWindow));
            this.labelHeading = new System.Windows.Forms.Label();
            this.curveInformationText = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelHeading
            // 
            resources.ApplyResources(this.labelHeading, "labelHeading");
            this.labelHeading.Name = "labelHeading";
            // 
            // curveInformationText
            // 
            resources.ApplyResources(this.curveInformationText, "curveInformationText");
            this.curveInformationText.BackColor = System.Drawing.SystemColors.Window;
            this.curveInformationText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.curveInformationText.CausesValidation = false;
            this.curveInformationText.Name = "curveInformationText";
            this.curveInformationText.ReadOnly = true;
            this.curveInformationText.ShortcutsEnabled = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.curveInformationText);
            this.Controls.Add(this.labelHeading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CurveMiniToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Tag = "CurveInformation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion --- Windows Form Designer generated code ---------------------

    }
}
