/*
 * A combo box control that exposes a list scalar and a collection of display strings as dependency
 * properties. It raises its own PropertyChanged event when either is set through its CLR wrapper.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;

using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    public partial class ListScalarComboBox : UserControl, INotifyPropertyChanged
    {
        #region Scalar Values

        /// <summary>
        /// PropertyChanged is raised only when the value is assigned through the C# setter. WPF
        /// bindings and styles call SetValue directly, so changes made that way raise no
        /// PropertyChanged event.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register("Scalar", typeof(IScalarScalarListProperty), typeof(ListScalarComboBox));
        public IScalarScalarListProperty Scalar
        {
            get { return (IScalarScalarListProperty)GetValue(ScalarProperty); }
            set { SetValue(ScalarProperty, value); OnPropertyChanged(new PropertyChangedEventArgs("Scalar")); }
        }

        /// <summary>
        /// Registered under the name "ScalarStrings", which is the name bindings must use, although
        /// the field is named ScalarStringProperty.
        /// </summary>
        public static readonly DependencyProperty ScalarStringProperty = DependencyProperty.Register("ScalarStrings", typeof(ObservableCollection<string>), typeof(ListScalarComboBox));
        public ObservableCollection<string> ScalarStrings
        {
            get { return (ObservableCollection<string>)GetValue(ScalarStringProperty); }
            set { SetValue(ScalarStringProperty, value); OnPropertyChanged(new PropertyChangedEventArgs("ScalarStrings")); }
        }

        #endregion

        #region Constructor

        public ListScalarComboBox()
        {
            InitializeComponent();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers are read once into the null check and invoked right after. Listeners added or
        /// removed between those two steps are not accounted for.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        private void Combo_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Combo_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
    }
}
