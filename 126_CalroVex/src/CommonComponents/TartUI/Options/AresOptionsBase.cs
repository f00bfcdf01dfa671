/*
 * Base user control for instrument option pages. The instrument constructor keeps the instrument,
 * its user and service calibration rights, and a scalar helper over the control scalars for
 * subclasses to use. Subclasses override InitFields, SaveDataChanges and the leave check. The
 * layout handler reloads fields, and the header and form properties throw until they are
 * overridden.
 */
namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAresG3;
    using CalroVex.CommonComponents.TartUI.Properties;
    using CalroVex.Utils;
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    public class AresOptionsBase : UserControl, IOptionSubForm, IAresPanelParent
    {
        protected IAresG3Instrument aresG3;
        /// <summary>
        /// Built from the instrument's control scalars. It stays null when the parameterless
        /// constructor is used.
        /// </summary>
        protected ScalarVariableHelper svh;

        protected bool CanCalibrate { get; set; }
        protected bool CanServiceCalibrate { get; set; }
        protected bool InUpdate { get; set; }

        private System.ComponentModel.IContainer components = null;
        private readonly ToolTip toolTip = new ToolTip();

        public AresOptionsBase()
        {
            InitializeComponent();
            InUpdate = false;
        }

        /// <summary>
        /// Chains to UserControl's constructor rather than to this class's parameterless one, so
        /// this class's InitializeComponent is not run here.
        /// </summary>
        public AresOptionsBase(IAresG3Instrument aresG3)
            : base()
        {
            this.aresG3 = aresG3;
            CanCalibrate = aresG3.CanUserCalibrate;
            CanServiceCalibrate = aresG3.CanServiceCalibrate;
            svh = new ScalarVariableHelper(aresG3.ControlScalars);
        }

        public virtual void InitFields()
        {
        }

        public virtual void SaveDataChanges()
        {
        }

        public virtual ScalarPool AresScalars {
            get {
                return aresG3.ControlScalars;
            }
        }

        /// <summary>
        /// For a panel named "ARESInfoOptions", fields reload only when a layout caused by the
        /// Visible property finds this control visible. Any other sender or panel name reloads the
        /// fields on every layout.
        /// </summary>
        protected void AresOptionsBase_Layout(object sender, LayoutEventArgs e)
        {
            AresOptionsPanel panel = sender as AresOptionsPanel;
            if (panel != null && panel.PanelName == "ARESInfoOptions")
            {
                if (e.AffectedProperty == "Visible" && Visible)
                {
                    InitFields();
                }
                return;
            }

            InitFields();
        }

        /// <summary>
        /// Does nothing when the control is null. Each call sets the text on the shared tooltip and
        /// attaches the Leave handler for limit checking once.
        /// </summary>
        protected void MakeToolTip(Control textbox, string text)
        {
            if (textbox != null)
            {
                toolTip.SetToolTip(textbox, text);
                textbox.Leave -= new EventHandler(Textbox_Leave_CheckLimits);
                textbox.Leave += new EventHandler(Textbox_Leave_CheckLimits);
            }
        }

        protected virtual void Textbox_Leave_CheckLimits(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Throws unless a subclass overrides it, as do LabelHeaderBase and OptionForm.
        /// </summary>
        public virtual string ComboListString
        {
            get { throw new NotImplementedException(); }
        }

        public virtual Image PictureHeader
        {
            get { return Resources.Computer; }
        }

        /// <summary>
        /// Builds the header from the instrument name, a colon and a space, then LabelHeaderBase,
        /// for example "Rheo1: Main Options".
        /// </summary>
        public virtual string LabelHeader
        {
            get { return aresG3.TartUI.InstrumentName + ": " + LabelHeaderBase; }
        }

        public virtual string LabelHeaderBase
        {
            get { throw new NotImplementedException(); }
        }

        public virtual Panel OptionForm { get { throw new NotImplementedException(); } }

        public virtual void DialogClosed()
        {
        }

        /// <summary>
        /// The tooltip is created by a field initializer rather than through components, so it has
        /// to be disposed on its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresOptionsBase));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Name = "AresOptionsBase";
            this.ResumeLayout(false);
        }
    }
}
