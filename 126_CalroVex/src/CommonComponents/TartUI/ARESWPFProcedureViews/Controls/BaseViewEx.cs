/*
 * Base for procedure views that places their content beside an optional debug panel and records
 * their named elements. During BeginInit it installs a style built in code, whose template shows
 * the view's content next to a panel holding a ScalarListView that is visible only while DebugMode
 * is true. Once the view is loaded, the visual tree is walked, template parts included, and named
 * FrameworkElements are stored in NamedChildren for lookup by name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;
using System.Windows.Media;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public class BaseViewEx : BaseView, ISummary
    {
        #region ctor
        public BaseViewEx()
        {
            Loaded += BaseViewEx_Loaded;
        }
        #endregion

        #region Display Debug Properties
        /// <summary>
        /// Defaults to false, so the debug panel starts collapsed; the template triggers react when
        /// this changes at run time.
        /// </summary>
        public static readonly DependencyProperty DebugModeProperty = DependencyProperty.Register("DebugMode", typeof(bool), typeof(BaseViewEx), new PropertyMetadata(false));
        public bool DebugMode
        {
            get { return (bool)GetValue(DebugModeProperty); }
            set { SetValue(DebugModeProperty, value); }
        }
        #endregion

        #region BeginInit
        public override void BeginInit()
        {
            base.BeginInit();

            // Set in BeginInit so the template is in place before the markup's own property values
            // are applied.
            this.Style = GetStyle();
        }
        #endregion

        #region GetStyle
        private Style GetStyle()
        {
            string test_data_panel = "debugPanel";
            // The two triggers map DebugMode false to Collapsed and true to Visible for the
            // template element named by test_data_panel.
            Trigger t1 = new Trigger() { Property = BaseViewEx.DebugModeProperty, Value = false };
            t1.Setters.Add(new Setter() { TargetName = test_data_panel, Property = Control.VisibilityProperty, Value = Visibility.Collapsed });

            Trigger t2 = new Trigger() { Property = BaseViewEx.DebugModeProperty, Value = true };
            t2.Setters.Add(new Setter() { TargetName = test_data_panel, Property = Control.VisibilityProperty, Value = Visibility.Visible });

            FrameworkElementFactory spiRoot = new FrameworkElementFactory(typeof(StackPanel));
            FrameworkElementFactory cp = new FrameworkElementFactory(typeof(ContentPresenter));
            FrameworkElementFactory spi = new FrameworkElementFactory(typeof(StackPanel)) { Name=test_data_panel};
            FrameworkElementFactory scalarListView = new FrameworkElementFactory(typeof(ScalarListView));
            // Caps the debug list at 500 device-independent pixels wide.
            scalarListView.SetValue(FrameworkElement.MaxWidthProperty,500.0);
            spi.AppendChild(scalarListView);

            spiRoot.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            spiRoot.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // The ContentPresenter is appended first, so the view's content sits on the left and
            // the debug panel to its right.
            spiRoot.AppendChild(cp);
            spiRoot.AppendChild(spi);

            ControlTemplate controlTemplate = new ControlTemplate(typeof(BaseViewEx)) { VisualTree = spiRoot };
            controlTemplate.Triggers.Add(t1);
            controlTemplate.Triggers.Add(t2);

            Style s = new Style(typeof(BaseViewEx));
            s.Setters.Add(new Setter(Control.TemplateProperty, controlTemplate));
            s.Setters.Add(new Setter(Control.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            s.Setters.Add(new Setter(Control.VerticalAlignmentProperty, VerticalAlignment.Top));
            // Makes this view a SharedSizeGroup scope, so grids inside it can align their column
            // or row sizes.
            s.Setters.Add(new Setter(Grid.IsSharedSizeScopeProperty, true));

            return s;
        }
        #endregion

        #region ISummary        
        /// <summary>
        /// Null until the Loaded handler runs; afterwards maps each distinct element name in the
        /// visual tree to its element.
        /// </summary>
        protected IDictionary<string, FrameworkElement> NamedChildren { get; set; }
        #endregion

        #region EventHandlers
        #region Loaded
        /// <summary>
        /// Collects the named descendants once the visual tree exists; before Loaded the tree has
        /// no children to walk.
        /// </summary>
        private void BaseViewEx_Loaded(object sender, RoutedEventArgs e)
        {
            NamedChildren = FindNamedChildren(this);
        }
        #endregion
        #endregion

        #region ISummary
        public static IDictionary<string, FrameworkElement> FindNamedChildren(DependencyObject parent, IDictionary<string, FrameworkElement> dict = null)
        {
            // A null parent returns the dictionary as passed, which is null when none was
            // supplied.
            if (parent == null) return dict;

            if (dict == null)
            {
                dict = new Dictionary<string, FrameworkElement>();
            }

            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);

                FrameworkElement fe = child as FrameworkElement;
                // On duplicate names the first element met wins; a parent comes before its
                // children, and an earlier sibling's whole subtree before the next sibling.
                if (fe != null && !string.IsNullOrEmpty(fe.Name) && !dict.ContainsKey(fe.Name))
                {
                    dict.Add(fe.Name, fe);
                }

                // Recurses into every child, named or not, sharing one dictionary so all levels
                // collect into a single result.
                FindNamedChildren(child, dict);
            }

            return dict;
        }

        public virtual string GetThumbnailText()
        {
            // Virtual, so a derived view can return its own text; this base returns a fixed
            // string.
            return "TBD: BaseViewEx.GetThumbnailText()";
        }
        #endregion
    }
}
