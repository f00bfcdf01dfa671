using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViews.Controls
{
    /// <summary> The Connected Balance Measurement Step Control code-behind class. </summary>
    public partial class ConnectedBalanceMeasureStepControl : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// The step index is a string, so the template can show any label, not only numbers; null
        /// by default.
        /// </summary>
        public static readonly DependencyProperty MeasureStepIndexProperty =
            DependencyProperty.Register("MeasureStepIndex", typeof(string), typeof(ConnectedBalanceMeasureStepControl), new PropertyMetadata(null));

        public string MeasureStepIndex
        {
            get { return (string)GetValue(MeasureStepIndexProperty); }
            set { SetValue(MeasureStepIndexProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CornerRadius
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ConnectedBalanceMeasureStepControl), new PropertyMetadata(new CornerRadius(0.0d)));

        /// <summary>
        /// Defaults to square corners (radius 0) until set.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // Using a DependencyProperty as the backing store for StepItemBackground.
        public static readonly DependencyProperty StepItemBackgroundProperty =
            DependencyProperty.Register("StepItemBackground", typeof(Brush), typeof(ConnectedBalanceMeasureStepControl), new PropertyMetadata(null));

        public Brush StepItemBackground
        {
            get { return (Brush)GetValue(StepItemBackgroundProperty); }
            set { SetValue(StepItemBackgroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for StepItemContentTemplate.This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StepItemContentTemplateProperty =
            DependencyProperty.Register("StepItemContentTemplate", typeof(DataTemplate), typeof(ConnectedBalanceMeasureStepControl), new PropertyMetadata(null));

        public DataTemplate StepItemContentTemplate
        {
            get { return (DataTemplate)GetValue(StepItemContentTemplateProperty); }
            set { SetValue(StepItemContentTemplateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsStepComplete.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsStepCompleteProperty =
            DependencyProperty.Register("IsStepComplete", typeof(bool), typeof(ConnectedBalanceMeasureStepControl), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false, so every step starts out incomplete until the owner marks it.
        /// </summary>
        public bool IsStepComplete
        {
            get { return (bool)GetValue(IsStepCompleteProperty); }
            set { SetValue(IsStepCompleteProperty, value); }
        }
        #endregion Dependency Properties

        public ConnectedBalanceMeasureStepControl()
        {
            InitializeComponent();
        }
    }
}
