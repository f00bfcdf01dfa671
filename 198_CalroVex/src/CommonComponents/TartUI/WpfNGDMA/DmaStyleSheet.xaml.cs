/*
 * Code-behind that loads a XAML resource dictionary through InitializeComponent, plus an empty
 * ResourceDict class with only a parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
	public class ResourceDict
	{
		public ResourceDict() {}
	}

    public partial class DmaStyleSheet : ResourceDictionary
    {
        public DmaStyleSheet()
        {
            InitializeComponent();
        }
    }
}
