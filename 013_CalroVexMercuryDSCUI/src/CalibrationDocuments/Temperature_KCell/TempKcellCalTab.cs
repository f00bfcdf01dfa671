using System;
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// The Temperature/KCell Calibration Tab
    /// </summary>
    public partial class TempKcellCalTab : PrintableDocTabFromStringBase
    {
        /// <summary>
        /// Constructor: check doc and settings
        /// </summary>
        /// <param name="doc">The Calibration Document</param>
        /// <param name="settings">The settings</param>
        public TempKcellCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.CalibrationResultsTabName;

            // InitializeComponent must run first, because it creates elementHost1, which the next
            // lines use.
            InitializeComponent();
            VisibleChanged += onVisibleChng;
            // The view builds its view model from doc in its constructor, so the calibration data
            // is read while this tab is being constructed.
            elementHost1.Child = new TempKcellCalView(doc);
        }

        #region PrintableDocTabFromStringBase Members

        /// <summary>
        /// Gets the print string for the calibration results
        /// </summary>
        protected override string PrintString
        {
            get
            {
                // get the view
                TempKcellCalView v = elementHost1.Child as TempKcellCalView;
                // Gives an empty print string once SpecialDispose has cleared the host's child.
                if (v != null)
                {
                    // get the viewModel, and get the print string.
                    return v.ViewModel.PrintString;
                }
                return "";
            }
        }
        #endregion

        /// <summary>
        /// An event handler to indicate visible status.
        /// Can be used to check for/send Cal items to Hardware when user tab first displayed etc.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        void onVisibleChng(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Create Default view settings for this tab.
        /// </summary>
        /// <returns>IAppViewSettings</returns>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new TempKcellCalSettings();
        }

        /// <summary>
        /// Specialized dispose method for this doc for easy override with base class.
        /// </summary>
        /// <param name="disposing"></param>
        public void SpecialDispose(bool disposing)
        {
            // The hosted view is disposed before it is detached; the view in turn disposes its
            // view model.
            if (elementHost1 != null && elementHost1.Child != null && elementHost1.Child is TempKcellCalView)
                (elementHost1.Child as TempKcellCalView).Dispose();
            // After this, PrintString returns an empty string.
            elementHost1.Child = null;
        }
        /// <summary>
        /// Order: designer components first, then the hosted view through SpecialDispose, then the
        /// base class. SpecialDispose runs only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                SpecialDispose(disposing);
            }
            base.Dispose(disposing);
        }
    }
}
