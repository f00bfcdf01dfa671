/*
 * A Border preset with a 1-unit light gray outline, 2-unit rounded corners and 5-unit padding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.VelroLio.Controls
{
    public class TABorder : Border
    {
        public TABorder()
        {
            BorderThickness = new Thickness(1);
            Padding = new Thickness(5);
            CornerRadius = new CornerRadius(2);
            BorderBrush = Brushes.LightGray;
        }
    }
}
