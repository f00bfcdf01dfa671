using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using Procedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningStepRepeat.xaml
    /// </summary>
    public partial class ConditioningStepRepeat
    {
        private CDialogNode _currentNode;
        private IProcedure _baseLevelProcedure;

        public ConditioningStepRepeat()
        {
            // ReSharper disable once VirtualMemberCallInContructor
            InitializeComponent();
        }

        /// <summary>
        /// Builds its own view model from the document, scalars and limits; the parameterless
        /// constructor leaves ViewModel unset.
        /// </summary>
        public ConditioningStepRepeat(IResultsDoc doc, ScalarBucket scalars, System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
        {
            ViewModel = new BaseProcedureViewModel(doc, scalars, limits);
            // ReSharper disable once VirtualMemberCallInContructor
            InitializeComponent();

            Loaded += ClickButtonPanel_Loaded;
            Unloaded += ClickButtonPanel_Unloaded;
            // At construction the control is not yet in a visual tree, so no parent tree is found
            // and this returns before touching the combo; the Loaded handler repeats it once
            // attached.
            InitializeWithProcedure();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument; this view's model takes no instrument.
        /// </summary>
        public ConditioningStepRepeat(IResultsDoc doc, ScalarBucket scalars, System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
            : this(doc, scalars, limits)
        {
        }

        #region Overrides of FrameworkElement

        /// <summary>Creates textual representation of this UI - used for creating Procedure summary text fields.</summary>
		/// <returns>String description.</returns>
		public override string ToString()
        {
            var text = new System.Text.StringBuilder();
            text.Append(RepeatLabel.ToString());
            text.Append(" ");
            text.Append(RepeatCombo.ToString());
            text.Append("\n");
            text.Append(RepeatCountScalar.ToString());
            text.Append("\n");
            text.Append(IncrementTemperature.ToString());
            text.Append("\n");
            text.Append(SoakTime.ToString());

            return text.ToString();
        }

        #endregion
        #region Element Setup

        /// <summary>Handle the loading of this UI.</summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="e">event arguments of the loaded event.</param>
		private void ClickButtonPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on load rather than in the constructor so the matching unsubscribe in
            // Unloaded always has a subscription to remove.
            IsVisibleChanged += OnIsVisibleChanged;

            InitializeWithProcedure();
        }

        /// <summary>Handle the unloading of this UI.</summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="e">event arguments of the unloaded event.</param>
		private void ClickButtonPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged -= OnIsVisibleChanged;
            // Unloaded detaches its own Loaded and Unloaded handlers, so a control that is
            // unloaded and then reloaded will not reinitialise itself.
            Loaded -= ClickButtonPanel_Loaded;
            Unloaded -= ClickButtonPanel_Unloaded;

            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;

            _currentNode = null;
            _baseLevelProcedure = null;
        }

        #endregion
        #region Misc

        /// <summary>Handle the visibility changed of this UI.</summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="e">event arguments of the visibility change.</param>
		private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitializeWithProcedure();
        }

        #endregion
        #region Events

        private void RepeatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo items are the 1-based step numbers as strings, so the parsed value is one more
            // than the stored repeat index; for example, choosing "3" stores 2.
            if (int.TryParse(((ComboBox)sender).SelectedItem.ToString(), out var value))
            {
                // A zero item is never added to the list, so this only guards against a stray
                // value that would store -1.
                if (value == 0)
                {
                    return;
                }
                ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].SetValue(value - 1);
            }
        }

        #endregion
        #region Helpers

        private void InitializeWithProcedure()
        {
            GetProcedureAndNode();

            if (_currentNode == null || ViewModel.ProcedureScalarBucket == null) return;

            // Detached while the items are rebuilt so that clearing the list and setting
            // SelectedIndex do not write back into the repeat-index scalar.
            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
            // Clear the list contents from the last display update to start over.
            RepeatCombo.Items.Clear();
            // The list has already been cleared at this point, so with no procedure the combo
            // stays empty.
            if (_baseLevelProcedure == null) return;

            // "Zero" is the header's first step, which we don't want to count, hence subtract one from the step count, then start at 1.
            for (int i = 1; i <= _baseLevelProcedure.StepCount - 1; i++)
            {
                RepeatCombo.Items.Add(i.ToString());
            }

            // -1 for index since re add 1 to display
            RepeatCombo.SelectedIndex = (ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].GetInt()); 
            RepeatCombo.SelectionChanged += RepeatCombo_SelectionChanged;
        }

        private void GetProcedureAndNode()
        {
            var node = FindVisualParent<CDialogNode>(this);
            _currentNode = node;

            var tree = FindVisualParent<CDialogTreeControl>(this);
            // The cast throws if the tree holds a procedure of another type; a null tree yields
            // null.
            _baseLevelProcedure = (Procedure)tree?.Procedure;
        }

        /// <summary>
        /// Walks upward from the element itself, so the element is returned when it is already of
        /// type T.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            var parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        #endregion
    }
}
