/*
 * A header control that shows an image beside a text label. The Image property reads and writes
 * the Source of the HeaderImage element directly, while Label is a dependency property that
 * defaults to an empty string. The constructor sets DataContext to the control itself, so bindings
 * in its markup resolve against Label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

#pragma warning disable 1634, 1691

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class FormHeader : UserControl, IComponentConnector
    {
        public FormHeader()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Gets or sets the header image
        /// </summary>
        public ImageSource Image
        {
            // Image is a plain property, so it cannot be a binding target; it only forwards to the
            // named element, which exists once InitializeComponent has run.
            get { return this.HeaderImage.Source; }
            set { HeaderImage.Source = value; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
        {
            get { return ((string)(this.GetValue(LabelProperty))); }
            set
            {
                this.SetValue(LabelProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Label dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(FormHeader), new PropertyMetadata(""));

}
}
