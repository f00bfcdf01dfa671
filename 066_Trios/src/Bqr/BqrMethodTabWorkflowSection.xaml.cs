/*
 * Code-behind for the workflow section of the Bqr method tab. Before loading its XAML, it maps
 * each resource key in BqrMethodDefaultImages to a bitmap from a matching PNG in this assembly,
 * then binds to a ScalarBucketViewModel; the refresh button fills the scalar list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalroVex.Common.VelroLio.SupportClasses.ViewModels;

namespace Trios.Bqr
{
    public partial class BqrMethodTabWorkflowSection : UserControl
    {
        public BqrMethodTabWorkflowSection(ScalarBucketViewModel viewModel)
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // The pack URI is built from the assembly name and the resource key, so key K maps to
            // K.png in this assembly's BqrMethodDefaultImages folder.
            ImageResource =
                Properties.BqrMethodDefaultImages.ResourceManager.GetResourceSet
                        (System.Globalization.CultureInfo.CurrentUICulture, true, true)
                    .Cast<System.Collections.DictionaryEntry>()
                    .Select(x => new KeyValuePair<string, BitmapImage>(x.Key.ToString(),
                        new BitmapImage(new Uri(
                            string.Format("pack://application:,,,/{0};component/BqrMethodDefaultImages/{1}.png",
                                assemblyName, x.Key)))))
                    .ToImmutableDictionary();
            // ImageResource is filled before InitializeComponent and raises no change notice, so
            // anything reading it while the XAML loads already finds the images.
            InitializeComponent();
            DataContext = viewModel;
        }

        public IImmutableDictionary<string, BitmapImage> ImageResource { get; private set; }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            ScalarList.ItemsSource = ((ScalarBucketViewModel) DataContext).ScalarsSnapshot;
        }
    }
}
