/*
 * Holds one object in the Data dependency property, which defaults to null. Deriving from
 * Freezable lets an instance kept in XAML resources take part in bindings, so elements outside the
 * visual tree can reach Data.
 */
using System.Windows;

namespace CalroVex.MercuryDscViews.Views
{
    public class RunningTableViewBindingProxy : Freezable
    {
        #region Overrides of Freezable

        protected override Freezable CreateInstanceCore()
        {
            return new RunningTableViewBindingProxy();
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
            DependencyProperty.Register("Data", typeof(object), typeof(RunningTableViewBindingProxy), new UIPropertyMetadata(null));
    }
}
