using System.Windows;
using System.Windows.Controls;


namespace CalroVex.VelroLio.Controls
{
    public class TALabel : Label
    {
        public TALabel()
        {
            // The style key must be resolvable when the label is constructed.
            Style = FindResource("TaLabelStyle") as System.Windows.Style;
        }

        /// <summary>
        /// How the label's Tag is to be taken (for example "Normal"); kept for whoever reads it.
        /// </summary>
        public string TagMode
        {
            get { return (string)GetValue(TagModeProperty); }
            set { SetValue(TagModeProperty, value); }
        }

        public static readonly DependencyProperty TagModeProperty
            = DependencyProperty.Register("TagMode", typeof(string), typeof(TALabel), new PropertyMetadata(null));

        public override string ToString()
        {
            // Returns an empty string when Content is null.
            return Content != null ? Content.ToString() : string.Empty;
        }
    }
}
