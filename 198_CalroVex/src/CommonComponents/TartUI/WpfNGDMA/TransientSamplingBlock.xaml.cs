/*
 * A user control with a labelled pair of sampling-type radio buttons. It can also act as an
 * IModalOptionForm. ShowLogLin shows or collapses the mode label and LogPanel together, then
 * raises PropertyChanged. The interface members are plain auto-properties or fixed answers.
 * GetPanel hands back the control's content when that content is a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for TransientSamplingBlock.xaml
    /// </summary>
    public partial class TransientSamplingBlock : UserControl, INotifyPropertyChanged, CalroVex.Misc.CustomControls.XAMLDialogTreeControl.IModalOptionForm
    {
        public TransientSamplingBlock()
        {
            InitializeComponent();

            DmaStyleHelper.InitializeMainLabel(DataSamplingModeLabel, this);
            DmaStyleHelper.InitializeRadioButtonFirst(Link_ProcedureSamplingType_0, this);
            // The first radio button and the later one use different helper methods, so the first
            // in the group can be styled differently.
            DmaStyleHelper.InitializeRadioButtonNotFirst(Link_ProcedureSamplingType_1, this);
        }

        /// <summary>
        /// Starts true, so the label and LogPanel stay visible until ShowLogLin is set to false.
        /// </summary>
        private bool _showLogLin = true;

        public bool ShowLogLin 
        {
            get { return _showLogLin; }
            set
            { 
                // No equality check is made here, so every assignment updates both visibilities
                // and raises PropertyChanged, even if the value is unchanged.
                _showLogLin = value;
                DataSamplingModeLabel.Visibility = _showLogLin ? Visibility.Visible : Visibility.Collapsed;
                LogPanel.Visibility = _showLogLin ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name, so the call from ShowLogLin reports
        /// "ShowLogLin".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propStr = "")
        {
            // Skips raising the event when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propStr));
        }


        #region IModalOptionForm Interface

        public CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ISimpleStepConsumer SimpleStep { get; set; }

        public Panel ParentPanel { get; set; }

        public object FormHelper { get; set; }

        public string FormTitle { get; set; }

        public Panel GetPanel()
		{
            // Returns null when Content is not a Panel.
            return Content as Panel;
        }

        public System.Windows.Media.ImageSource Image
        {
            // No image is supplied.
            get { return null; }
        }

        public bool DoEnable(int runningState)
        {
            // Reports enabled for every runningState value.
            return true;
        }


        #endregion
    }
}
