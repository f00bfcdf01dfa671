/*
 * Code-behind for the signal selection view, plus a Freezable binding proxy. On Loaded, users at
 * Engineer level or below lose the width cap, and both signal lists size their columns
 * automatically. The proxy holds any object in its Data dependency property so that XAML bindings
 * can reach it through a resource.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    public partial class SignalSelectionView : View<ISignalSelectionViewModel>
    {
        public SignalSelectionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The comparison relies on the enum's numeric order: levels whose value is at or below
            // Engineer get the wider layout.
            if (this.ViewModel.Model.ApplicationService.UserLevel <= CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Engineer)
            {
                this.MaxWidth = double.MaxValue;
                this.ExtendedList.Width = DataGridLength.Auto;
                this.BasicList.Width = DataGridLength.Auto;
            }
        }
    }

    public class SignalSelectionBindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this override to create new instances when it is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new SignalSelectionBindingProxy();
        }

        public object Data
        {
            get => this.GetValue(DataProperty);
            set => this.SetValue(DataProperty, value);
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data", typeof(object), typeof(SignalSelectionBindingProxy), new UIPropertyMetadata(null));
    }
}
