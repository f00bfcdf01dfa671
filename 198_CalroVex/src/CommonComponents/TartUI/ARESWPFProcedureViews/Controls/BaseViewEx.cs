/*
 * Gives procedure views a style built in code. A horizontal panel shows the view's content beside
 * a debug panel that holds thumbnail text and a ScalarListView, and template triggers on DebugMode
 * switch that panel between collapsed and visible. The style is created in BeginInit and reads the
 * view model at that moment. After each Loaded event the view walks its visual tree and stores
 * named elements by name for subclasses to use.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public class BaseViewEx : BaseView, ISummary
    {
        /// <summary>
        /// Defaults to false, so the debug panel starts collapsed.
        /// </summary>
        public static readonly DependencyProperty DebugModeProperty = DependencyProperty.Register("DebugMode", typeof(bool), typeof(BaseViewEx), new PropertyMetadata(false));

        public BaseViewEx() : base() {
            Loaded += BaseViewEx_Loaded;
        }

        /// <summary>
        /// Exposes a DP for debug mode.
        /// </summary>
        public bool DebugMode {
            get {
                return (bool)GetValue(DebugModeProperty);
            }
            set {
                SetValue(DebugModeProperty, value);
            }
        }


        /// <summary>
        /// XAML loading calls BeginInit before applying attributes, so a Style set in markup
        /// replaces this generated one; a view built in code without BeginInit gets no generated
        /// template.
        /// </summary>
        public override void BeginInit() {
            base.BeginInit();
            Style = GetStyle();
        }

        
        private Style GetStyle() {
            const string panelName = "debugPanel";

            // Both triggers find the panel by its template name, so TargetName here and the debug
            // panel's Name must stay equal.
            var debugModeFalse = new Trigger() { Property = DebugModeProperty, Value = false };
            debugModeFalse.Setters.Add(new Setter() { TargetName = panelName, Property = UIElement.VisibilityProperty, Value = Visibility.Collapsed });

            var debugModeTrue = new Trigger() { Property = DebugModeProperty, Value = true };
            debugModeTrue.Setters.Add(new Setter() { TargetName = panelName, Property = UIElement.VisibilityProperty, Value = Visibility.Visible });

            var rootPanel = new FrameworkElementFactory(typeof(StackPanel));
            var contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
            var debugPanel = new FrameworkElementFactory(typeof(StackPanel)) { Name = panelName };
            var thumbnail = new FrameworkElementFactory(typeof(TextBlock));
            var scalarValidatableList = new FrameworkElementFactory(typeof(ScalarListView));

            // The thumbnail text is copied once from ViewModel.ThumbnailString rather than bound,
            // so later changes don't show; ViewModel must be non-null when BeginInit runs or this
            // line throws.
            thumbnail.SetValue(TextBlock.TextProperty, this.ViewModel.ThumbnailString);
            scalarValidatableList.SetValue(MaxWidthProperty, 500.0);
            debugPanel.AppendChild(thumbnail);
            debugPanel.AppendChild(scalarValidatableList);
            rootPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            rootPanel.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            rootPanel.AppendChild(contentPresenter);
            rootPanel.AppendChild(debugPanel);

            var ret = new ControlTemplate(typeof(BaseViewEx)) { VisualTree = rootPanel };
            ret.Triggers.Add(debugModeFalse);
            ret.Triggers.Add(debugModeTrue);

            var style = new Style(typeof(BaseViewEx));
            style.Setters.Add(new Setter(TemplateProperty, ret));
            style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Left));
            style.Setters.Add(new Setter(VerticalAlignmentProperty, VerticalAlignment.Top));
            // Makes the view a shared size scope so SharedSizeGroup columns inside it line up.
            style.Setters.Add(new Setter(Grid.IsSharedSizeScopeProperty, true));

            return style;
        }

        

        /// <summary>
        /// Rebuilt on every Loaded event; null before the first one.
        /// </summary>
        protected IDictionary<string, FrameworkElement> NamedChildren { get; set; }

        private void BaseViewEx_Loaded(object sender, RoutedEventArgs e) {
            NamedChildren = FindNamedChildren(this, null);
        }

        /// <summary>
        /// Depth-first search that adds each FrameworkElement with a non-empty name; the first
        /// element met with a given name is kept and later duplicates are skipped. A null parent
        /// returns dict as passed, which may itself be null.
        /// </summary>
        public static IDictionary<string, FrameworkElement> FindNamedChildren(DependencyObject parent, IDictionary<string, FrameworkElement> dict = null) {
            if (parent == null) return dict;

            if (dict == null) {
                dict = new Dictionary<string, FrameworkElement>();
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; ++i) {
                var child = VisualTreeHelper.GetChild(parent, i);
                var fe = child as FrameworkElement;
                if (fe != null && string.IsNullOrEmpty(fe.Name) == false && dict.ContainsKey(fe.Name) == false) {
                    dict.Add(fe.Name, fe);
                }
                // Recurses with the same dictionary, so children of unnamed or
                // non-FrameworkElement nodes are still searched.
                FindNamedChildren(child, dict);
            }

            return dict;
        }

        /// <summary>
        /// Returns fixed text unless a subclass overrides it.
        /// </summary>
        public virtual string GetThumbnailText() {
            return "TBD: BaseViewEx.GetThumbnailText()";
        }



    }
}
