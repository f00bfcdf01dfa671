// Stand-in for OxyPlot.Wpf / OxyPlot.SkiaSharp.Wpf (the WPF plot view of OxyPlot, drawn with
// SkiaSharp): a plain control that holds the PlotModel (from the served OxyPlot.Core) and
// resets its axes; it draws nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using OxyPlot;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf/skiasharp", "OxyPlot.SkiaSharp.Wpf")]

namespace OxyPlot.Wpf
{
    /// <summary>A WPF control that shows one PlotModel.</summary>
    public abstract class PlotViewBase : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotViewBase));

        /// <summary>The model shown.</summary>
        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary>Resets every axis of the model to its own range.</summary>
        public void ResetAllAxes()
        {
            Model?.ResetAllAxes();
        }
    }
}

namespace OxyPlot.SkiaSharp.Wpf
{
    /// <summary>The plot view drawn with SkiaSharp.</summary>
    public class PlotView : OxyPlot.Wpf.PlotViewBase
    {
    }
}
