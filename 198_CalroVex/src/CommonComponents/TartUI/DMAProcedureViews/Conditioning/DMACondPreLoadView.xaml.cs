using System;
using System;
using System.Windows.Controls;
using System.Text;
using System.Collections.Generic;



using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;



using CalroVex.VelroLio;
using CalroVex.VelroLio.Converters;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;


namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMACondPreLoadView.xaml
    /// </summary>
    public partial class DMACondPreLoadView : BaseView
    {
        #region Private Members
        /// <summary>
        /// Assigned only through the tree property so that its LayoutUpdated handler is moved when
        /// the field changes.
        /// </summary>
        CalroVex.Misc.CustomControls.XAMLDialogTreeControl.CDialogTreeControl _tree;

        /// <summary>
        /// Holds strain view width so we can revert to this
        /// </summary>
        private double _defaultWidth;

        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="procedure"></param>
        /// <param name="limits"></param>
        public DMACondPreLoadView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();

            //We need a handler when the control is loaded and the grid rows and columns know where they line up in the grid.
            Loaded += new System.Windows.RoutedEventHandler(ClickButtonPanel_Loaded);
            Unloaded += new System.Windows.RoutedEventHandler(ClickButtonPanel_Unloaded);
        }




        #region Event Handler: Load & Unload Event

        /// <summary>
        /// Fires after the control is loaded.  
        /// This allows us to make the width of the borders the same
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickButtonPanel_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Added on each load, so a view that is unloaded and loaded again gets the handler
            // back after the removal at unload.
            IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            // Measured after layout, when ActualWidth holds the rendered width; in the constructor
            // it would still be zero.
            _defaultWidth = PreLoadBorder.ActualWidth;

            GetTree();

        }


        /// <summary>
        /// Get the tree (from the control tree) that this lives in
        /// </summary> 
        private void GetTree()
        {
            // Starts the search at this view, so a view with no CDialogTreeControl above it leaves
            // tree null and width syncing off.
            tree = this.FindVisualParent<CalroVex.Misc.CustomControls.XAMLDialogTreeControl.CDialogTreeControl>(this);
        }


        /// <summary>
        /// Gets or sets the tree this view lives in
        /// </summary>
        CalroVex.Misc.CustomControls.XAMLDialogTreeControl.CDialogTreeControl tree
        {
            get
            {
                return _tree;
            }
            set
            {
                // The old tree is unhooked first so a view never stays subscribed to a tree it has
                // left, and so one tree never holds two subscriptions.
                if (_tree != null)
                {
                    _tree.LayoutUpdated -= DMACondPreLoadView_LayoutUpdated;
                }
                _tree = value;
                if (_tree != null)
                    tree.LayoutUpdated += DMACondPreLoadView_LayoutUpdated;

            }
        }


        /// <summary>
        /// Fires after the control is unloaded.  
        /// This is for any cleanup that needs to happen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickButtonPanel_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Removing a newly created delegate works because delegates with the same target and
            // method compare equal.
            IsVisibleChanged -= new System.Windows.DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            // Setting null goes through the setter, which detaches the layout handler so the tree
            // no longer keeps this view alive.
            tree = null; //removes the handler
        }

        private void OnIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The parent tree can differ once the view is shown again, so it is looked up afresh.
            GetTree();

        }

        /// <summary>
        /// Creates the panel displayed in the mini view
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            // One line for the commanded force and one for the auto-tension block.
            str.AppendLine(CommandedForce.ToString());
            str.AppendLine(AutoTensionRSAModeBlock.ToString());

            return str.ToString();

        }
        #endregion Mini View

        #region ILayoutControl

        /// <summary>
        /// Updates button sizes to coordinate within the Tree.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DMACondPreLoadView_LayoutUpdated(object sender, EventArgs e)
        {
            if (tree==null)
                return; //no tree
            // Widest visible border among the others in the tree; hidden ones are left out so
            // collapsed panels don't widen this one.
            double MaxWidth = 0;

            //Get all the TABorder controls in the tree, except for the PreLoadBorder
            var borders = FindVisualChildren<TABorder>(tree);
            foreach (TABorder border in borders)
            {
                // PreLoadBorder is skipped, otherwise its own widened size would feed back into
                // the maximum and never shrink.
                if (border == PreLoadBorder)
                    continue;

                if (border.IsVisible)
                {
                    if (border.ActualWidth > MaxWidth)
                        MaxWidth = border.ActualWidth;
                }
            }

            // Never narrower than the width measured at load; for example borders of 180 with a
            // default of 220 leave it at 220, while 260 widens it to 260.
            if (MaxWidth < _defaultWidth)
            {
                // Width is assigned only when it differs, because every assignment triggers
                // another layout pass and so another LayoutUpdated call.
                if (!Equals(PreLoadBorder.Width, _defaultWidth))
                {
                    PreLoadBorder.Width = _defaultWidth;
                }
                  
            }
            else
            {
                if (PreLoadBorder.Width !=  MaxWidth)
                {
                    PreLoadBorder.Width = MaxWidth;
                }
            }

        }

        /// <summary>
        /// From Msdn: Walks up the visual tree starting at the specified depObj, looking for a visual object of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns>The visual ancestor..</returns>
        private T FindVisualParent<T>(System.Windows.DependencyObject element) where T : System.Windows.DependencyObject
        {
            System.Windows.DependencyObject targetParent = element;
            while (targetParent != null)
            {
                T result = targetParent as T;
                if (result != null)
                {
                    // This is the one!
                    return result;
                }

                // Walks up one visual parent at a time; the element itself is tested first.
                targetParent = System.Windows.Media.VisualTreeHelper.GetParent(targetParent);
            }

            // We haven't found the target. Return null as the value of the TargetVisual Dependency Property
            return default(T);

        }

        /// <summary>
        /// From Msdn: Gets all children in the Visual Tree of the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj"></param>
        /// <returns>IEnummerable for all children</returns>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(System.Windows.DependencyObject depObj) where T : System.Windows.DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    // Depth-first, so a match is returned before its own descendants.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }





        #endregion ILayoutControl

    }
}
