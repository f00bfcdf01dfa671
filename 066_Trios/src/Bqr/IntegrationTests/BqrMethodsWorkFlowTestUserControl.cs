/*
 * Hosts the method list, geometry validation, geometry calibration and run experiment test
 * controls on four tabs and moves between them as a method is chosen. A chosen method goes to the
 * geometry tab when its geometry is not correct, else to calibration when calibration is needed,
 * else to the run tab with the method GUID. The validation and calibration controls can send the
 * user back to the method list, which hides the later tabs again.
 */
using System;
using System.Windows.Forms;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.IntegrationTests
{
    public partial class BqrMethodsWorkFlowTestUserControl : UserControl
    {
        private readonly BqrGetMethodsTestUserControl bqrGetMethods;
        private readonly BqrGeometryValidationTestUserControl bqrGeometryValidation;
        private readonly BqrGeometryCalibrationTestUserControl bqrGeometryCalibration;
        private readonly BqrRunExperimentTestUserControl bqrRunExperimentTestUserControl;

        public BqrMethodsWorkFlowTestUserControl()
        {
            InitializeComponent();
            // All four child controls are created before InitializeChildControls, which wires
            // their events and places them in the tabs.
            bqrGetMethods = new BqrGetMethodsTestUserControl();
            bqrGeometryValidation = new BqrGeometryValidationTestUserControl();
            bqrGeometryCalibration = new BqrGeometryCalibrationTestUserControl();
            bqrRunExperimentTestUserControl = new BqrRunExperimentTestUserControl();
            InitializeChildControls();
        }

        private void InitializeChildControls()
        {
            bqrGetMethods.MethodSelected += BqrGetMethods_MethodSelected;
            bqrGeometryValidation.SelectDifferentMethod += BqrGetMethods_GetMethodList;
            bqrGeometryCalibration.SelectDifferentMethod += BqrGetMethods_GetMethodList;
            SetTabContent(tabGetMethods, bqrGetMethods);
            SetTabContent(tabValidateGeometry, bqrGeometryValidation);
            SetTabContent(tabGeometryCalibration, bqrGeometryCalibration); 
            SetTabContent(tabRunExperiment, bqrRunExperimentTestUserControl);
            // The three later tabs start hidden, leaving the method list as the starting page.
            Hidetab();
        }

        private void BqrGetMethods_GetMethodList(object? sender, EventArgs e)
        {
            tabControl.SelectedTab = tabGetMethods;
            Hidetab();
        }

        /// <summary>
        /// Only the run experiment control receives the method GUID; the geometry and calibration
        /// tabs are only selected and shown.
        /// </summary>
        private void BqrGetMethods_MethodSelected(object? sender, MethodSelectedEventArgs e)
        {
            var methodGuid = e.MethodGuid;
            
            if (!e.WorkflowInfo.Geometry.IsCorrect)
            {
                tabControl.SelectedTab = tabValidateGeometry;
                tabValidateGeometry.Refresh();
                tabValidateGeometry.Show();
            }
            else
            {
                if (e.WorkflowInfo.NeedsCalibration)
                {
                    tabControl.SelectedTab = tabGeometryCalibration;
                    tabGeometryCalibration.Refresh();
                    tabGeometryCalibration.Show();
                }
                else
                {
                    bqrRunExperimentTestUserControl.SetMethodGuid(methodGuid);
                    tabControl.SelectedTab = tabRunExperiment;
                    tabRunExperiment.Refresh();
                    tabRunExperiment.Show();
                }
            }
        }

        private void Hidetab()
        {
            tabValidateGeometry.Visible = false;
            tabGeometryCalibration.Visible = false;
            tabRunExperiment.Visible = false;
        }

        /// <summary>
        /// Removes any existing controls from the page before docking the given control to fill it,
        /// so each page ends up holding exactly that one control.
        /// </summary>
        private void SetTabContent(TabPage tabPage, UserControl tabContent)
        {
            while (tabPage.Controls.Count > 0) tabPage.Controls.RemoveAt(0);

            tabContent.Dock = DockStyle.Fill;
            tabPage.Controls.Add(tabContent);
        }
    }
}
