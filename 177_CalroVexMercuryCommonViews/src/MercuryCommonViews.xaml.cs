namespace CalroVex.MercuryCommonViews
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for MercuryCommonViews.xaml
    /// </summary>
    public partial class MercuryCommonViews : ResourceDictionary
    {
        public MercuryCommonViews()
        {
            InitializeComponent();
        }
    }
}
