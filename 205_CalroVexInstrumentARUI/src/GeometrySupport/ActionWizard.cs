/*
 * Hosts a series of wizard steps in a form and routes each wizard button to the step on screen.
 * ActionWizardPage wraps an IWizardActionPage that is also a Control. It places that control
 * inside a WizardPage and forwards button state, clicks and cancel to it. ActionWizardForm listens
 * to WizardControl events. For any page implementing IWizardActionPage, it copies the page's
 * answer into the event's Cancel flag. Subclasses fill the wizard through AddPage and may set
 * SmallImage and WatermarkImage.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.Wizard;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public class ActionWizardPage : WizardPage, IWizardActionPage
    {
        /// <summary>
        /// The wrapped step that answers every button query and click on this page. The
        /// parameterless constructor leaves it null.
        /// </summary>
        private readonly IWizardActionPage _page;
        private System.ComponentModel.IContainer components = null;

        public ActionWizardPage(IWizardActionPage page, string title, string description)
            : base(WizardPageType.Other1)
        {
            CheckParameter.ForNull(page, null);
            InitializeComponent();
            _page = page;
            Title = title;
            Description = description;
            // Layout is suspended while the wrapped control is added and resumed afterwards, so
            // the page lays out once with its content in place.
            SuspendLayout();

            // If page is not a Control, asControl is null and nothing is added to Controls.
            var asControl = page as Control;
            CheckParameter.ForAsFailure(asControl, null);
            if (asControl != null)
            {
                Controls.Add(asControl);
            }

            ResumeLayout();
            PerformLayout();
        }

        /// <summary>
        /// Leaves _page null and skips InitializeComponent, so no Load handler is attached.
        /// </summary>
        public ActionWizardPage()
        {
            
        }

        /// <summary>
        /// Read from the wrapped page on every access, so a change there shows the next time the
        /// wizard asks.
        /// </summary>
        public override bool NextButtonEnabled
        {
            get { return _page.NextButtonEnabled; }
        }

        public override bool BackButtonEnabled
        {
            get { return _page.BackButtonEnabled; }
        }

        /// <summary>
        /// The wrapped page handles the cancel before the base WizardPage does.
        /// </summary>
        public override void OnCancel()
        {
            _page.OnCancel();
            base.OnCancel();
        }

        /// <summary>
        /// Runs on Load, after the constructor has already added the control, and passes that same
        /// control to the base SetContents.
        /// </summary>
        private void ActionWizardPageLoad(object sender, System.EventArgs e)
        {
            SetContents(_page as Control);
        }

        /// <summary>
        /// The four navigation methods return the wrapped page's answer unchanged. ActionWizardForm
        /// stores that answer in the event's Cancel flag.
        /// </summary>
        public bool NextButtonClicked()
        {
            return _page.NextButtonClicked();
        }

        public bool BackButtonClicked()
        {
            return _page.BackButtonClicked();
        }

        public bool BeforePageDisplayOnNext()
        {
            return _page.BeforePageDisplayOnNext();
        }

        public bool BeforePageDisplayOnBack()
        {
            return _page.BeforePageDisplayOnBack();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionWizardPage));
            this.SuspendLayout();
            // 
            // ActionWizardPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ActionWizardPage";
            this.Load += new System.EventHandler(this.ActionWizardPageLoad);
            this.ResumeLayout(false);
        }
    }

    public class ActionWizardForm : Form
    {
        private WizardControl wizardControl1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Marked obsolete with error set to true, so any call to it fails to compile. It leaves
        /// Instrument null and skips InitializeComponent.
        /// </summary>
        [System.Obsolete("Designer only", true)]
        public ActionWizardForm()
        {
            
        }


        /// <summary>
        /// Instrument is stored before InitializeComponent runs, then the form is centered on its
        /// parent.
        /// </summary>
        public ActionWizardForm(IInstrumentAr instrument)
        {
            Instrument = instrument;
            InitializeComponent();

            CenterToParent();
        }

        protected IInstrumentAr Instrument { get; private set; }
        /// <summary>
        /// Looked up through ArInstrumentHelper on each read rather than stored, so it always
        /// follows the current Instrument.
        /// </summary>
        protected IArInstrumentGeometry InstrumentGeometry
        {
            get { return ArInstrumentHelper.GetInstrumentGeometry(Instrument); }
        }

        protected void AddPage(WizardPage page)
        {
            wizardControl1.AddPage(page);
        }

        protected Image SmallImage
        {
            get { return wizardControl1.SmallImage; }
            set { wizardControl1.SmallImage = value; }
        }

        protected Image WatermarkImage
        {
            get { return wizardControl1.WatermarkImage; }
            set { wizardControl1.WatermarkImage = value; }
        }


        /// <summary>
        /// The current page reacts to the cancel before the form closes. The Finish handler closes
        /// without calling the page.
        /// </summary>
        private void WizardControl1CancelButtonClicked(object sender, WizardPageEventArgs e)
        {
            e.Page.OnCancel();
            Close();
        }

        private void WizardControl1FinishButtonClicked(object sender, WizardEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A page that does not implement IWizardActionPage leaves e.Cancel as WizardControl set
        /// it. For example, an ActionWizardPage whose wrapped step returns true from
        /// NextButtonClicked sets e.Cancel to true.
        /// </summary>
        private void WizardControl1NextButtonClicked(object sender, WizardPageEventArgs e)
        {
            var asCpwb = e.Page as IWizardActionPage;

            if (asCpwb != null)
            {
                e.Cancel = asCpwb.NextButtonClicked();
            }
        }

        private void WizardControl1BeforePageDisplayOnNext(object sender, WizardPageEventArgs e)
        {
            var asCpwb = e.Page as IWizardActionPage;
            if (asCpwb != null)
            {
                e.Cancel = asCpwb.BeforePageDisplayOnNext();
            }
        }

        private void WizardControl1BackButtonClicked(object sender, WizardPageEventArgs e)
        {
            var asCpwb = e.Page as IWizardActionPage;
            if (asCpwb != null)
            {
                e.Cancel = asCpwb.BackButtonClicked();
            }
        }

        private void WizardControl1BeforePageDisplayOnBack(object sender, WizardPageEventArgs e)
        {
            var asCpwb = e.Page as IWizardActionPage;
            if (asCpwb != null)
            {
                e.Cancel = asCpwb.BeforePageDisplayOnBack();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires all six wizard events to the handlers above. ControlBox false removes the
        /// title-bar buttons, and the Cancel and Finish handlers are what call Close.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionWizardForm));
            this.wizardControl1 = new CalroVex.CommonComponents.Wizard.WizardControl();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            resources.ApplyResources(this.wizardControl1, "wizardControl1");
            this.wizardControl1.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.wizardControl1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.wizardControl1.HeaderTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.SmallImage = null;
            this.wizardControl1.WatermarkImage = null;
            this.wizardControl1.WelcomeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.wizardControl1.WelcomeTitleFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
            this.wizardControl1.CancelButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1CancelButtonClicked);
            this.wizardControl1.FinishButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardEventArgs>(this.WizardControl1FinishButtonClicked);
            this.wizardControl1.NextButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1NextButtonClicked);
            this.wizardControl1.BackButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BackButtonClicked);
            this.wizardControl1.BeforePageDisplayOnNext += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BeforePageDisplayOnNext);
            this.wizardControl1.BeforePageDisplayOnBack += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BeforePageDisplayOnBack);
            // 
            // ActionWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.wizardControl1);
            this.Name = "ActionWizardForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
