/*
 * Chooses the screen used to edit a geometry's dimensions by checking the geometry's runtime type,
 * and supplies the constants page and the labels for the rectangular and cylindrical sample
 * choices. The helper keeps no state, and each page request creates a new page instance.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Geometries;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    ///  This class allows getting an instance of the page for a specified geometry
    /// </summary>
    static class GeometryArUiHelper
    {
        /// <summary>
        /// Checks the geometry against each supported type in turn and returns a new page for the
        /// first match. A geometry matching several of these types gets the earlier page, so
        /// reordering the checks can change results. A null or unlisted geometry falls through to
        /// null, so callers must handle a null page.
        /// </summary>
        public static IGeometryPage GetDimensionsPage(IGeometry geometry)
        {
            if (geometry is ArPressureCell)
            {
                return new ArPressureCellDimensionsPage();
            }
            if (geometry is ArHighSensitivityPressureCell)
            {
                return new ArHspcDimensionsPage();
            }
            if (geometry is ArConcentricCylinders)
            {
                return new ArConcentricCylindersDimensionsPage();
            }
            if (geometry is DhrClampedBendingFixture)
            {
                return new DhrClampedBendingDimensionsPage();
            }
            if (geometry is DhrMixedClampBendingFixture)
            {
                return new DhrMixedClampBendingDimensionsPage();
            }
            if (geometry is DhrThreePointBendingFixture)
            {
                return new DhrThreePointBendingDimensionsPage();
            }
            // Compression and tension use the same page class. Compression swaps in its own length
            // and thickness labels from resources, while tension keeps the page's default labels.
            if (geometry is DhrCompressionFixture)
            {
                return new RectangleOrCylinderFixtureDimensionsPage
                {
                    LengthText = Resources.CompressionLengthText,
                    ThicknessText = Resources.CompressionThicknessText,
                };
            }
            if (geometry is DhrTensionFixture)
            {
                return new RectangleOrCylinderFixtureDimensionsPage();
            }
            if (geometry is ArSolidSample)
            {
                return new ArSolidSampleDimensionsPage();
            }
            if (geometry is ArManualGeometry)
            {
                return new ManualGeometryDimensionsPage();
            }
            if (geometry is DhrLinearManualGeometry)
            {
                return new LinearManualGeometryDimensionsPage();
            }
            if (geometry is ArStarchCell)
            {
                return new StarchCellDimensionsPage();
            }
            if (geometry is ArInterfacialGeometry)
            {
                return new ArInterfacialDimensionsPage();
            }
            if (geometry is ArAnnularRingAndPlateGeometry)
            {
                return new ArAnnularRingAndPlateDimensionsPage();
            }
            if (geometry is PowderGeometryBase)
            {
                return new PowderDimensionsPage();
            }
            if (geometry is RheoImpedanceParallelPlate)
            {
                return new RheoImpedanceParallelPlateDimentionsPage();
            }
            return null;
        }

        /// <summary>
        /// Always returns a new constants page, whatever the geometry.
        /// </summary>
        public static IGeometryPage GetConstantsPage()
        {
            return new ArConstantsPage();
        }

        /// <summary>
        /// The as-cast yields null when the geometry is null or not a RheologyGeometry. That result
        /// is passed to CheckParameter.ForAsFailure before being returned.
        /// </summary>
        public static RheologyGeometry GetRheologyGeometry(IGeometry geometry)
        {
            var rheologyGeometry = geometry as RheologyGeometry;
            CheckParameter.ForAsFailure(rheologyGeometry, null);
            return rheologyGeometry;
        }

        /// <summary>
        /// Only tension-or-compression fixtures get the film label; any other geometry, or null,
        /// gets the unknown-type resource text.
        /// </summary>
        public static string GetRectangleText(RheologyGeometry geometry)
        {
            if (geometry is DhrTensionOrCompressionFixture)
                return Resources.FilmRadioButtonText;

            return Resources.ProcFacExceptionType_Unknown;
        }

        /// <summary>
        /// Mirrors GetRectangleText, returning the fiber label for tension-or-compression fixtures
        /// and the same unknown text otherwise.
        /// </summary>
        public static string GetCylindricalText(RheologyGeometry geometry)
        {
            if (geometry is DhrTensionOrCompressionFixture)
                return Resources.FiberRadioButtonText;

            return Resources.ProcFacExceptionType_Unknown;
        }
    }
}
