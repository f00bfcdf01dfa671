using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Interaction logic for QuickPlot.xaml
    /// </summary>
    /// 
    public partial class QuickPlot : UserControl, IQuickPlot
    {
        public static readonly DependencyProperty DisplayPercentProperty = DependencyProperty.Register("DisplayPercent", typeof(bool),
            typeof(QuickPlot), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDisplayPercentChanged)));

        private static void OnDisplayPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Reassigning Text runs it through the percent formatting, e.g. "0.25" becomes "25%".
            if ((bool)e.NewValue)
            {
                // Get what the primary text's value is refresh:
                QuickPlot quickPlotObject = d as QuickPlot;
                // refresh the text to a % (from a fraction)
                if (quickPlotObject != null)
                    quickPlotObject.Text = quickPlotObject.Text;
            }

            // Its being set back to false from true so take off the percent sign
            else
            {
                QuickPlot quickPlotObject = d as QuickPlot;

                if (quickPlotObject != null)
                {
                    // Chop off the last character (% sign)
                    Double tempd = 0;
                    // Turns a percent back into a fraction, e.g. "25%" becomes 0.25. Text that
                    // does not parse becomes "0".
                    Double.TryParse(quickPlotObject.Text.TrimEnd(new char[] { '%' }).Trim(), out tempd);
                    quickPlotObject.Text = (tempd / 100).ToString();
                }
            }
        }


        public bool DisplayPercent
        {
            get { return (bool)GetValue(DisplayPercentProperty); }
            set { SetValue(DisplayPercentProperty, value); }
        }

        public QuickPlot()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return MainText.Text; }
            set
            {
                // General display rules when the display percent property is set
                if (DisplayPercent)
                {
                    // Attempt convert the string to a double
                    double tempd;
                    // A failed parse leaves tempd at 0, so text that is not a number shows as
                    // "0%".
                    Double.TryParse(value, out tempd);

                    // If the conversion succeeded (in all cases)
                    // update the display to be a percent of the number
                    MainText.Text = ((tempd * 100).ToString() + "%");
                }
                // Perform the general case of updated the text without adjustment
                else
                {
                    MainText.Text = value;
                }
            }
        }

        public string ImageGuidText { get; set; }
        public Guid ImageGuid { get; set; }

        private string _plotData = "";

        public string PlotData
        {
            get { return _plotData; }
            set
            {
                _plotData = value;
                // Every assignment rebuilds the plot and replaces the whole expander content.
                UpdateDrawing();
            }
        }

        private void UpdateDrawing()
        {
            ViewExpander.Content = QuickPlotDraw.MakePlot(_plotData);
        }

    }
}
