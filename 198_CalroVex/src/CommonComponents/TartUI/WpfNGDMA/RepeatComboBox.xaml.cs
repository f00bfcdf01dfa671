/*
 * A combo box that chooses a repeat index for the procedure of the enclosing dialog node and
 * stores it in that procedure's ProcedureRangeRepeatIndex scalar. Items are rebuilt each time the
 * control is constructed, loaded or changes visibility, and the item count comes from the step
 * count of the dialog tree's top procedure. During a rebuild the selection handler is detached, so
 * clearing and preselecting items writes nothing back. Unloaded detaches the handlers and drops
 * the cached references.
 */
namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    using System.Windows;
    using System.Windows.Controls;
    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
    using CalroVex.TartUI;
    using CalroVex.VelroLio.Controls;
    using static CalroVex.Utils.MainApp;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.RheologyGeneral;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for RepeatComboBox.xaml
    /// </summary>
    public partial class RepeatComboBox : UserControl
    {
        /// <summary>
        /// _procedure receives the chosen index, while _baseLevelProcedure, found on the tree
        /// control, only sets how many items are listed.
        /// </summary>
        private IProcedure _procedure = null;
        private CDialogNode _currentNode = null;
        private IProcedure _baseLevelProcedure = null;

        public RepeatComboBox()
        {
            // Required to initialize variables
            this.InitializeComponent();
            this.Loaded += this.ClickButtonPanel_Loaded;
            this.Unloaded += this.ClickButtonPanel_Unloaded;
            // When no enclosing dialog node is found yet, this call leaves the combo untouched,
            // and the Loaded handler tries again.
            this.InitializeWithProcedure();
        }

        private void ClickButtonPanel_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged += this.OnIsVisibleChanged;
            this.InitializeWithProcedure();
        }

        /// <summary>
        /// Drops the visibility and selection handlers and the references so an unloaded control
        /// keeps nothing alive; a later Loaded attaches them again.
        /// </summary>
        private void ClickButtonPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged -= this.OnIsVisibleChanged;
            this.RepeatCombo.SelectionChanged -= this.RepeatCombo_SelectionChanged;
            this._currentNode = null;
            this._procedure = null;
            this._baseLevelProcedure = null;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.InitializeWithProcedure();
        }

        private void RepeatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int repeatValue;

            // Items are stored as strings and parsed back. Example: choosing "3" stores 2.
            if (int.TryParse(((ComboBox) sender).SelectedItem.ToString(), out repeatValue))
            {
                // Zero is ignored, so the stored 0-based repeat index is never negative.
                if (repeatValue == 0)
                {
                    return;
                }

                this._procedure.ScalarPool.MainBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].SetValue(repeatValue - 1);
            }
        }

        private void InitializeWithProcedure()
        {
            this.GetProcedureAndNode();
            // Without a node or procedure, the old items and any attached handler are left as they
            // were.
            if (this._currentNode == null || this._procedure == null) return;
            this.RepeatCombo.SelectionChanged -= this.RepeatCombo_SelectionChanged;
            this.RepeatCombo.Items.Clear();
            // With no top procedure the combo stays empty and the handler is not reattached, so
            // nothing is written back.
            if (this._baseLevelProcedure == null) return;
            // Example: StepCount 4 gives items "1", "2" and "3"; a StepCount of 1 gives none.
            for(int i = 1; i <= this._baseLevelProcedure.StepCount - 1; i++)
            {
                this.RepeatCombo.Items.Add(i.ToString());
            }
            // The stored repeat index is 0-based and item i holds step i + 1, so the index is the
            // list position; an index of 2 selects item "3".
            this.RepeatCombo.SelectedIndex =
                this._procedure.ScalarPool.MainBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].GetInt();
            // The handler is attached only after the stored index is selected, so restoring it
            // does not write it back.
            this.RepeatCombo.SelectionChanged += this.RepeatCombo_SelectionChanged;
        }

        private void GetProcedureAndNode()
        {
            CDialogNode dialogNode = this.FindVisualParent<CDialogNode>(this);
            this._currentNode = dialogNode;
            if (dialogNode != null)
            {
                this._procedure = dialogNode.Procedure;
            }
            else
            {
                this._procedure = null;
            }

            // The dialog node and the tree control are searched separately and may be different
            // ancestors.
            CDialogTreeControl dialogNodeTree = this.FindVisualParent<CDialogTreeControl>(this);
            this._baseLevelProcedure = dialogNodeTree?.Procedure;
        }

        private T FindVisualParent<T>(DependencyObject element)
            where T : DependencyObject 
        {
            DependencyObject parent = element;

            while (parent != null)
            {
                T correctlyTyped = parent as T;

                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }
    }
}
