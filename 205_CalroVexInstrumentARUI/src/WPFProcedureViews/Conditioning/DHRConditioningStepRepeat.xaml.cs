/*
 * Lets a procedure step choose which step to repeat from. RepeatCombo is filled with the numbers 1
 * to StepCount - 1 of the procedure held by the enclosing CDialogTreeControl. The selection is
 * read from and written back to the ProcedureRangeRepeatIndex scalar as a zero-based position. The
 * node and tree are found by walking visual parents, so initialization runs on Loaded and on every
 * visibility change. Unloaded detaches every handler, including Loaded itself, and clears the
 * cached node and procedure.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
 
using CalroVex.CommonComponents.ResultsHandler;
using System.Collections.Generic;
using System.Text;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    public partial class DHRConditioningStepRepeat : BaseView
    {
        #region Private Members
	    /// <summary>
	    /// Nearest enclosing CDialogNode found in the visual tree; null until the view has been
	    /// placed in one.
	    /// </summary>
	    private CDialogNode _currentNode;
	    /// <summary>
	    /// Procedure of the enclosing tree control; null when there is no tree or when its
	    /// procedure is not a Procedure.
	    /// </summary>
	    private IProcedure _baseLevelProcedure;
	    #endregion //Private Members

        #region Constructor

        public DHRConditioningStepRepeat()
        {
            InitializeComponent();
        }

        #endregion

        public DHRConditioningStepRepeat(
        IResultsDoc doc,
        ScalarBucket scalars,
        List<ILimitsPool> limits,
        IInstrumentAr instrument)
        {
            base.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();

            this.Loaded += ClickButtonPanel_Loaded;
            this.Unloaded += ClickButtonPanel_Unloaded;

            // No parents can be found before the view is in a visual tree; the Loaded handler
            // repeats this call once they exist.
            InitializeWithProcedure();
        }

        #region ToString Override

        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            {
                output.Append(RepeatLabel.ToString() + " ");
                output.Append(RepeatCombo.ToString());
                output.Append("\n");
                output.Append(RepeatCountScalar.ToString());
                output.Append("\n");
                output.Append(IncrementTemperature.ToString());
                output.Append("\n");
                output.Append(SoakTime.ToString());
            }
            return output.ToString();
        }

        #endregion //ToString Override

        #region Event Handlers

        private void ClickButtonPanel_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged += OnIsVisibleChanged;
 
            InitializeWithProcedure();

        }

        private void ClickButtonPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged -= OnIsVisibleChanged;

            this.Loaded -= ClickButtonPanel_Loaded;
            this.Unloaded -= ClickButtonPanel_Unloaded;

            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
            _currentNode = null;
            _baseLevelProcedure = null;
        }
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitializeWithProcedure();  
        }

        private void RepeatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index;

            if( int.TryParse( (sender as ComboBox).SelectedItem.ToString(), out index ) )
            {
                // Stores the zero-based position: item "1" stores 0 and item "3" stores 2,
                // matching how InitializeWithProcedure restores SelectedIndex; the zero check
                // keeps -1 from being stored.
                if( index == 0 ) { return; }
                ((SuperValue)ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex]).SetValue(index - 1);
            }
        }

        #endregion

        #region Private Member Functions

        

        private void InitializeWithProcedure()
        {
            GetProcedureAndNode();

            // Do not check for _baseLevelProcedure since many proceduresteps do not have the procedure (only at the top level)
            if (_currentNode == null || ViewModel.ProcedureScalarBucket == null) return;

            // The handler is detached while the items are cleared and the selection restored, so
            // those changes are not written back into the scalar; it is reattached at the end only
            // when a procedure exists.
            RepeatCombo.SelectionChanged -= RepeatCombo_SelectionChanged;
            RepeatCombo.Items.Clear();
            if (_baseLevelProcedure == null) return;
            // With StepCount 5 the items are "1" to "4"; a StepCount of 1 or less leaves the combo
            // empty.
            for (int i = 1; i <= _baseLevelProcedure.StepCount - 1; i++)
            {
                RepeatCombo.Items.Add(i.ToString());
            }

            RepeatCombo.SelectedIndex = ((SuperValue)ViewModel.ProcedureScalarBucket[RheologyScalarIds.ProcedureRangeRepeatIndex]).GetInt();
            RepeatCombo.SelectionChanged += RepeatCombo_SelectionChanged;

        }

        private void GetProcedureAndNode()
        {
            var parent = FindVisualParent<CDialogNode>(this);
            _currentNode = parent;

            var parentTree = FindVisualParent<CDialogTreeControl>(this);
            _baseLevelProcedure = parentTree != null ? parentTree.Procedure as Procedure : null;
        }

        /// <summary>
        /// Starts with the element itself and climbs VisualTreeHelper parents, returning the first
        /// object of type T, or null on reaching the root.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            var parent = element;

            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }
        #endregion //Private Member Functions

    }
}
