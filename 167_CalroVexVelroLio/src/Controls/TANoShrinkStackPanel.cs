/*
 * A StackPanel that resists narrowing: whenever a size change makes it narrower, it fixes Width at
 * the width it had before.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
    public class TANoShrinkStackPanel : StackPanel
    {
        public TANoShrinkStackPanel()
        {
            SizeChanged += FrameworkElement_OnSizeChanged;
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width < e.PreviousSize.Width)
            {
                ((TANoShrinkStackPanel)sender).Width = e.PreviousSize.Width;
            }
        }
    }
}
