using System;
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero
{
    /// <summary>
    /// TzeroCalTab - The tab containing the Tzero Calibration analysis and results
    /// </summary>
    public partial class TzeroCalTab : PrintableDocTabFromStringBase
    {
        /// <summary>
        /// Constructor: check doc and settings
        /// </summary>
        /// <param name="doc">The Calibration Document</param>
        /// <param name="settings">The settings</param>
        public TzeroCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.CalibrationResultsTabName;

            // InitializeComponent must run first, because it creates elementHost1, which the next
            // lines use.
            InitializeComponent();
            VisibleChanged += onVisibleChng;
            // The view builds its view model from doc in its constructor, so the calibration
            // summaries are read while this tab is being constructed.
            elementHost1.Child = new TzeroCalView(doc);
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
                TzeroCalView v = elementHost1.Child as TzeroCalView;
                // Gives an empty print string if the host's child has been cleared or is some
                // other control.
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
            // Each call returns a new settings object.
            return new TzeroCalSettings();
        }

        /// <summary>
        /// Specialized dispose method for this doc for easy override with base class. No disposable is present in this class right now.
        /// </summary>
        /// <param name="disposing"></param>
        public void SpecialDispose(bool disposing)
        {
        }
        /// <summary>
        /// Order: designer components first, then SpecialDispose, then the base class.
        /// SpecialDispose is currently empty.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            SpecialDispose(disposing);
            base.Dispose(disposing);
        }
    }
}
