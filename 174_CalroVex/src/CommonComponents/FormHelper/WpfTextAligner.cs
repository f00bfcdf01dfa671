using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// Lines up the editors of a WPF form: every row whose first element is a text label (a
    /// TextBlock or Label at the start of a horizontal StackPanel or a DockPanel) gets the width of
    /// the widest such label, so the editors after the labels start in one column. Widths only
    /// grow, so calling it again from layout events settles instead of looping.
    /// </summary>
    public class WpfTextAligner
    {
        public void UpdateTextWidths(Panel panel)
        {
            if (panel == null)
                return;

            var labels = new List<FrameworkElement>();
            CollectRowLabels(panel, labels);
            if (labels.Count < 2)
                return;

            double widest = 0;
            foreach (FrameworkElement label in labels)
            {
                label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                widest = Math.Max(widest, label.DesiredSize.Width - label.Margin.Left - label.Margin.Right);
            }

            foreach (FrameworkElement label in labels)
            {
                if (label.MinWidth < widest)
                    label.MinWidth = widest;
            }
        }

        private static void CollectRowLabels(DependencyObject parent, List<FrameworkElement> labels)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is Panel row && IsRow(row) && row.Children.Count > 1)
                {
                    UIElement first = row.Children[0];
                    if ((first is TextBlock || first is Label) && first.Visibility == Visibility.Visible)
                        labels.Add((FrameworkElement)first);
                }
                CollectRowLabels(child, labels);
            }
        }

        private static bool IsRow(Panel panel)
        {
            return (panel is StackPanel stack && stack.Orientation == Orientation.Horizontal) || panel is DockPanel;
        }
    }
}
