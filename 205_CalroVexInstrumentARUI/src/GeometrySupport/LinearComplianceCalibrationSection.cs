using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// SpecificARType of Geometry Calibration Panel (Linear Compliance)
    /// </summary>
    internal class LinearComplianceCalibrationSection : ComplianceCalibrationSection
    {
        /// <summary>
        /// Constructs the LinearComplianceCalibrationSection object.
        /// </summary>
        public LinearComplianceCalibrationSection()
        {
            SetName_Link_Compliance_E("Link_GeometryLinearCompliance_E");
            SetName_Link_Compliance_U("Link_GeometryLinearCompliance_U");

            SetName_Link_ArComplianceNewValue_E("Link_ARLinearComplianceNewValue_E");
            SetName_Link_ArComplianceNewValue_U("Link_ARLinearComplianceNewValue_U");

            SetName_Link_ArCompliancePreviousValue_E("Link_ARLinearCompliancePreviousValue_E");
            SetName_Link_ArCompliancePreviousValue_U("Link_ARLinearCompliancePreviousValue_U");

            SetName_Link_ARGeometryComplianceCalibrationDate_E("Link_ARGeometryLinearComplianceCalibrationDate_E");

            SetText_labelInformationText(Resources.LinearComplianceCalibrationText);
        }

        /// <summary>
        /// Gets the type of compliance calibration this section handles.
        /// </summary>
        protected override ArGeometryCalibrationState CalibrationType => ArGeometryCalibrationState.LinearCompliance;

        /// <summary>
        /// Calibration title.
        /// </summary>
        protected override string CalibrationTitle => Resources.LinearComplianceCalibrationTitle;

        /// <summary>
        /// Calibration command.
        /// </summary>
        protected override string CalibrationCommand => "ARCalibrateLinearCompliance";

        /// <summary>
        /// Update the status information that is show on top of the calibration
        /// </summary>
        protected override void ShowCurrentValueInHeader()
        {
            // if we show the extended header we also want to show the current calibration value
            if (RheologyGeometry is IHasLinearCompliance linearComplianceGeometry)
            {
                // Only geometries that implement IHasLinearCompliance show a value; for any other
                // geometry the header is left unchanged.
                double currentCompliance = linearComplianceGeometry.LinearCompliance;
                base.ShowCurrentValueInHeader(currentCompliance, ARVariableConstants.GeometryLinearCompliance, Resources.LinearComplianceCalibrationHeader, 1);
            }
        }

        /// <summary>
        /// Called when the Scalar value changes.
        /// </summary>
        /// <param name="scalarId">Guid of changed scalar.</param>
        protected override void OnScalarChanged(System.Guid scalarId)
        {
            // Only changes to the geometry linear compliance scalar refresh the header; every
            // other scalar is ignored.
            if (scalarId == ARScalarIds.GeometryLinearCompliance)
            {
                ShowCurrentValueInHeader();
            }
        }
    }
}
