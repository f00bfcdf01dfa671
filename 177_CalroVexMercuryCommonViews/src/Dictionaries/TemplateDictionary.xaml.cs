/*
 * Code-behind of a resource dictionary; its constructor only loads the dictionary's XAML.
 */
namespace CalroVex.MercuryCommonViews.Dictionaries
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for TemplateDictionary.xaml
    /// </summary>
    public partial class TemplateDictionary : ResourceDictionary
    {
        public TemplateDictionary()
        {
            InitializeComponent();
        }
    }
}
