/*
 * Lets the user pick a step number for a repeat step in a DMA conditioning procedure. It walks the
 * visual tree to find the enclosing dialog node and tree control, fills RepeatCombo with "1" up to
 * StepCount − 1, and selects the entry that the repeat-index scalar stores. The list is rebuilt in
 * the constructor, on Loaded and on each visibility change. The selection handler is detached
 * during a rebuild so that filling the list writes nothing back. Unloaded removes every handler
 * and clears both cached references.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using Procedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
	/// <summary>
	/// Interaction logic for DMACondRepeatView.xaml
	/// </summary>
	public partial class DMACondRepeatView
	{
	    /// <summary>
	    /// Both fields are set by GetProcedureAndNode on every rebuild and set to null on Unloaded.
	    /// </summary>
	    private CDialogNode                    _currentNode;
        private IProcedure _baseLevelProcedure;

        public DMACondRepeatView(IResultsDoc doc,
            IProcedure procedure,
            List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure,limits);

            InitializeComponent();

            Loaded += ClickButtonPanel_Loaded;
            Unloaded += ClickButtonPanel_Unloaded;

            // Returns early while no enclosing dialog node is found, as before the view is placed
            // in a tree; the Loaded handler repeats the call.
            InitializeWithProcedure();
        }

        #region Window events

        private void ClickButtonPanel_Loaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged += OnIsVisibleChanged;
            InitializeWithProcedure();
        }

        private void ClickButtonPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged -= OnIsVisibleChanged;
            // Loaded and Unloaded are detached as well, so a view loaded again later neither
            // rebuilds nor resubscribes.
            Loaded -= ClickButtonPanel_Loaded;
            Unloaded -= ClickButtonPanel_Unloaded;
            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;

            _currentNode = null;
	        _baseLevelProcedure = null;
        }
        #endregion

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitializeWithProcedure();
        }

        private void RepeatCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int selectedRepeat;
            // Items are the strings "1", "2", and so on, and the scalar stores the chosen number
            // minus one, so choosing "3" stores 2.
            if (int.TryParse(((ComboBox)sender).SelectedItem.ToString(), out selectedRepeat))
            {
                if (selectedRepeat == 0)
                    return;

                ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].SetValue(selectedRepeat - 1);
            }
        }

        private void InitializeWithProcedure()
        {
            GetProcedureAndNode();

			if (_currentNode == null || ViewModel.ProcedureScalarBucket == null)
                return;

            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
            RepeatCombo.Items.Clear();

			if (_baseLevelProcedure == null)
                return;

            // With a StepCount of 5 the list is "1" to "4"; with a StepCount of 1 or less it stays
            // empty.
            for (int i = 1; i <= _baseLevelProcedure.StepCount - 1; i++)
            {
                RepeatCombo.Items.Add(i.ToString());
            }

			// The stored value is used directly as the index: a stored 2 selects index 2, which is
			// "3", and this matches the minus one in the selection handler.
			RepeatCombo.SelectedIndex = ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].GetInt();

            // Reattached only after the selection is restored, so restoring it does not write the
            // value back.
            RepeatCombo.SelectionChanged += RepeatCombo_SelectionChanged;
        }

        private void GetProcedureAndNode()
        {
            var parentNode = FindVisualParent<CDialogNode>(this);
            _currentNode = parentNode;
            var parentControl = FindVisualParent<CDialogTreeControl>(this);
			// The tree control's Procedure is cast to the concrete Procedure type; the result is
			// null when no tree control encloses the view.
			_baseLevelProcedure = parentControl != null ? (Procedure)parentControl.Procedure : null;
        }

        private static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            // The walk starts at the element itself, so an element that is already of type T
            // returns itself.
            for (DependencyObject parent = element; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T parentInstance)
                {
                    return parentInstance;
                }
            }

            return null;
        }

        public override string ToString()
        {
            System.Text.StringBuilder strResult = new System.Text.StringBuilder();

            strResult.Append(RepeatLabel.Content.ToString() + " ");
            // SelectedValue is null when nothing is selected, and then the line ends right after
            // the label.
            if (RepeatCombo.SelectedValue != null)
                strResult.AppendLine(RepeatCombo.SelectedValue.ToString());
            else
                strResult.AppendLine();
            strResult.AppendLine(RepeatCountScalar.ToString());
            strResult.AppendLine(IncrementTemperature.ToString());

            return strResult.ToString();
        }
	} // DMACondRepeatView
}
