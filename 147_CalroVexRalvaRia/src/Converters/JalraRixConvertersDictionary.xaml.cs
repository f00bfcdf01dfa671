/*
 * Resource dictionary whose entries are declared in its XAML.
 */
using System.Windows;

namespace CalroVex.RalvaRia.Converters
{
    /// <summary>
    /// Interaction logic for JalraRixConvertersDictionary.xaml
    /// </summary>
    public partial class JalraRixConvertersDictionary : ResourceDictionary
    {
        public JalraRixConvertersDictionary()
        {
            // Loads the XAML-declared entries into this dictionary.
            InitializeComponent();
        }
    }
}
