/*
 * Code-behind for a WPF procedure view whose full constructor creates a BaseAresFlowViewModel from
 * the results document, scalars, limits and instrument, then loads the markup. ToString describes
 * the current settings as text by walking named XAML controls in a fixed order and appending each
 * one's own ToString output. Most blocks are included only when IsVisible is true, and the fast
 * sampling checkbox also depends on an integer property of the view model, so the text follows
 * what is on screen at the moment of the call.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Shell;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentGeneralUI;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.TartUI.WPFControls;
using CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.InstrumentAresG3.InstrumentData;
using System.Diagnostics.Contracts;
using System.Linq;
using Immutable2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.RheologyGeneralUI.Controls.WPFControls;
using CalroVex.RheologyGeneralUI.WPFConverters;
using CalroVex.RheologyGeneralUI.Controls;
using System.Runtime.CompilerServices;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for FlowPeakHoldView.xaml
    /// </summary>
    public partial class FlowPeakHoldView : BaseView
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowPeakHoldView()
            : base()
        {
            // Loads the markup only; no view model is assigned here, so code that reads ViewModel
            // depends on it being set elsewhere.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowPeakHoldView(IResultsDoc doc,
                                ScalarBucket scalars,
                                List<ILimitsPool> limits,
                                ITartInstrument instrument)
        {

            // The view model is created before InitializeComponent, so it already exists when the
            // markup's elements are built.
            ViewModel = new BaseAresFlowViewModel(doc, scalars, limits, instrument);

            InitializeComponent();
        }


        /// <summary>
        /// WPF's IsVisible is false for an element that is hidden, collapsed or not in a displayed
        /// visual tree, so on a view that is not shown only the environmental, total time and
        /// procedure parts are appended.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();

            ret.Append(EnvironmentalBlock.ToString());
            ret.Append("\n");
            ret.Append(TotalTime.ToString());
            ret.Append("\n");
            ret.Append(ProcedureCombo.ToString());
            if (InheritChk.IsVisible)
            {
                ret.Append(InheritChk.ToString());
                ret.Append("\n");
            }
            if (LinearCombo.IsVisible)
            {
                ret.Append(LinearCombo.ToString());
            }

            if (UnlimitedModeOptions.IsVisible)
            {
                if (RateAdvanced.IsVisible)
                {
                    ret.Append(MotorBlock.ToString());
                }
                if (DataAcq.IsVisible)
                {
                    ret.Append(TorqueVelocityBlock.ToString());
                    ret.Append("\n");
                    // Fast sampling text is added only for integer values below 2: a value of 1
                    // includes it, a value of 2 skips it.
                    if (ViewModel.ValidatableProperties["ArProcedureFlowControlledVariable"].ValueAsInt < 2)
                    {
                        ret.Append(FastSamplingChk.ToString());
                        ret.Append("\n");
                    }
                    if (SaveImage.IsVisible)
                    {
                        ret.Append(SaveImage.ToString());
                    }
                }
                if (StepTerminationBlock.IsVisible)
                {
                    ret.Append(StepTerminationBlock.ToString());
                }
            }
            else if (ExpressModeOptions.IsVisible)
            {
                // Express options are checked only when the unlimited options are hidden; if
                // neither group is visible, nothing follows the inherit and linear parts.
                ret.Append(ArDataExpress.ToString());
            }
                
            return ret.ToString();
        }               
        #endregion
    }
}
