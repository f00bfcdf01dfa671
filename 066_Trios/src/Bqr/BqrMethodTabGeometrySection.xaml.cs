/*
 * Code-behind for the geometry section of the Bqr method tab. It takes a ScalarBucketViewModel as
 * its DataContext and offers lists of name/value pairs for geometry types, diameters, cone angles,
 * materials and surface finishes. Each list is copied from BqrMethodGeometryValues into an
 * ObservableCollection and exposed through a read-only property. The scalar list is filled only
 * when the refresh button is clicked, and whether it shows depends on the current user level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.Common.VelroLio.SupportClasses.ViewModels;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Utils;

namespace Trios.Bqr
{
        public partial class BqrMethodTabGeometrySection : UserControl
        {
            /// <summary>
            /// The ObservableCollection constructor copies the source sequence, so these lists keep
            /// the values present when the type is first initialized. Later edits to
            /// BqrMethodGeometryValues do not reach them. Being static, each list is one object
            /// shared by every instance of this control.
            /// </summary>
            private static readonly ObservableCollection<KeyValuePair<string, double>> _geometryType =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.GeometryTypes);
            private static readonly ObservableCollection<KeyValuePair<string, double>> _plateDiameters =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.PlateDiameters);
            private static readonly ObservableCollection<KeyValuePair<string, double>> _coneDiameters =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.ConeDiameters);
            private static readonly ObservableCollection<KeyValuePair<string, double>> _cylinderDiameters =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.CylinderDiameters);
            private static readonly ObservableCollection<KeyValuePair<string, double>> _doubleCylinderDiameters =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.DoubleCylinderDiameters);
            private static readonly ObservableCollection<KeyValuePair<string, double>> _coneAngles =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.ConeAngles);
            /// <summary>
            /// Unlike the type, diameter and angle lists, the material and surface-finish lists are
            /// instance fields. Each control gets its own copy, and changes to one instance's list
            /// stay with that instance.
            /// </summary>
            private ObservableCollection<KeyValuePair<string, double>> _plateMaterial =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.PlateMaterials);
            private ObservableCollection<KeyValuePair<string, double>> _coneMaterial =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.ConeMaterials);
            private ObservableCollection<KeyValuePair<string, double>> _cylinderMaterial =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.CylinderMaterials);
            private ObservableCollection<KeyValuePair<string, double>> _doubleCylinderMaterial =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.DoubleCylinderMaterials);
            private ObservableCollection<KeyValuePair<string, double>> _plateSurfaceFinish =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.PlateSurfaceFinishes);
            private ObservableCollection<KeyValuePair<string, double>> _cylinderSurfaceFinish =
                new ObservableCollection<KeyValuePair<string, double>>(BqrMethodGeometryValues.CylinderSurfaceFinishes);

            public BqrMethodTabGeometrySection(ScalarBucketViewModel viewModel)
            {
                InitializeComponent();
                // The view model becomes the DataContext after InitializeComponent.
                // RefreshButton_Click later casts DataContext back to ScalarBucketViewModel.
                DataContext = viewModel;
            }

            /// <summary>
            /// Visible only while the user level is below Operator. The value is computed on each
            /// read and no change notice is raised, so a reader that already has it won't see later
            /// level changes.
            /// </summary>
            public Visibility ScalarListVisibility =>
                MainApp.App.UserLevel < UserLevels.Operator ? Visibility.Visible : Visibility.Collapsed;
            /// <summary>
            /// These getters return the stored collection itself, so adding or removing items
            /// through one alters what every reader of it sees.
            /// </summary>
            public ObservableCollection<KeyValuePair<string, double>> GeometryType => _geometryType;
            public ObservableCollection<KeyValuePair<string, double>> PlateDiameters => _plateDiameters;
            public ObservableCollection<KeyValuePair<string, double>> ConeDiameters => _coneDiameters;
            public ObservableCollection<KeyValuePair<string, double>> CylinderDiameters => _cylinderDiameters;
            public ObservableCollection<KeyValuePair<string, double>> DoubleCylinderDiameters => _doubleCylinderDiameters;
            public ObservableCollection<KeyValuePair<string, double>> ConeAngles => _coneAngles;
            public ObservableCollection<KeyValuePair<string, double>> PlateMaterial => _plateMaterial;
            public ObservableCollection<KeyValuePair<string, double>> ConeMaterial => _coneMaterial;
            public ObservableCollection<KeyValuePair<string, double>> CylinderMaterial => _cylinderMaterial;
            public ObservableCollection<KeyValuePair<string, double>> DoubleCylinderMaterial => _doubleCylinderMaterial;
            public ObservableCollection<KeyValuePair<string, double>> PlateSurfaceFinish => _plateSurfaceFinish;
            public ObservableCollection<KeyValuePair<string, double>> CylinderSurfaceFinish => _cylinderSurfaceFinish;

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // ItemsSource is reassigned from ScalarsSnapshot on every click, so the list shows
            // only what that property returns at that moment. If DataContext is no longer a
            // ScalarBucketViewModel, the cast throws.
            ScalarList.ItemsSource = ((ScalarBucketViewModel) DataContext).ScalarsSnapshot;
        }
    }
}
