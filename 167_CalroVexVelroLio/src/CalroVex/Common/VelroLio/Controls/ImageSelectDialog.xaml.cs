/*
 * Lets the user pick one image from a list of named bitmaps. The constructor binds the name/bitmap
 * pairs to the list, the OK button closes the dialog with a true result, and SelectedImageName
 * then reads the name of the chosen pair.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;

namespace CalroVex.Common.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ImageSelectDialog.xaml
    /// </summary>
    public partial class ImageSelectDialog
    {
        public ImageSelectDialog(IEnumerable<KeyValuePair<string, BitmapImage>> imageResources)
        {
            InitializeComponent();
            ImageList.ItemsSource = imageResources;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public string SelectedImageName
        {
            get
            {
                if (ImageList.SelectedItem is KeyValuePair<string, BitmapImage> keyValueItem)
                {
                    return keyValueItem.Key;
                }
                // Returned when no item is selected.
                return string.Empty;
            }
        }
    }
}
