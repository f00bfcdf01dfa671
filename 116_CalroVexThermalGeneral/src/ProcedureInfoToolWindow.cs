/*
 * Dockable tool window that hosts a method editor and a signal selector in collapsible panels,
 * beside a sample-info section that is collapsed on load. The key string given at construction
 * decides which of the two hosted forms exist. OnLoad then hides the sections whose form is
 * missing. When the window is placed in a dock parent, ParentChanged uses reflection on that
 * parent to set its state, and for a single-section view also its floating location and title.
 * InitializeComponent must run before the hosted forms are created, because they are given
 * panelMethod and panelSignals as containers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;

using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;


using CalroVex.ThermalCommon;

using CalroVex.ThermalCommonUI;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.ThermalResources;

using CalroVex.Utils;
using CalroVex.UIComponents;
using Color = System.Drawing.Color;

namespace CalroVex.ThermalGeneral
{
#region ProcedureInfoToolWindow
    public sealed class ProcedureInfoToolWindow : DockCntrlBase
    {
        #region Variables
        
        // Contain the pointer of the TAMethod Form...
        private readonly TAMethodEditForm   methodForm;

        // Contain the pointer of the Select Signal Form...
        private readonly SelectSignalForm   signalForm;

        #endregion //Variables

        #region Constructor

        /// <summary>
        /// Enum.Parse matches the user level name case-insensitively and throws if it names no
        /// UserLevels member.
        /// </summary>
        public ProcedureInfoToolWindow(iiAccessor accessor, string KeyStr) : base(KeyStr)
        {
            // Necessary for Designer support - this call is required by the Windows Form Designer.
            components = null;
            InitializeComponent();

            { // adjust the UI elements for user type restriction...

                UserLevels userType = (UserLevels)Enum.Parse(typeof(UserLevels), accessor.Startup.UserLevel, true);

                if(userType == UserLevels.Dev)
                {
                    labelSignals.Visible     = false;
                }
            }

            // To Avoid Updating Issue for Control rendering
            this.DoubleBuffered = true;

            // The view is the second dot-separated part of KeyStr. X.Segments builds only the
            // method editor, X.Signals only the signal selector, and X alone (empty view) builds
            // both; any other view builds neither.
            string view = KeyStr.Split(new char[] { '.' }).Length > 1 ? KeyStr.Split(new char[] { '.' })[1] : "";


            // create new TAMethodEditForm Form Object and set this object Panel...

            if (view == "" || view == "Segments")
                methodForm = new TAMethodEditForm(panelMethod, accessor);

            // create new SelectSignalForm Form Object and set this object Panel...
            if (view == "" || view == "Signals")
                signalForm = new SelectSignalForm(accessor, panelSignals);

            // Replaces the dock preference set in InitializeComponent, giving the combined view a
            // different preference from the single-section views.
            DockPref    = view == "" ? (DockOperationType)4 : (DockOperationType)0;

            ImageName = "TAGears";
        }
        #endregion //Constructor

        #region WinCntrl Events

        private void OnMove(object sender, EventArgs e)
        {
        }

        private void ExampleToolWindowPanel_Resize(object sender, EventArgs e)
        {
        }

        private void ExampleToolWindowPanel_DoubleClick(object sender, EventArgs e)
        {
            // Disable Data Set Table BorderStyle Property of  Text analysis...
            BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// The sample-info section is collapsed to zero height on every load, and sections for
        /// forms not built in the constructor are hidden and collapsed the same way.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            collapsiblePanelSampleInfo.CollapsedHeight = 0;
            collapsiblePanelSampleInfo.PanelCollap(labelProperty);

            if (methodForm == null)
            {
                collapsiblePanelMethod.Visible = false;
                collapsiblePanelMethod.CollapsedHeight = 0;
                collapsiblePanelMethod.PanelCollap(labelMethod);
            }

            if (signalForm == null)
            {
                collapsiblePanelSignals.Visible = false;
                collapsiblePanelSignals.CollapsedHeight = 0;
                collapsiblePanelSignals.PanelCollap(labelSignals);
            }

        }

        /// <summary>
        /// Runs when the window is placed in or removed from a parent, and does nothing when there
        /// is no parent.
        /// </summary>
        private void ProcedureInfoToolWindow_ParentChanged(object sender, EventArgs e)
        {
            DockCntrlBase dock = sender as DockCntrlBase;

            if (dock != null)
            {
                object parent = dock.Parent;   // Note: parent is a DockableWindow

                if (parent == null)
                    return;

                // The parent's properties are looked up by name, so the parent must expose State,
                // FloatingLocation and Text.
                PropertyInfo state          = parent.GetType().GetProperty("State");
                PropertyInfo floatingLocal  = parent.GetType().GetProperty("FloatingLocation");
                PropertyInfo text           = parent.GetType().GetProperty("Text");

                // A single-section view sets State to 0, places the floating window at the cursor,
                // and moves its section title into the parent's Text.
                if (methodForm == null || signalForm == null)
                {
                    state.SetValue(parent, 0, null);
                    floatingLocal.SetValue(parent, Cursor.Position, null);

                    if (methodForm != null)
                    {
                        text.SetValue(parent, labelMethod.Text, null);
                        labelMethod.Visible = false;
                        // Hiding the title label frees the space above the panel, so the panel
                        // moves to the top and grows by its old Top. For example, Top 23 and
                        // Height 200 give Height 223 at (0,0).
                        panelMethod.Bounds = new Rectangle(new Point(0,0), new Size(panelMethod.Width, panelMethod.Height+panelMethod.Top));
                    }
                    else if (signalForm != null)
                    {
                        text.SetValue(parent, labelSignals.Text, null);
                        labelSignals.Visible = false;
                        panelSignals.Bounds = new Rectangle(new Point(0, 0), new Size(panelSignals.Width, panelSignals.Height + panelSignals.Top));
                    }
                }
                else
                {
                    // With both forms present, only State is set, to 1.
                    state.SetValue(parent, 1, null);
                }
            }
        }
        #endregion WinCntrl Events

        #region Auto-Designer Generated Code

        /// <summary>
        /// Designer-created controls: each TACollapsiblePanel uses its label as title bar and its
        /// picture box as sizing bar.
        /// </summary>
        PictureBox picSizingBarMethod;
        PictureBox picSizingBarSampleInfo;
        PictureBox picSizingBarSignals;

        internal Label labelMethod;
        internal Label labelProperty;
        internal Label labelSignals;

        TACollapsiblePanel collapsiblePanelMethod;
        Panel panelMethod;

        PropertyGrid sampleProperty;
        TACollapsiblePanel collapsiblePanelSampleInfo;
        Panel panelSignals;

        TACollapsiblePanel collapsiblePanelSignals;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcedureInfoToolWindow));
            this.collapsiblePanelSignals = new CalroVex.UIComponents.TACollapsiblePanel();
            this.labelSignals = new System.Windows.Forms.Label();
            this.panelSignals = new System.Windows.Forms.Panel();
            this.picSizingBarSignals = new System.Windows.Forms.PictureBox();
            this.collapsiblePanelMethod = new CalroVex.UIComponents.TACollapsiblePanel();
            this.labelMethod = new System.Windows.Forms.Label();
            this.panelMethod = new System.Windows.Forms.Panel();
            this.picSizingBarMethod = new System.Windows.Forms.PictureBox();
            this.collapsiblePanelSampleInfo = new CalroVex.UIComponents.TACollapsiblePanel();
            this.labelProperty = new System.Windows.Forms.Label();
            this.sampleProperty = new System.Windows.Forms.PropertyGrid();
            this.picSizingBarSampleInfo = new System.Windows.Forms.PictureBox();
            this.collapsiblePanelSignals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarSignals)).BeginInit();
            this.collapsiblePanelMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarMethod)).BeginInit();
            this.collapsiblePanelSampleInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarSampleInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // collapsiblePanelSignals
            // 
            this.collapsiblePanelSignals.Accelerator = CalroVex.UIComponents.CollapseMethod.NONE;
            this.collapsiblePanelSignals.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.collapsiblePanelSignals.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.collapsiblePanelSignals.BarHue = System.Drawing.Color.Empty;
            resources.ApplyResources(this.collapsiblePanelSignals, "collapsiblePanelSignals");
            this.collapsiblePanelSignals.CollapsedHeight = 23;
            this.collapsiblePanelSignals.Controls.Add(this.labelSignals);
            this.collapsiblePanelSignals.Controls.Add(this.panelSignals);
            this.collapsiblePanelSignals.Controls.Add(this.picSizingBarSignals);
            this.collapsiblePanelSignals.Expanded = true;
            this.collapsiblePanelSignals.HideEmbededExpandButton = true;
            this.collapsiblePanelSignals.Name = "collapsiblePanelSignals";
            this.collapsiblePanelSignals.ParentControl = this;
            this.collapsiblePanelSignals.SizingBar = this.picSizingBarSignals;
            this.collapsiblePanelSignals.TitleBar = this.labelSignals;
            this.collapsiblePanelSignals.TitleBarBackgroundImageActive = null;
            this.collapsiblePanelSignals.TitleBarBackgroundImageInactive = null;
            this.collapsiblePanelSignals.TitleBarCloseButtonImage = null;
            this.collapsiblePanelSignals.TitleBarOpenButtonImage = null;
            // 
            // labelSignals
            // 
            resources.ApplyResources(this.labelSignals, "labelSignals");
            this.labelSignals.Name = "labelSignals";
            this.labelSignals.Tag = "up";
            // 
            // panelSignals
            // 
            resources.ApplyResources(this.panelSignals, "panelSignals");
            this.panelSignals.BackColor = System.Drawing.Color.Transparent;
            this.panelSignals.Name = "panelSignals";
            // 
            // picSizingBarSignals
            // 
            resources.ApplyResources(this.picSizingBarSignals, "picSizingBarSignals");
            this.picSizingBarSignals.BackColor = System.Drawing.Color.Transparent;
            this.picSizingBarSignals.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.picSizingBarSignals.Name = "picSizingBarSignals";
            this.picSizingBarSignals.TabStop = false;
            // 
            // collapsiblePanelMethod
            // 
            this.collapsiblePanelMethod.Accelerator = CalroVex.UIComponents.CollapseMethod.NONE;
            this.collapsiblePanelMethod.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.collapsiblePanelMethod.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.collapsiblePanelMethod.BarHue = System.Drawing.Color.Empty;
            resources.ApplyResources(this.collapsiblePanelMethod, "collapsiblePanelMethod");
            this.collapsiblePanelMethod.CollapsedHeight = 23;
            this.collapsiblePanelMethod.Controls.Add(this.labelMethod);
            this.collapsiblePanelMethod.Controls.Add(this.panelMethod);
            this.collapsiblePanelMethod.Controls.Add(this.picSizingBarMethod);
            this.collapsiblePanelMethod.Expanded = true;
            this.collapsiblePanelMethod.HideEmbededExpandButton = true;
            this.collapsiblePanelMethod.Name = "collapsiblePanelMethod";
            this.collapsiblePanelMethod.ParentControl = this;
            this.collapsiblePanelMethod.SizingBar = this.picSizingBarMethod;
            this.collapsiblePanelMethod.TitleBar = this.labelMethod;
            this.collapsiblePanelMethod.TitleBarBackgroundImageActive = null;
            this.collapsiblePanelMethod.TitleBarBackgroundImageInactive = null;
            this.collapsiblePanelMethod.TitleBarCloseButtonImage = null;
            this.collapsiblePanelMethod.TitleBarOpenButtonImage = null;
            // 
            // labelMethod
            // 
            resources.ApplyResources(this.labelMethod, "labelMethod");
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Tag = "up";
            // 
            // panelMethod
            // 
            resources.ApplyResources(this.panelMethod, "panelMethod");
            this.panelMethod.BackColor = System.Drawing.Color.Transparent;
            this.panelMethod.Name = "panelMethod";
            // 
            // picSizingBarMethod
            // 
            resources.ApplyResources(this.picSizingBarMethod, "picSizingBarMethod");
            this.picSizingBarMethod.BackColor = System.Drawing.Color.Transparent;
            this.picSizingBarMethod.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.picSizingBarMethod.Name = "picSizingBarMethod";
            this.picSizingBarMethod.TabStop = false;
            // 
            // collapsiblePanelSampleInfo
            // 
            this.collapsiblePanelSampleInfo.Accelerator = CalroVex.UIComponents.CollapseMethod.NONE;
            this.collapsiblePanelSampleInfo.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.collapsiblePanelSampleInfo.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.collapsiblePanelSampleInfo.BarHue = System.Drawing.Color.Empty;
            resources.ApplyResources(this.collapsiblePanelSampleInfo, "collapsiblePanelSampleInfo");
            this.collapsiblePanelSampleInfo.CollapsedHeight = 23;
            this.collapsiblePanelSampleInfo.Controls.Add(this.labelProperty);
            this.collapsiblePanelSampleInfo.Controls.Add(this.sampleProperty);
            this.collapsiblePanelSampleInfo.Controls.Add(this.picSizingBarSampleInfo);
            this.collapsiblePanelSampleInfo.Expanded = true;
            this.collapsiblePanelSampleInfo.HideEmbededExpandButton = true;
            this.collapsiblePanelSampleInfo.Name = "collapsiblePanelSampleInfo";
            this.collapsiblePanelSampleInfo.ParentControl = this;
            this.collapsiblePanelSampleInfo.SizingBar = this.picSizingBarSampleInfo;
            this.collapsiblePanelSampleInfo.TitleBar = this.labelProperty;
            this.collapsiblePanelSampleInfo.TitleBarBackgroundImageActive = null;
            this.collapsiblePanelSampleInfo.TitleBarBackgroundImageInactive = null;
            this.collapsiblePanelSampleInfo.TitleBarCloseButtonImage = null;
            this.collapsiblePanelSampleInfo.TitleBarOpenButtonImage = null;
            // 
            // labelProperty
            // 
            resources.ApplyResources(this.labelProperty, "labelProperty");
            this.labelProperty.Name = "labelProperty";
            this.labelProperty.Tag = "up";
            // 
            // sampleProperty
            // 
            resources.ApplyResources(this.sampleProperty, "sampleProperty");
            this.sampleProperty.Name = "sampleProperty";
            // 
            // picSizingBarSampleInfo
            // 
            resources.ApplyResources(this.picSizingBarSampleInfo, "picSizingBarSampleInfo");
            this.picSizingBarSampleInfo.BackColor = System.Drawing.Color.Transparent;
            this.picSizingBarSampleInfo.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.picSizingBarSampleInfo.Name = "picSizingBarSampleInfo";
            this.picSizingBarSampleInfo.TabStop = false;
            // 
            // ProcedureInfoToolWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelSignals);
            this.Controls.Add(this.collapsiblePanelMethod);
            this.Controls.Add(this.collapsiblePanelSampleInfo);
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.SetAsToolWindow;
            this.DockSize = new System.Drawing.Size(242, 530);
            this.Name = "ProcedureInfoToolWindow";
            this.Title = "Procedure Editor";
            this.Load += new System.EventHandler(this.OnLoad);
            this.DoubleClick += new System.EventHandler(this.ExampleToolWindowPanel_DoubleClick);
            this.Move += new System.EventHandler(this.OnMove);
            this.Resize += new System.EventHandler(this.ExampleToolWindowPanel_Resize);
            this.ParentChanged += new System.EventHandler(this.ProcedureInfoToolWindow_ParentChanged);
            this.collapsiblePanelSignals.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarSignals)).EndInit();
            this.collapsiblePanelMethod.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarMethod)).EndInit();
            this.collapsiblePanelSampleInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBarSampleInfo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion //Windows Form Designer generated code.

        #endregion //Auto-Designer Generated Code

    }
#endregion ProcedureInfoToolWindow Code

}
