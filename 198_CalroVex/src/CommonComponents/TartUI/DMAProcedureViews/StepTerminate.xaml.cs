/*
 * Fills two combo boxes with the variables a procedure can end on or check for equilibrium, and
 * writes the chosen settings out as text. After loading, the control rebuilds both lists on load,
 * on each visibility change and on each variable preference change. Each rebuild finds the
 * procedure by walking up the visual tree to the nearest dialog node. Oscillation temperature
 * procedures use their own variable lists and scalar ids, and every other type uses the step ones.
 * Unloading removes all the handlers, including Loaded and Unloaded themselves, and clears the
 * cached references.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using xnaControls = CalroVex.Misc;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.FormHelper;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    /// <summary>
    /// Interaction logic for StepTerminate.xaml
    /// </summary>
    public partial class StepTerminate : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Procedure of the nearest enclosing CDialogNode, reassigned on every rebuild; it is null
        /// when no such node is found, and the rebuild then stops early.
        /// </summary>
        private IProcedure _procedure = null;
        private CDialogNode _currentNode = null;

        /// <summary>
        /// Procedure of the nearest enclosing CDialogTreeControl, refreshed together with
        /// _procedure.
        /// </summary>
        private IProcedure _baseLevelProcedure = null;

        /// <summary>
        /// Set once from the application-wide helper in the constructor; it stays null in design
        /// mode.
        /// </summary>
        private IVariablesHandler _variableHandler;

        #endregion
        
        public StepTerminate ()
        {
            InitializeComponent ();

            // In the designer no handlers are attached and no variable handler is fetched, so none
            // of the refresh logic runs at design time.
            if (DesignerProperties.GetIsInDesignMode (this))
                return;
            
            // Further wiring waits for Loaded, because both the visual parents and the preference
            // events are needed and are only reached then.
            this.Loaded += ClickButtonPanel_Loaded;
            this.Unloaded += ClickButtonPanel_Unloaded;

            _variableHandler = AppVariablesHelper.VariablesHandler;
        }
        #region Event Handlers
        
        void ClickButtonPanel_Loaded (object sender, RoutedEventArgs e)
        {
            // A rebuild on each visibility change keeps the lists in step with the procedure of
            // whichever node is showing this control.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler (OnIsVisibleChanged);
            InitializeWithProcedure ();

            // The ScalarFormList objects are built from these preferences, so a preference change
            // rebuilds both lists.
            _variableHandler.VariablePreferences.PreferenceChanged += new
                EventHandler<VariablePreferenceEventArgs> (VariablePreferences_PreferenceChanged);

        }

        void VariablePreferences_PreferenceChanged (object sender, VariablePreferenceEventArgs e)
        {
            InitializeWithProcedure ();
        }

        void ClickButtonPanel_Unloaded (object sender, RoutedEventArgs e)
        {
            // A new delegate instance still removes the handler, because delegate equality
            // compares the target and the method.
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler (OnIsVisibleChanged);
            this.Loaded -= ClickButtonPanel_Loaded;
            this.Unloaded -= ClickButtonPanel_Unloaded;

            _variableHandler.VariablePreferences.PreferenceChanged -= new
                EventHandler<VariablePreferenceEventArgs>(VariablePreferences_PreferenceChanged);

            // Dropping the references lets the procedure and node go once the control leaves the
            // tree.
            _currentNode = null;
            _procedure = null;
            _baseLevelProcedure = null;
        }
        
        void OnIsVisibleChanged (object sender, DependencyPropertyChangedEventArgs e)
        {
            InitializeWithProcedure ();
        }
        
        private void InitializeWithProcedure ()
        {
            // The procedure is resolved first; with no enclosing dialog node nothing is bound, and
            // the combos keep whatever they last showed.
            GetProcedureAndNode ();

            if (_procedure is null)
            {
                return;
            }

            #region Clear Combo Items
            // only clear items the first time
            if (ComboVariables.ItemsSource == null)
            {
                // Items can only be edited while ItemsSource is unset. After the first rebuild,
                // the lists are replaced by reassigning ItemsSource below.
                ComboVariables.Items.Clear ();
            }

            // only clear items the first time
            if (Link_TartProcStepEquilVars_L.ItemsSource == null)
            {
                Link_TartProcStepEquilVars_L.Items.Clear ();
            }
            #endregion

            IVariableDisplay tartTermVariables = null;
            IVariableDisplay tartEquilVariables = null;

            // for some reason, this can be null
            if (_variableHandler != null)
            {
                // Oscillation temperature procedures read their own termination and equilibrium
                // variable lists.
                if (_procedure.ProcedureType is ProcedureType.TartProcOscTemp)
                {
                    tartTermVariables = _variableHandler.GetVariable (TartVariableConstants.TartProcOscTermVars);
                    tartEquilVariables = _variableHandler.GetVariable (TartVariableConstants.TartProcOscEquilVars);
                }
                else
                {
                    tartTermVariables = _variableHandler.GetVariable (TartVariableConstants.TartProcStepTermVars);
                    tartEquilVariables = _variableHandler.GetVariable (TartVariableConstants.TartProcStepEquilVars);
                }
            }

            ScalarFormList formListTerminate = new ScalarFormList (tartTermVariables,
                                                                   _variableHandler,
                                                                   _variableHandler.VariablePreferences,
                                                                   null,
                                                                   true);

            ScalarFormList formListEquilibrium = new ScalarFormList (tartEquilVariables,
                                                                     _variableHandler,
                                                                     _variableHandler.VariablePreferences,
                                                                     null,
                                                                     true);

            ScalarFormListView formListViewTerminate;
            ScalarFormListView formListViewEquilibrium;

            if (_procedure.ProcedureType is ProcedureType.TartProcOscTemp)
            {
                // Each view pairs the procedure's stored scalar from MainBucket with the matching
                // form list, so the combo shows the choices and the scalar's selection together.
                formListViewTerminate = new ScalarFormListView (_procedure.ScalarPool.MainBucket[TartScalarIds.TartProcOscTermVars],
                    formListTerminate) { IgnoreCurrentChanged = true };
                formListViewEquilibrium = new ScalarFormListView (_procedure.ScalarPool.MainBucket[TartScalarIds.TartProcOscEquilVars],
                    formListEquilibrium) { IgnoreCurrentChanged = true };
            }
            else
            {
                formListViewTerminate = new ScalarFormListView (_procedure.ScalarPool.MainBucket[TartScalarIds.TartProcStepTermVars],
                    formListTerminate) { IgnoreCurrentChanged = true };
                formListViewEquilibrium = new ScalarFormListView (_procedure.ScalarPool.MainBucket[TartScalarIds.TartProcStepEquilVars],
                    formListEquilibrium) { IgnoreCurrentChanged = true };
            }

            // ItemsSource is set while IgnoreCurrentChanged is still true and only then turned
            // off, so current-item changes raised by the binding itself fall inside the ignored
            // window.
            ComboVariables.ItemsSource = formListViewTerminate;
            formListViewTerminate.IgnoreCurrentChanged = false;

            Link_TartProcStepEquilVars_L.ItemsSource = formListViewEquilibrium;
            formListViewEquilibrium.IgnoreCurrentChanged = false;
        }
        
        #endregion Event Handlers
        
        /// <summary>
        /// Navigate up the tree, find the Procedure node, and get a reference to the procedure
        /// </summary>
        private void GetProcedureAndNode ()
        {
            // The nearest node is used, since the walk returns the first CDialogNode met going up.
            CDialogNode node = FindVisualParent<CDialogNode> (this);
            _currentNode = node;
            // Procedure node should always have a procedure
            if (node != null)
            {
                _procedure = node.Procedure;
            }
            else
            {
                _procedure = null;
            }

            // A second, separate walk finds the tree control, which may lie above the node found
            // first.
            CDialogTreeControl mainlevel = FindVisualParent<CDialogTreeControl> (this);

            _baseLevelProcedure = mainlevel != null ? mainlevel.Procedure : null;
        }
        
        /// <summary>
        /// The walk starts at the element itself and follows VisualTreeHelper.GetParent until the
        /// root, whose parent is null. It returns the first object of type T, or null if there is
        /// none.
        /// </summary>
        private T FindVisualParent<T> (DependencyObject element) where T : DependencyObject
        {
            DependencyObject obj = element;

            while (obj != null)
            {
                if (obj is T)
                {
                    return obj as T;
                }

                obj = VisualTreeHelper.GetParent (obj);
            }

            return null;
        }
        /// <summary>
        /// The summary has at most two lines, one for each enabled check box; with neither checked
        /// it returns an empty string.
        /// </summary>
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            // IsChecked is a nullable bool, so comparing with true counts the indeterminate state
            // as unchecked.
            if (ProcedureTerminationComparisonEnabled.IsChecked == true)
            {
                if(ComboVariables.SelectedValue == null)
                {
                    // With no variable chosen, "None" stands in the variable's place and the
                    // comparison type is left out.
                    retval.AppendLine (ProcedureTerminationComparisonEnabled.Content + " None " + Indirect_ProcedureTerminationComparisonValue_TartProcStepTermVarId_E);
                }
                else    
                    retval.AppendLine (ProcedureTerminationComparisonEnabled.Content + " " + ComboVariables.SelectedValue + " " + ((ComboBoxItem)Link_ProcedureTerminationComparisonType_L.SelectedItem).Content + " " + Indirect_ProcedureTerminationComparisonValue_TartProcStepTermVarId_E);
            }

            // The equilibrium line follows the same pattern, using the tolerance and
            // consecutive-within controls' own ToString output.
            if (Link__E.IsChecked == true)
            {
                if (Link_TartProcStepEquilVars_L.SelectedValue == null)
                {
                    retval.AppendLine (Link__E.Content + " None " + ProcedureTerminationEquilibriumTolerance + " " + ProcedureTerminationEquilibriumConsecutiveWithin);
                }
                else
                    retval.AppendLine (Link__E.Content + " " + Link_TartProcStepEquilVars_L.SelectedValue + " " + ProcedureTerminationEquilibriumTolerance + " " + ProcedureTerminationEquilibriumConsecutiveWithin);
            }

            return retval.ToString ();
        }
    }
}
