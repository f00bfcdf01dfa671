/*
 * Holds one bindable object in the Data dependency property of a Freezable, which WPF allows in
 * resources; CreateInstanceCore returns a new proxy because Freezable cloning requires it.
 */
using System.Windows;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class BindingProxy : Freezable
    {

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof(Data),
            typeof(object), typeof(BindingProxy));

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
