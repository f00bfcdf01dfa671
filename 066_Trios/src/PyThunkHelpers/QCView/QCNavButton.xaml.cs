/*
 * A navigation button control that swaps TopGrid's background between brush resources for the
 * blank, up, over, down and disabled states. Hovering shows the over brush and starts a 50 ms
 * timer, which puts back the up brush on the first tick after the pointer has left. A press shows
 * the down brush, and releasing reruns the hover logic. A button with an empty title keeps the
 * blank brush and ignores hover and press. Enabling or disabling stops the timer and picks the
 * brush from scratch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Trios.PyThunkHelpers.QCView
{
    /// <summary>
    /// Interaction logic for QCNavButton.xaml
    /// </summary>
    public partial class QCNavButton : UserControl
    {
        /// <summary>
        /// The registered names end in "Prop", unlike the CLR properties. A value that arrives
        /// through SetValue alone, such as a binding, skips the setters, so the tooltip, background
        /// and image child are not updated.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonTextProp", typeof(string), typeof(QCNavButton), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ButtonImageProperty = DependencyProperty.Register("ButtonImageProp", typeof(Image), typeof(QCNavButton), new PropertyMetadata(null));

        /// <summary>
        /// Polls only while the over brush is showing, and stops itself once the up brush is back.
        /// </summary>
        private readonly DispatcherTimer timerBackground = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(50)
        };

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set
            {
                SetValue(ButtonTextProperty, value);
                ButtonValue.ToolTip = value;
                // A null or empty title shows the blank brush; any other title shows the up brush.
                if (string.IsNullOrEmpty(value))
                    TopGrid.Background = FindResource("BlankBackground") as ImageBrush;
                else
                    TopGrid.Background = FindResource("UpBackground") as ImageBrush;
            }
        }

        public Image ButtonImage
        {
            get { return (Image)GetValue(ButtonImageProperty); }
            set
            {
                SetValue(ButtonImageProperty, value);
                ButtonValue.Child = value;
            }
        }

        public QCNavButton()
        {
            InitializeComponent();

            timerBackground.Tick += timerBackground_Tick;

            IsEnabledChanged += QCNavButton_IsEnabledChanged;
        }

        void QCNavButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-enabling resets to the normal background (blank for an empty title), whatever hover
            // or pressed state was showing.
            timerBackground.Stop();
            // The disabled brush wins over the title check.
            TopGrid.Background = FindResource(!IsEnabled ? "DisabledBackground" : string.IsNullOrEmpty(ButtonText) ? "BlankBackground" : "UpBackground") as ImageBrush;
        }

        private void timerBackground_Tick(object sender, EventArgs e)
        {
            if (!IsMouseOver)
                SetOverGraphic(false);
        }

        private void SetOverGraphic(bool setOver)
        {
            if (setOver)
            {
                TopGrid.Background = FindResource("OverBackground") as ImageBrush;
                timerBackground.Start();
            }
            else
            {
                TopGrid.Background = FindResource("UpBackground") as ImageBrush;
                if (timerBackground.IsEnabled)
                    timerBackground.Stop();
            }
        }

        private void TopGrid_OnIsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A button without a title keeps its blank brush, so hovering does nothing.
            if (string.IsNullOrEmpty(ButtonText)) return;

           SetOverGraphic(IsMouseOver);
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(ButtonText)) return;
            TopGrid.Background = FindResource("DownBackground") as ImageBrush;
        }

        private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The arguments are empty and unused. The call gives the over brush if the pointer is
            // still on the control and the up brush otherwise.
            TopGrid_OnIsMouseDirectlyOverChanged(this, new DependencyPropertyChangedEventArgs());
        }
    }
}
