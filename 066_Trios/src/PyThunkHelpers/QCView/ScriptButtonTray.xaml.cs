/*
 * Hosts script buttons on a canvas and arranges them in a grid of three per row, sized from the
 * canvas width. Buttons are tall in icon view and short in text view. LayoutButtons reruns on
 * every LayoutUpdated event, when IconView changes, and after each add or reorder. It also
 * stretches the canvas to match rows of an ancestor grid named QCViewTopGrid. Buttons can be
 * reordered by drag and drop, which is accepted only from the same application window; ButtonMoved
 * then reports the moved button and its new successor. The drawer methods slide the whole tray off
 * to the right or back in with storyboard animations.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Trios.PyThunkHelpers.QCView
{
    /// <summary>
    /// Interaction logic for ScriptButtonTray.xaml
    /// </summary>
    public partial class ScriptButtonTray : UserControl
    {
        /// <summary>
        /// Backs Title, so reads return "Scripts" until Title is set.
        /// </summary>
        public static readonly DependencyProperty TrayTitleProperty = DependencyProperty.Register("TrayTitleProp", typeof(string), typeof(ScriptButtonTray), new PropertyMetadata("Scripts"));
        private const int minButtonHeight = 120;
        private const float buttonAspect = 1 / 1.1f;
        /// <summary>
        /// Kept as a double so that Count / BUTTONSPERROW and (i + 1) % BUTTONSPERROW use
        /// floating-point arithmetic, which the Math.Ceiling row count in LayoutButtons relies on.
        /// </summary>
        private const double BUTTONSPERROW = 3;

        private Boolean _iconView = false;//default is text only view

        private Grid _masterForm = null;
        /// <summary>
        /// Also the canvas width at or below which LayoutButtons does nothing.
        /// </summary>
        private int minButtonWidth = 109;

        public ScriptButtonTray()
        {
            InitializeComponent();
            // Every layout pass reruns LayoutButtons, so the buttons follow resizes of the canvas.
            LayoutUpdated += ScriptButtonTray_LayoutUpdated;
        }

        public Boolean IconView
        {
            get => _iconView;
            set
            {
                if (value != _iconView)
                {
                    _iconView = value;
                    LayoutButtons();
                }
            }
        }

        /// <summary>
        /// Bottom edge of the row holding the last laid-out button, including the 10-unit top
        /// margin; only LayoutButtons sets it.
        /// </summary>
        public double ButtonSpace
        {
            get;
            internal set;
        }

        //internal function that layout method buttons given # buttons, and actual width of the form
        private void LayoutButtons()
        {
            //Prevent tray from disappearing when window is minimized
            if (TopCanvas != null && TopCanvas.Children.Count > 0 && TopCanvas.ActualWidth > minButtonWidth && TopCanvas.ActualHeight > minButtonHeight)
            {
                //3 across with spacing between
                double newButtonSizeWidth = (TopCanvas.ActualWidth - 20) / BUTTONSPERROW;
                // Example: a canvas width of 350 gives a button width of (350 - 20) / 3 = 110; the
                // icon view height is 110 + 22 = 132, and the text view height is 110 / 3 ≈ 36.7.
                Size newButtonSize = new Size(newButtonSizeWidth, newButtonSizeWidth + (newButtonSizeWidth * 0.2f)); //20% of width
                if (!IconView)
                    newButtonSize = new Size(newButtonSizeWidth, newButtonSizeWidth / BUTTONSPERROW);


                // Centers the first row. With two buttons of width 110 on a 350 canvas, the offset
                // is (350 - 220) / 2 = 65. With five buttons the row holds three and the offset is
                // 10. Later rows reuse the same offset.
                int rowWidth = Math.Min((int)BUTTONSPERROW, TopCanvas.Children.Count);
                double offsetFromEdge = (TopCanvas.ActualWidth - newButtonSize.Width * rowWidth) / 2;
                Point topLeftButtonPosition = new Point(offsetFromEdge, 10);

                //Grab the correct row definition, to get its height and force the height of the canvas to equal it
                double thirdRowDefHeight = MasterForm != null && MasterForm.RowDefinitions.Count > 3 ? MasterForm.RowDefinitions[3].ActualHeight : 0;
                // Both row heights are 0 when the ancestor grid is not found or has too few rows.
                double secondRowDefHeight = MasterForm != null && MasterForm.RowDefinitions.Count > 2 ? MasterForm.RowDefinitions[2].ActualHeight : 0;

                // Takes the larger of two heights: the button rows plus row 3, or rows 2 and 3
                // together. For five text buttons of 36.7 the button rows are 36.7 * ceil(5 / 3) =
                // 73.3.
                double totalHeight = Math.Max((newButtonSize.Height * Math.Ceiling(TopCanvas.Children.Count / BUTTONSPERROW) + thirdRowDefHeight), (secondRowDefHeight + thirdRowDefHeight));
                TopCanvas.Height = totalHeight;

                for (int i = 0; i < TopCanvas.Children.Count; ++i)
                {
                    //And set the size and position of each button
                    if (TopCanvas.Children[i] is UserControl button)
                    {
                        button.Width = newButtonSize.Width;
                        button.Height = newButtonSize.Height;

                        Canvas.SetLeft(button, topLeftButtonPosition.X);
                        Canvas.SetTop(button, topLeftButtonPosition.Y);
                    }
                    // The position advances for every child, so children that are not UserControls
                    // still take up a slot.
                    topLeftButtonPosition = new Point(topLeftButtonPosition.X + newButtonSize.Width, topLeftButtonPosition.Y);
                    this.ButtonSpace = topLeftButtonPosition.Y + newButtonSize.Height;
                    // Example: at i = 2, 3 % 3 == 0, so the fourth button starts a new row at the
                    // left offset.
                    if ((i + 1) % BUTTONSPERROW == 0) //every 3 buttons drop down to next row
                    {
                        topLeftButtonPosition = new Point(offsetFromEdge, topLeftButtonPosition.Y + newButtonSize.Height);
                    }
                }
            }
        }

        public Grid MasterForm
        {
            get
            {
                // A failed search leaves the field null, so the search is retried on the next
                // access; a grid that is found is cached.
                if (_masterForm == null)
                    _masterForm = FindParent<Grid>(this, "QCViewTopGrid");
                return _masterForm;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the child's parent and returns the first ancestor that is
        /// a FrameworkElement of type T with the given Name. Returns null when the root is reached
        /// or child is null; the child itself is never matched.
        /// </summary>
        public static T FindParent<T>(DependencyObject? child, string parentName) where T : DependencyObject
        {
            if (child == null)
                return null;

            T current = null;
            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(child);
            while (parent != null)
            {
                FrameworkElement cFE = parent as FrameworkElement;

                if (cFE != null && cFE.Name == parentName && cFE is T)
                {
                    current = (T)parent;
                    break;
                }

                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);

            }
            return current;
        }

        private void ScriptButtonTray_LayoutUpdated(object? sender, EventArgs e)
        {
            LayoutButtons();
        }


        /// <summary>
        /// Counts all canvas children, not only script buttons.
        /// </summary>
        public Boolean ContainsButtons
        {
            get => TopCanvas.Children.Count > 0;
        }

        public void RemoveButton(QCScriptButton buttonToRemove)
        {
            if (TopCanvas.Children.Contains(buttonToRemove))
            {
                TopCanvas.Children.Remove(buttonToRemove);
            }
        }

        public QCScriptButton AddButton(ButtonData buttonData)
        {
            QCScriptButton button = new QCScriptButton();
            button.ButtonImage = buttonData.ActualImage;
            button.ButtonText = buttonData.Text;
            button.ScriptPath = buttonData.ScriptPath;
            button.ButtonDescriptionText = buttonData.DescriptionText;
            button.ButtonColor = buttonData.ButtonColor;
            // Starting size; LayoutButtons replaces it when the canvas is large enough, and
            // otherwise it remains.
            button.Width = 900;
            button.Height = 300;
            button.ButtonDataLink = buttonData;
            // The command name follows IsGuidedMethods as it is when the button is added; buttons
            // already added keep their command.
            button.ScriptCommand = IsGuidedMethods ? "ScriptActivateFromQCGuidedMethods" : "ScriptActivateFromQC";

            TopCanvas.Children.Add(button);
            LayoutButtons();
            return button;
        }


        #region DRAWER RELATED
        public void MoveDrawer(Boolean moveIn)
        {
            this.IsEnabled = !moveIn;

            // A fresh name scope on each call lets RegisterName succeed again, since registering
            // the same name twice in one scope throws.
            NameScope.SetNameScope(this, new NameScope());
            this.RenderTransform = new TranslateTransform();
            this.RegisterName("TranslateTransform", RenderTransform);

            if (moveIn)
            {
                // Moving in disables the tray (set above), tints it, and slides it 2000 units
                // right over half a second.
                Duration et = new Duration(TimeSpan.FromSeconds(.5));
                this.BorderBrush = Brushes.DarkBlue;
                this.BorderThickness = new Thickness(2);
                this.Background = new SolidColorBrush(Color.FromArgb(125, 211, 174, 34));

                System.Windows.Media.Animation.DoubleAnimation me = new System.Windows.Media.Animation.DoubleAnimation(2000, et);
                System.Windows.Media.Animation.Storyboard.SetTargetName(me, "TranslateTransform");
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(me, new PropertyPath(TranslateTransform.XProperty));

                System.Windows.Media.Animation.Storyboard sb = new System.Windows.Media.Animation.Storyboard();
                sb.Children.Add(me);
                sb.Completed += sb_Completed;
                sb.Begin(this);
            }
            else
            {
                // Moving out re-enables and shows the tray; the storyboard holds a zero-length
                // animation to 2000 and a one-second animation to 0, both on the same X offset.
                this.Visibility = Visibility.Visible;
                this.BorderBrush = Brushes.LightBlue;
                this.BorderThickness = new Thickness(1);
                this.Background = Brushes.Transparent;

                Duration dt = new Duration(TimeSpan.FromSeconds(1));
                Duration zeroDuration = new Duration(TimeSpan.FromSeconds(0));

                System.Windows.Media.Animation.DoubleAnimation me = new System.Windows.Media.Animation.DoubleAnimation(2000, zeroDuration);
                System.Windows.Media.Animation.DoubleAnimation ma = new System.Windows.Media.Animation.DoubleAnimation(0, dt);

                System.Windows.Media.Animation.Storyboard.SetTargetName(me, "TranslateTransform");
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(me, new PropertyPath(TranslateTransform.XProperty));
                System.Windows.Media.Animation.Storyboard.SetTargetName(ma, "TranslateTransform");
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(ma, new PropertyPath(TranslateTransform.XProperty));

                System.Windows.Media.Animation.Storyboard sb = new System.Windows.Media.Animation.Storyboard();
                sb.Children.Add(me);
                sb.Children.Add(ma);
                sb.Completed += sb_Completed;
                sb.Begin(this);
            }
        }

        private void sb_Completed(object? sender, EventArgs e)
        {
            this.BorderBrush = Brushes.Transparent;
            this.BorderThickness = new Thickness(0);
            // After a slide, the tray stays Visible only if one of its corners still falls inside
            // its parent, so a tray pushed off to the right becomes Hidden.
            this.Visibility = IsUserVisible(this, this.Parent as FrameworkElement) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Maps the element's bounds into the container's coordinates and reports it visible when
        /// the top-left or bottom-right corner lies within the container's rectangle; an element
        /// that is not IsVisible is never visible.
        /// </summary>
        private Boolean IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
                return false;

            var bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            var rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
        #endregion DRAWER RELATED

        public event MoveEventHandler? ButtonMoved;

        /// <summary>
        /// to is the data of the button that now follows the moved one, or null when it was moved
        /// to the end.
        /// </summary>
        public delegate void MoveEventHandler(object sender, ButtonData from, ButtonData to);

        public String Title
        {
            get => (String)GetValue(TrayTitleProperty);
            set
            {
                SetValue(TrayTitleProperty, value);
                // The label is updated only here; setting TrayTitleProperty through SetValue or a
                // binding bypasses this setter and leaves the label unchanged.
                TrayTitle.Content = value;
            }
        }

        public Boolean Editable { get; set; }
        public Boolean IsGuidedMethods { get; set; }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            // Parses as (data present && main window is a Window) ? comparison : false. A move is
            // allowed only when the dragged TRIOSInstance string equals the main window's
            // PersistId, so drags from another instance show no drop effect.
            bool res = e.Data.GetDataPresent("TRIOSInstance") && Application.Current.MainWindow is Window win ? ((String)e.Data.GetData("TRIOSInstance")).CompareTo(win.PersistId.ToString()) == 0 : false;
            if (res)
                e.Effects = DragDropEffects.Move;

            e.Handled = true;
        }
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent("Button"))
            {
                QCScriptButton button = (QCScriptButton)e.Data.GetData("Button");
                Point buttonTrayPosition = e.GetPosition(TopCanvas);

                //3 across with spacing between
                double newButtonSizeWidth = (TopCanvas.ActualWidth - 20) / BUTTONSPERROW;
                Size newButtonSize = new Size(newButtonSizeWidth, newButtonSizeWidth + (newButtonSizeWidth * 0.2f)); //20% of width

                if (!IconView)
                    newButtonSize = new Size(newButtonSizeWidth, newButtonSizeWidth / BUTTONSPERROW);

                // Example: a width of 350 in text view gives cells of 110 by 36.7. A drop at (150,
                // 50) gives row 1 and column 1, so the index is 1 + 3 = 4, which is then clamped
                // to the last child index.
                double row = Math.Floor((buttonTrayPosition.Y) / newButtonSize.Height);
                double column = Math.Floor((buttonTrayPosition.X) / newButtonSize.Width);

                int insertIndex = (int)Math.Max(0, Math.Min(TopCanvas.Children.Count - 1, column + (row * BUTTONSPERROW)));
                // When the index is unchanged, both the reorder and the ButtonMoved event are
                // skipped.
                int currentIndex = TopCanvas.Children.IndexOf(button);
                if (insertIndex != currentIndex)
                {
                    TopCanvas.Children.Remove(button);
                    TopCanvas.Children.Insert(insertIndex, button);
                    LayoutButtons();
                    // Reports the data of the button now after the moved one as its successor, or
                    // null when the moved button now sits last.
                    ButtonMoved?.Invoke(this, button.ButtonDataLink, (insertIndex != (TopCanvas.Children.Count - 1)) ? (TopCanvas.Children[insertIndex + 1] as QCScriptButton).ButtonDataLink : null);
                }
            }
            e.Handled = true;
        }

        private void ShowOrHideButtons(Boolean show)
        {
            foreach (object child in TopCanvas.Children)
            {
                QCScriptButton childButton = child as QCScriptButton;
                if (childButton != null)
                {
                    // Hidden keeps each button's place in the canvas layout; other child types are
                    // left alone.
                    childButton.Visibility = show ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        public void ShowScriptButtons()
        {
            ShowOrHideButtons(true);
        }

        public void HideScriptButtons()
        {
            ShowOrHideButtons(false);
        }
    }
}
