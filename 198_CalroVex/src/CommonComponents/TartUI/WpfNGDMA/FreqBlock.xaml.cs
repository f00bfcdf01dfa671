using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for FreqBlock.xaml
    /// </summary>
    public partial class FreqBlock : UserControl, INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Whether or not we are showing the sweep count
        /// (depending on the setting of the experiment)
        /// </summary>
        private bool _showSweepCount;

        #endregion fields 

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FreqBlock"/> class.
        /// </summary>
        public FreqBlock()
        {
            InitializeComponent();
            // Set header and main label properties
            DmaStyleHelper.InitializeMainLabel(SweepModeLabel, this);
            // The first button gets a different style helper from the other two, so the buttons
            // keep this order.
            DmaStyleHelper.InitializeRadioButtonFirst(Link_ProcedureFrequencyTypeSelect_0, this);
            DmaStyleHelper.InitializeRadioButtonNotFirst(Link_ProcedureFrequencyTypeSelect_1, this);
            DmaStyleHelper.InitializeRadioButtonNotFirst(Link_ProcedureFrequencyTypeSelect_2, this);
            DmaStyleHelper.InitializeHeaderLine(SweepCountSeparator, this);
            // Initially don't show the sweep count
            ShowSweepCount = false;
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// Sets or gets whether we are showing the sweep count
        /// field -- this can be different for different experiments
        /// </summary>
        /// <value><c>true</c> if [show sweep count]; otherwise, <c>false</c>.</value>
        public bool ShowSweepCount
        {
            get { return _showSweepCount; }
            set
            {
                _showSweepCount = value;

                // Set the sweep count visible or collapsed
                SweepCountSeparator.Visibility = _showSweepCount ? Visibility.Visible : Visibility.Collapsed;
                SweepCount.Visibility = _showSweepCount ? Visibility.Visible : Visibility.Collapsed;

                // Do this to update such things as the title text
                OnPropertyChanged("ShowSweepCount");
            }
        }

        #endregion properties

        #region OnPropertyChanged

        /// <summary>
        /// Helper function called to broadcast that we had a prop changed
        /// </summary>
        /// <param name="propStr"></param>
        protected void OnPropertyChanged([CallerMemberName] string propStr = "")
        {
            // The handler can be null when nothing is subscribed, so it is checked before the
            // call.
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propStr));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion OnPropertyChanged    
    }
}
