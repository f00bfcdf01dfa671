/*
 * Supplies a WPF combo-based picker that shows either a color palette or a list of embedded icon
 * images, depending on its brush type, plus two static providers that each build their shared
 * brush list once. The control binds its selection properties two-way to its Content. Whenever the
 * selection changes, it swaps the combo's ItemsSource to the list that matches the current brush
 * type and raises SelectedIndexChanged with the combo's index. Both providers return the position
 * of a color or image, appending it to their list first when it is absent, so the returned index
 * is always valid for that shared list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Collections.Generic;

namespace Trios.PyThunkHelpers.QCView
{
    /// <summary>
    /// Carries the combo's selected position to SelectedIndexChanged listeners.
    /// </summary>
    public class SelectedImageEventArgs
    {
        public int Index { get; set; }
    }

    /// <summary>
    /// Interaction logic for BrushSelector.xaml
    /// </summary>
    public partial class BrushSelector : UserControl
    {
        /// <summary>
        /// Raised from OnListSelectionChanged with BrushCombo's index, but only while the
        /// SelectedIndex property is zero or more.
        /// </summary>
        public event EventHandler<SelectedImageEventArgs> SelectedIndexChanged;
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(BrushSelector));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(SolidColorBrush), typeof(BrushSelector));
        public static readonly DependencyProperty SelectedBrushTypeProperty = DependencyProperty.Register("SelectedBrushType", typeof(BrushType), typeof(BrushSelector));
        /// <summary>
        /// Registered under the name LargeBrush; when true, the dropdown switches item templates as
        /// it opens and closes.
        /// </summary>
        public static readonly DependencyProperty DropdownLargeBrushProperty = DependencyProperty.Register("LargeBrush", typeof(bool), typeof(BrushSelector));

        public BrushType SelectedBrushType
        {
            get { return (BrushType)GetValue(SelectedBrushTypeProperty); }
            set { SetValue(SelectedBrushTypeProperty, value); }
        }

        public bool LargeBrush
        {
            get { return (bool)GetValue(DropdownLargeBrushProperty); }
            set { SetValue(DropdownLargeBrushProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            // The stored value is returned only when it is a Brush; anything else reads back as
            // null.
            get => GetValue(SelectedItemProperty) as System.Windows.Media.Brush;
            set => SetValue(SelectedItemProperty, value);
        }

        public BrushSelector()
        {
            InitializeComponent();
            // Each of the three bindings is two-way against the same-named property of the Content
            // object, so values flow both between the content and these properties; LargeBrush is
            // left unbound.
            Binding bindingType = new Binding("SelectedBrushType") { Source = Content, Mode = BindingMode.TwoWay };
            this.SetBinding(SelectedBrushTypeProperty, bindingType);

            Binding bindingItemType = new Binding("SelectedIndex") { Source = Content, Mode = BindingMode.TwoWay };
            this.SetBinding(SelectedIndexProperty, bindingItemType);

            Binding bindindingSelectedItem = new Binding("SelectedItem") { Source = Content, Mode = BindingMode.TwoWay };
            this.SetBinding(SelectedItemProperty, bindindingSelectedItem);

        }
        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is read before any ItemsSource swap below, because each swap is followed
            // by re-selecting this same position in the new list.
            int index = BrushCombo.SelectedIndex;
            if (SelectedIndex >= 0)
                SelectedIndexChanged?.Invoke(this, new SelectedImageEventArgs() { Index = index });

            // Swaps only when the shown list does not already match the brush type. Setting
            // SelectedIndex afterwards raises this handler again, but on that pass the lists
            // match, so no further swap follows.
            if (SelectedBrushType == BrushType.Color && BrushCombo.ItemsSource != ColorBrushesToList.Brushes)
            {
                BrushCombo.ItemsSource = ColorBrushesToList.Brushes;
                BrushCombo.SelectedIndex = index;
            }
            else if (SelectedBrushType == BrushType.Image && BrushCombo.ItemsSource != IconBrushesToList.Brushes)
            {
                BrushCombo.ItemsSource = IconBrushesToList.Brushes;
                BrushCombo.SelectedIndex = index;
            }
        }

        private void OnDropDownClosed(object sender, EventArgs e)
        {
            // With LargeBrush set, closed items use the collapsed template and open items use the
            // expanded one; without it, the XAML template stays in place.
            if (LargeBrush)
                BrushCombo.ItemTemplate = (DataTemplate)FindResource("CollapsedTemplate");
        }

        private void OnDropDownOpened(object sender, EventArgs e)
        {
            if (LargeBrush)
                BrushCombo.ItemTemplate = (DataTemplate)FindResource("ExpandedTemplate");
        }
    }

    /// <summary>
    /// Builds the shared color palette once and hands out positions in it.
    /// </summary>
    public static class ColorBrushesToList
    {
        private static List<Color> palletColors = null;
        /// <summary>
        /// Backing list behind Brushes; GetIndexOfColor appends to it, so Brushes can grow at run
        /// time.
        /// </summary>
        private static List<SolidColorBrush> brushes = new List<SolidColorBrush>();

        public static IEnumerable<SolidColorBrush> Brushes { get; private set; }

        static ColorBrushesToList()
        {
            // define unknown colors by creating colors plus adding 4 shades of light, lighter, 
            // dark and darker(just like officej).  This can makes 50 colors. 
            if (palletColors == null)
            {
                palletColors = new List<Color>
                {
                    Color.FromRgb(192,0,0),
                    Color.FromRgb(255,0,0),
                    Color.FromRgb(255,192,0),
                    Color.FromRgb(255,255,0),
                    Color.FromRgb(146,208,80),
                    Color.FromRgb(0,176,80),
                    Color.FromRgb(0,176,240),
                    Color.FromRgb(192,112,192),
                    Color.FromRgb(0,32,96),
                    Color.FromRgb(112,48,160)
                };

                // The count is fixed before the loop because the loop appends to palletColors;
                // reading Count inside would also walk the new shades. The ten base colors plus
                // four passes of shades give fifty in all: base j sits at index j and pass i's
                // shade of it at 10*(i+1)+j, so index 23 is the Light 0.30 shade of (255,255,0).
                int size = palletColors.Count;
                for (int i = 0; i < 4; i++)
                {
                    // light, lighter, dark and darker
                    for (int j = 0; j < size; j++)
                    {
                        // Each pass starts from the Light 0.90 value, and passes 1 to 3 replace it
                        // with Light 0.30, Dark 0.05 and Dark 0.40; alpha goes into the
                        // System.Drawing color, but only R, G and B are kept.
                        var newColor = System.Windows.Forms.ControlPaint.Light(System.Drawing.Color.FromArgb(palletColors[j].A, palletColors[j].R, palletColors[j].G, palletColors[j].B), .90f);
                        if (i == 1)
                            newColor = System.Windows.Forms.ControlPaint.Light(System.Drawing.Color.FromArgb(palletColors[j].A, palletColors[j].R, palletColors[j].G, palletColors[j].B), .30f);
                        else if (i == 2)
                            newColor = System.Windows.Forms.ControlPaint.Dark(System.Drawing.Color.FromArgb(palletColors[j].A, palletColors[j].R, palletColors[j].G, palletColors[j].B), .05f);
                        else if (i == 3)
                            newColor = System.Windows.Forms.ControlPaint.Dark(System.Drawing.Color.FromArgb(palletColors[j].A, palletColors[j].R, palletColors[j].G, palletColors[j].B), .40f);
                        palletColors.Add(Color.FromRgb(newColor.R, newColor.G, newColor.B));
                    }
                }
            }
            // Every palette color, base and shade, gets one brush in the same order, so brush
            // indexes match palette indexes.
            foreach (var color in palletColors)
                brushes.Add(new SolidColorBrush(color));
            Brushes = brushes;
        }

        /// <summary>
        /// Returns the position of the first brush whose color equals buttonColor. When none
        /// matches, the loop ends with index equal to the count, the color is appended at that
        /// position and that index is returned; with fifty brushes, an unknown color gets 50.
        /// </summary>
        internal static int GetIndexOfColor(Color buttonColor)
        {
            int index = 0;
            foreach (var brush in Brushes)
            {
                if (brush.Color == buttonColor)
                {
                    break;
                }
                else
                    index++;
            }

            if (index == Brushes.Count())
            {
                brushes.Add(new SolidColorBrush(buttonColor));
                Brushes = brushes;
                // Refreshing the default view makes views over the list pick up the appended
                // brush, since a List raises no change notifications.
                CollectionViewSource.GetDefaultView(brushes).Refresh();
            }
            return index;
        }
    }

    /// <summary>
    /// Builds the shared icon list once from the executing assembly's embedded resources.
    /// </summary>
    public static class IconBrushesToList
    {
        private static List<ImageBrush> brushes = new List<ImageBrush>();

        public static IEnumerable<ImageBrush> Brushes { get; private set; }

        static IconBrushesToList()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream("Trios.PyThunkHelpers.QCView.IconImages.TRIOS-Icons_0000_53.png");
            var image = new System.Drawing.Bitmap(stream);

            // Only resource names containing TRIOS-Icons_ are used, sorted with the default string
            // comparer, so each icon's index follows the order of its resource name.
            List<string> sortedLabels = new List<string>(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(x => x.Contains("TRIOS-Icons_")));
            sortedLabels.Sort();
            foreach (var name in sortedLabels)
                brushes.Add(new ImageBrush(BitmapImageFromAssemblyName(name)));

            Brushes = brushes;
        }

        private static System.Windows.Media.Imaging.BitmapImage BitmapImageFromAssemblyName(string name)
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var bmpImage = new System.Windows.Media.Imaging.BitmapImage();

            using (var stream = assembly.GetManifestResourceStream(name))
            {
                bmpImage.BeginInit();
                bmpImage.StreamSource = stream; //this is where I actually pass in the Image
                // OnLoad decodes the whole image during EndInit, which lets the using block
                // dispose the stream without losing the pixels.
                bmpImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bmpImage.EndInit();
            }

            return bmpImage;
        }

        /// <summary>
        /// Works like GetIndexOfColor but matches with == on ImageSource; an image that is not
        /// found is appended as a new ImageBrush at the index equal to the old count.
        /// </summary>
        public static int GetIndexOfIcon(System.Windows.Media.Imaging.BitmapSource imageSource)
        {
            int index = 0;
            foreach (var brush in Brushes)
            {
                if (brush.ImageSource == imageSource)
                {
                    break;
                }
                else
                    index++;
            }

            if (index == Brushes.Count())
            {
                brushes.Add(new ImageBrush(imageSource));
                Brushes = brushes;
            }
            return index;
        }
    }
}
