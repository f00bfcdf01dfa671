namespace CalroVex.TmaViews
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for TMATemplateDictionary.xaml
    /// </summary>
    public partial class TMATemplateDictionary : ResourceDictionary
    {
        public TMATemplateDictionary()
        {
            InitializeComponent();
        }
    }
}
