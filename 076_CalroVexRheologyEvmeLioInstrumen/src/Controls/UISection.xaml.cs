/*
 * Code-behind for a WPF section container whose header can be any object, paired with an optional
 * DataTemplate; both are dependency properties that a parent view can bind, and both default to
 * null.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Controls
{
    /// <summary>
    /// Interaction logic for UISection.xaml
    /// </summary>
    public partial class UISection : UserControl
    {
        public UISection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed as object so that either a plain string or a view model can be passed as the
        /// header.
        /// </summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header),
                                        typeof(object),
                                        typeof(UISection));

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate),
                                        typeof(DataTemplate),
                                        typeof(UISection));
    }
}
