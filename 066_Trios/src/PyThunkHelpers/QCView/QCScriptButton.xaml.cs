/*
 * A script tile control that shows a title, description, colour dot and image. Its aspect ratio
 * picks either icon layout or card layout. A left click runs its script file, and context menu
 * items raise ButtonRequest for delete, edit or change view. While the tile is editable it can be
 * dragged. OnMouseMove starts the drag with a borderless preview window that copies the tile.
 * OnGiveFeedback moves that window and arms a timer. The timer scrolls the enclosing tray while
 * the pointer stays near its top or bottom edge. A drag starts only after a mouse press on this
 * tile has set thisButtonMouseDown.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using ButtonTextBlock = System.Windows.Controls.TextBlock;
using Clipboard = System.Windows.Clipboard;
using UserControl = System.Windows.Controls.UserControl;

namespace Trios.PyThunkHelpers.QCView
{
    /// <summary>
    /// Interaction logic for QCScriptButton.xaml
    /// </summary>
    public partial class QCScriptButton : UserControl
    {
        /// <summary>
        /// The registered names differ from the CLR names. The setters also push values into named
        /// elements, which a plain SetValue would skip.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonTextProp", typeof(string), typeof(QCScriptButton), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ButtonDescriptionTextProperty = DependencyProperty.Register("ButtonDescriptionTextProp", typeof(string), typeof(QCScriptButton), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ButtonImageProperty = DependencyProperty.Register("ButtonImageProp", typeof(BitmapSource), typeof(QCScriptButton), new PropertyMetadata(null));
        /// <summary>
        /// A Transparent default for a Color value type; the constructor also sets Transparent
        /// before anything reads it.
        /// </summary>
        public static readonly DependencyProperty ButtonColorProperty = DependencyProperty.Register("ButtonColorProp", typeof(Color), typeof(QCScriptButton), new PropertyMetadata(Colors.Transparent));

        /// <summary>
        /// Icon view shortens long titles with this suffix.
        /// </summary>
        private const string ELLIPSETEXT = "...";
        /// <summary>
        /// Icon-view titles longer than 15 characters show their first 13 characters plus "...".
        /// For example, a 20-character title is shown as 16 characters.
        /// </summary>
        private const int MAXCHARSINICONMODE = 15;
        /// <summary>
        /// Ticks every 50 ms while the over brush is showing, and puts back the up brush once the
        /// pointer has gone.
        /// </summary>
        private readonly DispatcherTimer timerBackground = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(50)
        };
        /// <summary>
        /// While true, hover and press leave the background alone.
        /// </summary>
        private bool noBackground = false;
        /// <summary>
        /// Set by a mouse press on this tile and required by OnMouseMove. Mouse up clears it, and
        /// so does the end of a drag.
        /// </summary>
        private bool thisButtonMouseDown = false;

        /// <summary>
        /// Exists only during a drag: CreateDragDropWindow creates it and OnMouseMove closes it
        /// after DoDragDrop returns.
        /// </summary>
        private System.Windows.Window _dragdropWindow;
        private Grid _masterForm = null;
        /// <summary>
        /// The autoscroll zone is 20 px inside the tray's top edge, and 20 px above its bottom edge
        /// minus the status row.
        /// </summary>
        private const int PIXELSOFFSETFORSCROLL = 20;
        /// <summary>
        /// The first autoscroll step waits 500 ms, so a brief pass near an edge does not scroll.
        /// </summary>
        private const int INITIALSCROLLWAIT = 500;
        private ScrollViewer _scrollViewer = null;
        /// <summary>
        /// Not null while an autoscroll is pending or running. Setting it back to null lets
        /// OnGiveFeedback arm a fresh one.
        /// </summary>
        private System.Timers.Timer _scrollTimer = null;
        private bool _cardView = false;

        public enum Request
        {
            Delete,
            Edit,
            ChangeView
        }
        public event EventHandler<Request> ButtonRequest;

        public ButtonData ButtonDataLink { get; set; }

        public bool NoBackground
        {
            get
            {
                return noBackground;
            }
            set
            {
                // Setting it back to false leaves the background null until the next hover or
                // press assigns a brush.
                noBackground = value;
                if (value)
                    TopGrid.Background = null;
            }
        }

        public string ButtonText
        {
            get { return (string) GetValue(ButtonTextProperty); }
            set
            {
                SetValue(ButtonTextProperty, value);
                ButtonTextTitleValue.Text = value;
                // Truncation follows the current view, and OnSizeChanged later undoes or reapplies
                // it when the view changes.
                if (!_cardView && (value.Length > MAXCHARSINICONMODE))
                    ButtonTextTitleValue.Text = value.Substring(0, 13) + ELLIPSETEXT;

            }
        }

        /// <summary>
        /// This also controls dragging, because OnMouseMove checks EditMenuItem.IsEnabled.
        /// </summary>
        public bool Editable
        {
            set
            {
                DeleteMenuItem.IsEnabled = EditMenuItem.IsEnabled = value;
            }
        }

        public string ButtonDescriptionText
        {
            get { return (string)GetValue(ButtonDescriptionTextProperty); }
            set
            {
                SetValue(ButtonDescriptionTextProperty, value);
                ButtonDescription.Text = value;
                // Card view shows the description inline, so only icon view uses it as a tooltip.
                // A blank description gives no tooltip.
                if (!_cardView)
                    ToolTip = string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }

        public Color ButtonColor
        {
            get { return (Color)GetValue(ButtonColorProperty); }
            set
            {
                SetValue(ButtonColorProperty, value);
                // A non-transparent colour is drawn with alpha 170 of 255. For example, opaque red
                // (255,255,0,0) fills as (170,255,0,0). Transparent stays fully clear.
                ColorEllipse.Fill = new SolidColorBrush(value == Colors.Transparent ? Colors.Transparent : Color.FromArgb(170, value.R, value.G, value.B));
            }
        }
        public BitmapSource ButtonImage
        {
            get { return (BitmapSource)GetValue(ButtonImageProperty); }
            set
            {
                SetValue(ButtonImageProperty, value);
                ButtonImageValue.Source = value;
            }
        }

        public bool CardView
        {
            get
            {
                return _cardView;
            }
            set
            {
                _cardView = value;
                // Card view uses rows 3:7:0 and columns 34:66, with the title at the top right and
                // the description shown. Icon view uses rows 3:5:2 in one column, with the title
                // centred in the bottom row and the description hidden.
                if (value)   //Card View
                {
                    TopRow.Height = new GridLength(3, GridUnitType.Star);
                    MiddleRow.Height = new GridLength(7, GridUnitType.Star);
                    BottomRow.Height = new GridLength(0, GridUnitType.Star);
                    LeftColumn.Width = new GridLength(34, GridUnitType.Star);
                    RightColumn.Width = new GridLength(66, GridUnitType.Star);
                    Grid.SetRow(ButtonTextTitleValue, 0);
                    Grid.SetColumn(ButtonTextTitleValue, 1);
                    ButtonDescription.Visibility = Visibility.Visible;
                    ButtonTextTitleValue.HorizontalAlignment = HorizontalAlignment.Left;
                    ToolTip = null;
                }
                else    //Icon View
                {
                    TopRow.Height= new GridLength(3, GridUnitType.Star);
                    MiddleRow.Height = new GridLength(5, GridUnitType.Star);
                    BottomRow.Height = new GridLength(2, GridUnitType.Star);
                    LeftColumn.Width = new GridLength(100, GridUnitType.Star);
                    RightColumn.Width = new GridLength(0);
                    Grid.SetRow(ButtonTextTitleValue, 2);
                    Grid.SetColumn(ButtonTextTitleValue, 0);
                    ButtonDescription.Visibility = Visibility.Collapsed;
                    ButtonTextTitleValue.HorizontalAlignment = HorizontalAlignment.Center;
                    ToolTip = string.IsNullOrWhiteSpace(ButtonDescriptionText) ? null : ButtonDescriptionText;
                }
            }
        }

        public QCScriptButton()
        {
            // Set before InitializeComponent so the colour has a Color value.
            SetValue(ButtonColorProperty, Colors.Transparent);
            InitializeComponent();
            
            // In QC mode the tile has no context menu, so its delete, edit and change view
            // requests cannot be raised from here.
            if (StartupParameters.QCMode)
                ContextGrid.ContextMenu = null;

            timerBackground.Tick += timerBackground_Tick;
        }

        void timerBackground_Tick(object sender, EventArgs e)
        {
            if (!IsMouseOver)
                SetOverGraphic(false);
        }

        private void SetOverGraphic(bool setOver)
        {
            // With NoBackground set, neither the brush nor the timer changes.
            if (!NoBackground)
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
        }

        /// <summary>
        /// Mouse up also calls this to leave the pressed look.
        /// </summary>
        private void MouseOver(object sender, DependencyPropertyChangedEventArgs e)
        {
           SetOverGraphic(IsMouseOver);
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if(!NoBackground)
                TopGrid.Background = FindResource("DownBackground") as ImageBrush;
            // OnMouseMove needs this flag before it starts a drag.
            thisButtonMouseDown = true;
        }

        private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            MouseOver(this, new DependencyPropertyChangedEventArgs());
            thisButtonMouseDown = false;
        }

        public string ScriptPath { get; set; }
        public string ScriptCommand { get; set; }

        /// <summary>
        /// Draws the source scaled into a rectangle inset by margin on a width×height bitmap at 96
        /// DPI. For example, 64, 64, 4 places the image in a 56×56 area at (4,4). A margin above
        /// half the width or height gives a negative size, which Rect rejects.
        /// </summary>
        public static BitmapFrame CreateResizedImage(ImageSource source, int width, int height, int margin)
        {
            var rect = new Rect(margin, margin, width - margin * 2, height - margin * 2);

            var group = new DrawingGroup();
            RenderOptions.SetBitmapScalingMode(group, BitmapScalingMode.HighQuality);
            group.Children.Add(new ImageDrawing(source, rect));


            var drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                drawingContext.DrawDrawing(group);

            var resizedImage = new RenderTargetBitmap(
                width, height,         // Resized dimensions
                96, 96,                // Default DPI values
                PixelFormats.Default); // Default pixel format
            resizedImage.Render(drawingVisual);

            return BitmapFrame.Create(resizedImage);
        }

        private void UIElement_OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetOverGraphic(IsMouseOver);
        }

        private void OnMouseLeftUp(object sender, MouseButtonEventArgs e)
        {
            // The wrapper carries ScriptCommand with the script path as its parameter. If the file
            // is missing, a message from resources is shown instead.
            if (File.Exists(ScriptPath))
            {
                var mwm = new CalroVex.Utils.MenuItemWrapper(ScriptCommand);
                mwm.Parameter = ScriptPath;
                EuphylliaAppWrap.Instance.HandleCmd(mwm);
            }
            else
                CalroVex.Utils.TAMessageBox.Show(Properties.Resources.QCViewButtonClickFileError, "Contoso TRIOS", System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Each request is raised only when a handler is attached.
            if (ButtonRequest != null) ButtonRequest(this, Request.Delete);
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonRequest != null) ButtonRequest(this, Request.Edit);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A tile wider than it is tall gets card view; a square or taller tile gets icon view.
            // If Width or Height is unset (NaN), the comparison is false, so the tile gets icon
            // view and the font step below is skipped.
            CardView = Width > Height;
            if (Height > 0)
            {
                // Fonts scale with height. For example, a height of 120 gives a title of 10 and a
                // description of 8.
                ButtonTextTitleValue.FontSize = Height / 12;
                // Card view restores any truncated title. Icon view truncates again unless
                // ButtonText itself already ends with "...".
                if (_cardView)
                {
                    ButtonDescription.FontSize = Height / 15;
                    if (ButtonTextTitleValue.Text != ButtonText)
                        ButtonTextTitleValue.Text = ButtonText;
                }
                else
                    if ((ButtonText.Length > MAXCHARSINICONMODE) && !ButtonText.EndsWith(ELLIPSETEXT))
                        ButtonTextTitleValue.Text = ButtonText.Substring(0, 13) + ELLIPSETEXT;
            }
        }

        private void SwitchView(object sender, RoutedEventArgs e)
        {
            if (ButtonRequest != null) ButtonRequest(this, Request.ChangeView);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A drag needs the left button held, an editable tile and a press that began on this
            // tile.
            if (e.LeftButton == MouseButtonState.Pressed && EditMenuItem.IsEnabled && thisButtonMouseDown)    //only if your Editable
            {
                var mainWindow = Application.Current.MainWindow;
                if (mainWindow != null)
                {
                    var dragData = new DataObject();
                    dragData.SetData("Button", this);
                    // The drag data holds this control under "Button" and the main window's
                    // PersistId as text under "TRIOSInstance".
                    dragData.SetData("TRIOSInstance", mainWindow.PersistId.ToString());
                    CreateDragDropWindow();
                    // DoDragDrop returns only when the drop finishes or is cancelled. The code
                    // after it stops autoscroll and closes the preview window.
                    DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
                    thisButtonMouseDown = false;
                    if (_scrollTimer != null)
                    {
                        _scrollTimer.Stop();
                        _scrollTimer = null;
                    }
                    if (_dragdropWindow != null)
                    {
                        _dragdropWindow.Close();
                        _dragdropWindow = null;
                    }
                }
            }

        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);

            // During a move the preview follows the pointer inside the tray. Its left edge goes no
            // further than the tray's right edge minus its width, and its top stays between the
            // tray's top and bottom. For example, with a tray spanning 100 to 500, a window 80
            // high and the pointer at 60, the top is max(min(20, 500), 100) = 100.
            if (e.Effects.HasFlag(DragDropEffects.Move))
            {
                Mouse.SetCursor(Cursors.Hand);
                var currentPoint = System.Windows.Forms.Control.MousePosition;
                var vbTopLeft = TrayScrollViewer.PointToScreen(new Point(0, 0));
                var vbBottomRight = TrayScrollViewer.PointToScreen(new Point(TrayScrollViewer.ActualWidth, TrayScrollViewer.ActualHeight));
                _dragdropWindow.Left = Math.Min(currentPoint.X, vbBottomRight.X - _dragdropWindow.Width);
                _dragdropWindow.Top = Math.Max(Math.Min(currentPoint.Y - _dragdropWindow.Height / 2, vbBottomRight.Y), vbBottomRight.Y - TrayScrollViewer.ActualHeight);

                if (TrayScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    // The status height is the height of the fourth row of MasterForm, or 0 when
                    // MasterForm is missing or has three rows or fewer.
                    double statusHeight = (MasterForm != null && MasterForm.RowDefinitions.Count > 3) ? MasterForm.RowDefinitions[3].ActualHeight : 0;
                    // A new timer is armed only when none exists, so repeated feedback in the edge
                    // zone does not stack timers.
                    if ((currentPoint.Y < vbTopLeft.Y + PIXELSOFFSETFORSCROLL || currentPoint.Y > (vbBottomRight.Y - statusHeight - PIXELSOFFSETFORSCROLL)) && _scrollTimer == null)    //Trigger autoscroll
                    {
                        _scrollTimer = new System.Timers.Timer(INITIALSCROLLWAIT);
                        _scrollTimer.Elapsed += _scrollTimer_Elapsed;
                        _scrollTimer.Start();
                    }
                }
            }
            else
            {
                Mouse.SetCursor(Cursors.No);
            }
            // Marking the event handled keeps the default drag cursors from replacing the hand and
            // no cursors.
            e.Handled = true;
        }

        public Grid MasterForm
        {
            get
            {
                // The result is cached, but a null result is looked up again on the next access.
                if (_masterForm == null)
                    _masterForm = ScriptButtonTray.FindParent<Grid>(this, "QCViewTopGrid");
                return _masterForm;
            }
        }
   
        private ScrollViewer TrayScrollViewer 
        { 
            get 
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = ScriptButtonTray.FindParent<ScrollViewer>(this, "TrayScrollViewer");
                }
                return _scrollViewer;
            }
        }

        /// <summary>
        /// Runs on a timer thread, so all UI work is posted to the dispatcher. Each step scrolls by
        /// 1% of the preview window's height, upward near the top and downward near the bottom. The
        /// interval starts at 500 ms, then is set to 75 and goes down by one per step (74, 73, …)
        /// to a floor of 5, so scrolling speeds up. Leaving the zone, or a hidden scrollbar, clears
        /// _scrollTimer so the next entry waits 500 ms again.
        /// </summary>
        private void _scrollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _scrollTimer.Stop();
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var currentPoint = System.Windows.Forms.Control.MousePosition;
                    var vbTopLeft = TrayScrollViewer.PointToScreen(new Point(0, 0));
                    var vbBottomRight = TrayScrollViewer.PointToScreen(new Point(TrayScrollViewer.ActualWidth, TrayScrollViewer.ActualHeight));
                    if (TrayScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                    {
                        double statusHeight = (MasterForm != null && MasterForm.RowDefinitions.Count > 3) ? MasterForm.RowDefinitions[3].ActualHeight : 0;
                        if (currentPoint.Y < vbTopLeft.Y + PIXELSOFFSETFORSCROLL || currentPoint.Y > (vbBottomRight.Y - statusHeight - PIXELSOFFSETFORSCROLL))    //Trigger autoscroll
                        {
                            if(_dragdropWindow != null)
                            {
                                double increments = _dragdropWindow.ActualHeight / 100;
                                TrayScrollViewer.ScrollToVerticalOffset(TrayScrollViewer.VerticalOffset + (currentPoint.Y < vbTopLeft.Y + PIXELSOFFSETFORSCROLL ? -increments : increments));
                                if (INITIALSCROLLWAIT == _scrollTimer.Interval)
                                    _scrollTimer.Interval = 75;
                                _scrollTimer.Interval--;
                                if (_scrollTimer.Interval < 5)
                                    _scrollTimer.Interval = 5;
                                _scrollTimer.Start();
                            }
                            
                        }
                        else
                        {
                            _scrollTimer = null;
                        }
                    }
                    else
                        _scrollTimer = null;
                }));
        }

        /// <summary>
        /// The preview is a borderless, transparent, topmost window that ignores hit testing and is
        /// sized to TopGrid. It shows a live VisualBrush of TopGrid, starting at the pointer and
        /// centred on it vertically.
        /// </summary>
        private void CreateDragDropWindow()
        {
            _dragdropWindow = new System.Windows.Window()
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                AllowDrop = false,
                Background = null,
                IsHitTestVisible = false,
                Topmost = true,
                ShowInTaskbar = false,
                SizeToContent = SizeToContent.Manual,
                Width = TopGrid.ActualWidth,
                Height = TopGrid.ActualHeight
            };
            var r = new System.Windows.Shapes.Rectangle()
            {
                Width = TopGrid.ActualWidth,
                Height = TopGrid.ActualHeight,
                Fill = new VisualBrush(TopGrid)
            };
            _dragdropWindow.Content = r;
            var currentPoint = System.Windows.Forms.Control.MousePosition;
            _dragdropWindow.Left = currentPoint.X;
            _dragdropWindow.Top = currentPoint.Y - _dragdropWindow.Height / 2;
            _dragdropWindow.Show();
        }


    }
}
