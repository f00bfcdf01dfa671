using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Annotations = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;
using Size = System.Windows.Size;

namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    ///     Class for containing the Asphalt Report page definition.
    /// </summary>
    /// <remarks>
    ///     This class provides internal cached values and methods to obtain
    ///     values instead of having the individual report page specific code
    ///     do it directly.
    /// </remarks>
    internal class ReportHelper : IReportHandler, IDisposable
    {
        #region -- Public Method & Properties ------

        /// <summary>
        ///     Returns the report handler associated with this page.
        /// </summary>
        /// <remarks></remarks>
        public IReportHandler Handler { get; set; }

        /// <summary>
        ///     Returns the scalar helper holding the report scalars, creating it on first use.
        /// </summary>
        /// <remarks></remarks>
        public ScalarHelper ReportScalars
        {
            get
            {
                if (_reportScalarsHelper == null)
                    InitializeReportScalars();

                return _reportScalarsHelper;
            }
        }

        /// <summary>
        ///     Returns the number of report pages known to the report handler.
        /// </summary>
        /// <returns>0 if there is no handler; Else the handler's page count</returns>
        public int GetReportPageCount()
        {
            if (Handler == null)
                return 0;

            return Handler.GetReportPageCount();
        }

        /// <summary>
        ///     Returns the page controls for the report.
        /// </summary>
        /// <param name="pageSize">The expect page sized based on page break handling</param>
        /// <param name="errorMessage">Any wanted error message</param>
        /// <returns>Cannot be NULL; Else an error occurred locating report window</returns>
        public Panel GetReportPage(int index, int pageIndex, Size pageSize, ScalarHelper reportScalars, int dpiX,
            int dpiY, out string heading, out string errorMessage)
        {
            // A null result means there is no handler, so no scalars are set and null is returned
            // to the caller.
            var fullPageControl = GetFullReportPage(index, pageIndex, pageSize, dpiX, dpiY, out heading, out errorMessage);
            if (fullPageControl != null)
                using (var t = Transaction.On(ReportScalars.ScalarPool))
                {
                    // Update the standard header's entries
                    var updatedHeading = index == 0
                        ? heading
                        : string.Format(CultureInfo.CurrentCulture, Resources.ReportHeadingAfterFirstPage, heading);
                    // Pages after the first get the heading wrapped by the after-first-page
                    // resource format.
                    ReportScalars.SetString(AsphaltScalarIds.AsphaltHeading, updatedHeading);
                    // Page numbers shown to the user are one-based, so page index 0 prints as
                    // "Page 1".
                    ReportScalars.SetInt(AsphaltScalarIds.AsphaltPageNumber, pageIndex + 1);

                    var variablesHandler = CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;
                    // Assigning a new helper disposes the previous one through the setter, so only
                    // the helper for the latest page stays alive.
                    PanelHelper = new AsphaltReportScalarControlHelper(ReportScalars.ScalarPool,
                        variablesHandler,
                        variablesHandler.VariablePreferences,
                        new List<ILimitsPool>(),
                        null,
                        0,
                        AsphaltApp.Instance.MainForm)
                    {
                        ReportHelper = this,
                        DpiX = dpiX,
                        DpiY = dpiY
                    };

                    // Binds the scalar values into the linked controls of the assembled page,
                    // inside the open transaction.
                    PanelHelper.InitializeForm(fullPageControl, false);
                }

            return fullPageControl;
        }

        /// <summary>
        ///     Searches the available results files from the analysis and returns TRUE when a report page should be added;
        ///     Otherwise FALSE.
        /// </summary>
        /// <param name="index">The page index associated with the page to be queried.</param>
        /// <returns>True if should be displayed; Else not.</returns>
        public bool GetDoShowReportPage(int index, ScalarHelper reportScalars)
        {
            var doShow = false;
            // The passed scalars are ignored; the cached ReportScalars are always handed to the
            // handler.
            if (Handler != null) doShow = Handler.GetDoShowReportPage(index, ReportScalars);

            return doShow;
        }

        /// <summary>
        ///     On first entry builds up a set of Generic report scalars to be made active.
        /// </summary>
        /// <remarks>
        ///     Technique is to always call a base version prior to tailoring
        /// </remarks>
        public virtual void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles = null)
        {
            // Standard scalars are added before the handler's own so the handler can tailor them
            // afterwards.
            foreach (var scalarGuid in StandardReportScalars)
                scalars.AddScalar(scalarGuid);

            AddDsrDescription(scalars);
            // Throws if Handler is null; reached through ReportScalars before a handler has been
            // set.
            Handler.AddReportScalars(scalars, resultsFiles);
        }

        /// <summary>
        ///     Returns the graph image for the specified index and time.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="preferences"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns>null or the graph image</returns>
        internal virtual Bitmap GetGraph(Guid guid,
            IVariablePreferences preferences,
            double width,
            double height,
            int dpiX,
            int dpiY)
        {
            return null;
        }

        internal virtual void InitializeGraph(ElteVan graph, Guid guid)
        {
        }

        /// <summary>
        ///     Scalars that are always added to the report.
        /// </summary>
        /// <remarks></remarks>
        public static readonly Guid[] StandardReportScalars =
        {
            AsphaltScalarIds.AsphaltModelDescription,
            AsphaltScalarIds.AsphaltBearingTypeDescription,
            AsphaltScalarIds.AsphaltTemperatureControlDescription
        };

        #endregion

        #region -- Local Variables -------

        private ScalarHelper _reportScalarsHelper;
        private AsphaltReportScalarControlHelper _panelHelper;

        #endregion

        #region -- Private Method & Properties  ---

        private AsphaltReportScalarControlHelper PanelHelper
        {
            get => _panelHelper;
            set
            {
                // Disposes the outgoing helper before replacing it; setting null therefore also
                // disposes.
                if (_panelHelper != null) ((CScalarFormControlHelper)_panelHelper).Dispose();

                _panelHelper = value;
            }
        }

        /// <summary>
        ///     Adds the Standard DSR related scalars. The instrument instance should update the default values
        ///     when in transaction mode.
        /// </summary>
        /// <remarks></remarks>
        private static void AddDsrDescription(ScalarHelper scalars)
        {
            // Copies the instrument description strings from the application configuration into
            // the report scalars.
            scalars.CopyString(AsphaltScalarIds.AsphaltModelDescription, AsphaltApp.Instance.Configuration.ConfigurationScalars);
            scalars.CopyString(AsphaltScalarIds.AsphaltBearingTypeDescription, AsphaltApp.Instance.Configuration.ConfigurationScalars);
            scalars.CopyString(AsphaltScalarIds.AsphaltTemperatureControlDescription, AsphaltApp.Instance.Configuration.ConfigurationScalars);
        }
        private Panel GetFullReportPage(int index, int pageIndex, Size pageSize, int dpiX, int dpiY, out string heading,
            out string errorMessage)
        {
            errorMessage = string.Empty;
            heading = string.Empty;
            if (Handler != null)
            {
                Panel fullReportPage, reportContentPanel, parentPanel;
                // Page index 0 uses the front page layout; every other index uses the layout for
                // later pages.
                if (index == 0)
                {
                    var frontReportPage = new ReportFrontPage();
                    fullReportPage = frontReportPage.TopLevel;
                    parentPanel = frontReportPage.TopLevelPanel;
                    reportContentPanel = frontReportPage.ContentPanel;
                }
                else
                {
                    var otherReportPages = new ReportOtherPages();
                    fullReportPage = otherReportPages.TopLevel;
                    parentPanel = otherReportPages.TopLevelPanel;
                    reportContentPanel = otherReportPages.ContentPanel;
                }

                var reportPage = Handler.GetReportPage(index, pageIndex, pageSize, ReportScalars, dpiX, dpiY, out heading,
                    out errorMessage);
                // Detaches the grid from its owning panel so it can become the child of a
                // fixed page; an element may have only one visual parent.
                parentPanel.Children.Remove(fullReportPage);

                if (reportPage != null)
                {
                    reportContentPanel.Children.Add(reportPage);
                }

                // The layout is returned even when the handler gives no content, leaving a page
                // with only heading and footer.
                return fullReportPage;
            }

            return null;
        }

        private void InitializeReportScalars()
        {
            _reportScalarsHelper = new ScalarHelper();
            // Assigned before AddReportScalars runs, so a reentrant ReportScalars access does not
            // recurse.
            AddReportScalars(_reportScalarsHelper);
        }

        #endregion

        #region -- IDisposable Methods -------

        /// <summary>
        ///     Tears down this object instance
        /// </summary>
        /// <remarks></remarks>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_reportScalarsHelper != null)
                {
                    _reportScalarsHelper.Dispose();
                    _reportScalarsHelper = null;
                }

                if (PanelHelper != null)
                {
                    ((CScalarFormControlHelper)PanelHelper).Dispose();
                    _panelHelper = null;
                }
            }
        }

        #endregion
    }
}
