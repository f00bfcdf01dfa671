using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
	/// <summary>
	/// Interaction logic for GeometryTemplate.xaml
	/// </summary>
	public partial class GeometryTemplate : UserControl
	{
        public GeometryTemplate()
		{
			//Don't change the order of the lines!
			InitializeComponent();

            // lightHeader and borderBrush are assigned by InitializeComponent, so setting them
            // earlier would throw a NullReferenceException.
            lightHeader.Background = System.Windows.SystemColors.MenuBarBrush;
            borderBrush.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(101, 147, 207));

        }
    }
}
