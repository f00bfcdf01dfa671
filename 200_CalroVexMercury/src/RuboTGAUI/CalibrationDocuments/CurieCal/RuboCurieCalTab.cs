/*
 * Hosts a WPF calibration results view inside a Windows Forms tab. The constructor builds the
 * designer controls, creates the view from the document, copies the view model's title into the
 * header control and puts the view in the element host. Printing takes its text from the hosted
 * view's view model. On the managed disposal path the view is disposed, which in turn disposes its
 * view model, and then the host is detached and disposed before the base class disposes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    public class RuboCurieCalTab : PrintableDocTabFromStringBase
    {
        #region Constructors
        public RuboCurieCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            this.Title = Resources.CalibrationResultsTabName;

            // This must run before the lines below, because it creates triosHeaderControl1 and
            // elementHost1, which are null until then.
            InitializeComponent();

            VisibleChanged += onVisibleChng;

            RuboCurieCalView viewContents = new RuboCurieCalView(doc);

            triosHeaderControl1.HeaderText = viewContents.ViewModel.Title;

            elementHost1.Child = viewContents;
        }
        #endregion Constructors

        #region Properties
        protected override string PrintString
        {
            get
            {
                // The as cast gives null once SpecialDispose has cleared Child, so the getter
                // returns an empty string instead of throwing.
                RuboCurieCalView viewContents = elementHost1.Child as RuboCurieCalView;
                if (null != viewContents)
                {
                    return viewContents.ViewModel.PrintString;
                }
                return "";
            }
        }
        #endregion Properties

        #region Event Handling
        void onVisibleChng(object sender, System.EventArgs e)
        {
        }
        #endregion Event Handling

        #region Dispose
        /// <summary>
        /// Each call returns a new settings object; it does not depend on any tab instance.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new RuboTGACurieCalSettings();
        }

        /// <summary>
        /// The order matters: the view is disposed while still attached, then the host is detached
        /// from it, disposed and the field set to null. The disposing argument is not read here.
        /// </summary>
        public void SpecialDispose(bool disposing)
        {
            (elementHost1.Child as RuboCurieCalView).Dispose();
            elementHost1.Child = null;
            elementHost1.Dispose();
            elementHost1 = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // This runs only when disposing is true, so the WPF view is never touched on the
            // finalizer path.
            if (disposing)
            {
                SpecialDispose(disposing);
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Designer Methods
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
#pragma warning disable 3001
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RuboCurieCalTab));
            this.triosHeaderControl1 = new TriosHeaderControl();
            this.elementHost1 = new LifetimeProvidingElementHost();
            this.SuspendLayout();
            //
            // triosHeaderControl1
            //
            resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
            this.triosHeaderControl1.HeaderImage = ((Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            //
            // elementHost1
            //
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.BackColor = SystemColors.Window;
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // CurieCalTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "CurieCalTab";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#pragma warning restore 3001
        #endregion Designer Methods

        #region Data
        IContainer components;
#pragma warning disable 0169
        private TriosHeaderControl triosHeaderControl1;
        private LifetimeProvidingElementHost elementHost1;
#pragma warning restore 0169
        #endregion Data
    }
}
