using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Control to display errors
    /// </summary>
    public partial class ErrorDisplay : UserControl,IErrorDisplay
    {
        public ErrorDisplay()
        {
            InitializeComponent();
        }

        public string Text 
        { 
            // Returns null while no tooltip has been set.
            get { return ErrorIcon.ToolTip == null ? null : ErrorIcon.ToolTip.ToString(); }
            set {
                ErrorIcon.ToolTip = value;
                // A null or empty message hides the icon; any other message shows it and starts
                // the blink.
                if (string.IsNullOrEmpty(value))
                    ErrorIcon.Visibility = Visibility.Collapsed;
                else
                {
                    ErrorIcon.Visibility = Visibility.Visible;

                    // Set the animation to repeat four times. The animation will run four times and then end.
                    // Define the animation
                    DoubleAnimation anim = new DoubleAnimation();
                    anim.From = (double)0.0; 
                    anim.To = (double)1.0;
                    anim.AutoReverse = true;
                    // With AutoReverse each repeat fades in over one second and back out over
                    // another, so four repeats blink for eight seconds.
                    anim.Duration = new Duration(TimeSpan.FromSeconds(1));
                    anim.RepeatBehavior = new RepeatBehavior(4);
                    anim.FillBehavior = FillBehavior.Stop;
                    // Start the animation
                    ErrorIcon.BeginAnimation(Control.OpacityProperty, anim);
                }
           }
        }
    }
}
