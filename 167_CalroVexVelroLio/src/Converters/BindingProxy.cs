using System.Windows;
using CalroVex.Common.General;

namespace CalroVex.VelroLio.Converters
{
    /// <summary>
    /// As a Freezable it inherits the DataContext even inside resources, so templates or elements
    /// outside the visual tree can bind through Data.
    /// </summary>
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this factory to create clones.
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
