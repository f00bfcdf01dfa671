namespace CalroVex.MercuryCommonViews.Dictionaries
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for CalibrationData.xaml
    /// </summary>
    public partial class CalibrationData : ResourceDictionary
    {
        public CalibrationData()
        {
            InitializeComponent();
        }
    }
}
