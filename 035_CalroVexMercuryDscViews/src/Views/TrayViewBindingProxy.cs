/*
 * Holds one object in the Data dependency property, which defaults to null. As a Freezable, an
 * instance placed in XAML resources can take bindings, so elements outside the visual tree can
 * reach Data.
 */
using System.Windows;

namespace CalroVex.MercuryDscViews.Views
{
    public class TrayViewBindingProxy : Freezable
    {
        #region Overrides of Freezable

        protected override Freezable CreateInstanceCore()
        {
            return new TrayViewBindingProxy();
        }

        #endregion
        #region Public Properties

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        #endregion

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(TrayViewBindingProxy), new UIPropertyMetadata(null));
    }
}
