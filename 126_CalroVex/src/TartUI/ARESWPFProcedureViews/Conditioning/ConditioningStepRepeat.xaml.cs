/*
 * Conditioning view that lets the user choose which earlier procedure step to repeat from, using a
 * ComboBox held as the resource Cw_RepeatStepNumber. On load, and on each visibility change, the
 * combo is refilled with step numbers 1 through StepCount-1, and its selection is set from the
 * ProcedureRangeRepeatIndex scalar. When the user picks a number, that number minus one is written
 * back, so the scalar holds a zero-based index. The selection handler is detached while the combo
 * is rebuilt, so refilling never writes to the scalar. Unloaded removes every handler, including
 * its own Loaded and Unloaded handlers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningStepRepeat.xaml
    /// </summary>
    public partial class ConditioningStepRepeat : BaseViewEx
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningStepRepeat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningStepRepeat(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            this.ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, instrument);
            InitializeComponent();

            // The visibility handler is not attached here; the Loaded handler attaches it once the
            // view is actually loaded.
            Loaded += ClickButtonPanel_Loaded;
            Unloaded += ClickButtonPanel_Unloaded;
        }

        private void ClickButtonPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Attaching in Loaded pairs with the detach in Unloaded, so the handler is not left on
            // a view that has left the tree.
            this.IsVisibleChanged += this.OnIsVisibleChanged;
            InitializeWithProcedure();
        }

        private void ClickButtonPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged -= this.OnIsVisibleChanged;
            // Removing Loaded and Unloaded means a view that is unloaded and then loaded again
            // will not refill the combo or listen for visibility changes.
            Loaded -= ClickButtonPanel_Loaded;
            Unloaded -= ClickButtonPanel_Unloaded;

            // The combo is found as a resource, not by element name. If the lookup gives no
            // ComboBox, there is nothing to detach.
            ComboBox repeatCombo = FindResource("Cw_RepeatStepNumber") as ComboBox;
            if (repeatCombo != null)
            {
                repeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
            }
            else
            {
            }
        }

        private void RepeatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int repeatBackValue = 0;
            // Items are the strings added by InitializeWithProcedure, so they parse as step
            // numbers. For example, choosing "3" stores index 2.
            if (int.TryParse(((ComboBox)sender).SelectedItem.ToString(), out repeatBackValue)) {
                // A parsed 0 is skipped, so the scalar is never given -1.
                if (repeatBackValue == 0) {
                    return;
                }
                else {
                    ((SuperValue)ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex]).SetValue((repeatBackValue - 1));
                }
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A change in either direction rebuilds the list, so step-count changes are picked up.
            InitializeWithProcedure();
        }

        private void InitializeWithProcedure()
        {
            if (ViewModel != null) {
                ComboBox repeatCombo = FindResource("Cw_RepeatStepNumber") as ComboBox;
                if (repeatCombo != null) {
                    // Detaching first keeps Clear and the SelectedIndex assignment from firing the
                    // handler and writing back to the scalar. It also stops repeated calls from
                    // stacking the handler.
                    repeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
                    try {
                        repeatCombo.Items.Clear();
                        // The loop starts at 1 and stops before StepCount. A 4-step procedure
                        // gives "1", "2", "3"; a procedure with one step or none leaves the combo
                        // empty.
                        for (int i = ViewModel.Doc.Procedure.StepCount, j = 1; j < i; j++) {
                            repeatCombo.Items.Add(j.ToString());
                        }
                        // Item k sits at index k-1, so the stored zero-based value maps straight
                        // to SelectedIndex. For example, a stored 2 selects "3".
                        repeatCombo.SelectedIndex = ((SuperValue)ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex]).GetInt();
                    }
                    finally {
                        // The finally block re-attaches the handler even if reading the procedure
                        // or scalar throws, so user picks still reach the scalar.
                        repeatCombo.SelectionChanged += RepeatCombo_SelectionChanged;
                    }
                }
                else {
                }
            }
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }
    }
}
