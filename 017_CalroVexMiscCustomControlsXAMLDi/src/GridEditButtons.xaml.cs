/*
 * Drives Add, Remove and Reset buttons that act on whatever IGridEditExtended is assigned to Grid.
 * Each click calls the matching grid method, then recomputes which buttons may be pressed from the
 * grid's Count and MaxValues. The same recompute runs on Loaded and on visibility changes. With no
 * Grid assigned, clicks do nothing and Add and Remove stay disabled. The Enabled flag writes all
 * three buttons directly, so it and the count-based recompute overwrite each other and whichever
 * runs last wins.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class GridEditButtons
        : UserControl, ISpecialEnable, IGridEditButtons
    {
        #region Public Properties ==================================================================
        public bool ShowAddButton
        {
            get => _showAddButton;
            set
            {
                _showAddButton = value;
                // Collapsed rather than Hidden, so the hidden button gives up its layout space.
                AddButton.Visibility = _showAddButton ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public bool ShowRemoveButton
        {
            get => _showRemoveButton;
            set
            {
                _showRemoveButton = value;
                RemoveButton.Visibility = _showRemoveButton ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public IGridEditExtended Grid { get; set; }
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                SetIsEnabled();
            }
        }
        /// <summary>
        /// All three flags start true, so the getters report visible and enabled until a setter
        /// runs.
        /// </summary>
        bool _showAddButton = true;
        bool _showRemoveButton = true;
        bool _enabled = true;
        #endregion
        #region Constructor, Destructor ============================================================
        public GridEditButtons()
        {
            InitializeComponent();
            Loaded += GridEditButtons_Loaded;

            AddButton.Click += AddValueClick;
            RemoveButton.Click += RemoveValueClick;
            ResetButton.Click += ResetClick;

        }
        #endregion

        #region Event Handlers =====================================================================
        private void GridEditButtons_Loaded(object sender, RoutedEventArgs e)
            => UpdateFunctionButtons();
        public void UpdateFunctionButtons()
        {
            if (Grid != null)
            {
                // Add is allowed while Count is below the cap, and Remove while more than one
                // value remains. For example, Count 3 with MaxValues 3 disables Add, and Count 1
                // disables Remove.
                AddButton.IsEnabled = Grid.Count < Grid.MaxValues;
                RemoveButton.IsEnabled = Grid.Count > 1;
            }
            else
            {
                AddButton.IsEnabled = false;
                RemoveButton.IsEnabled = false;
            }
        }
        void AddValueClick(object sender, RoutedEventArgs e)
        {
            if (Grid != null)
            {
                Grid.AddValue();
                UpdateFunctionButtons();
            }
        }
        void RemoveValueClick(object sender, RoutedEventArgs e)
        {
            if (Grid != null)
            {
                Grid.RemoveValue();
                UpdateFunctionButtons();
            }
        }
        void ResetClick(object sender, RoutedEventArgs e)
        {
            if (Grid != null)
            {
                Grid.Reset();
                UpdateFunctionButtons();
            }
        }
        void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
            => UpdateFunctionButtons();
        private void SetIsEnabled()
        {
            // Reset's enabled state is set only here, whereas Add and Remove are also rewritten by
            // UpdateFunctionButtons.
            AddButton.IsEnabled = _enabled;
            RemoveButton.IsEnabled = _enabled;
            ResetButton.IsEnabled = _enabled;
        }
        #endregion
    }
}
