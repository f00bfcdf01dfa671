using System.Windows;

namespace CalroVex.VelroLio
{
    /// <summary>
    /// The styles and templates that the TA controls look up by key; merged by TASharedDictionary.
    /// </summary>
    public partial class TAStyleDictionary : ResourceDictionary
    {
        public TAStyleDictionary()
        {
            InitializeComponent();
        }
    }
}
