/*
 * A header control that exposes a label and an image element as dependency properties for its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
    public partial class PopUpHeader : UserControl
    {
        #region Scalar Values

        /// <summary>
        /// Defaults to an empty string, not null, so a bound label shows blank when unset.
        /// </summary>
        public static readonly DependencyProperty HeaderLabelProperty = DependencyProperty.Register("HeaderLabel", typeof(string), typeof(PopUpHeader), new PropertyMetadata(string.Empty));
        public string HeaderLabel
        {
            get { return (string)GetValue(HeaderLabelProperty); }
            set { SetValue(HeaderLabelProperty, value); }
        }

        /// <summary>
        /// Holds an Image element, not a path or URL, and defaults to null. It is registered as
        /// "HeaderImageUrl", the name bindings must use.
        /// </summary>
        public static readonly DependencyProperty HeaderImagePathProperty = DependencyProperty.Register("HeaderImageUrl", typeof(Image), typeof(PopUpHeader), new PropertyMetadata((Image)null));
        public Image HeaderImageUrl
        {
            get { return (Image)GetValue(HeaderImagePathProperty); }
            set { SetValue(HeaderImagePathProperty, value); }
        }

        #endregion

        #region Constructor

        public PopUpHeader()
        {
            InitializeComponent();
        }

        #endregion
    }
}
