/*
 * Builds the sample text and parameter lists that TMA print and export output shows, by overriding
 * hooks of MercuryPrintHelper. Sample text and sample parameters come from CurrentTest and the
 * current sample. Advanced procedure parameters come from two places: geometry, stress and strain
 * factors from the scalar pool of the base-class field mercuryResultFile, and probe, furnace and
 * cooler settings from the test's ITmaProcedure. Rows for the instrument-level factors are added
 * only for user levels at or below Maintenance. Instrument type III adds furnace, air cool,
 * temperature window and cooler rows.
 */
namespace CalroVex.InstrumentTriosTma
{
     using System;
     using System.Text;
     using CalroVex.CommonComponents.General;
     using CalroVex.CommonComponents.ResultsHandler;
     using CalroVex.Common.RenmeDor;
     using CalroVex.Common.DataExportSchema;
     using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
     using CalroVex.Mercury.General;
     using CalroVex.MercuryCommonTestService;
     using CalroVex.ThermalCommon;
     using CalroVex.ThermalResources.Properties;
    using CalroVex.TmaTestService;
    using CalroVex.VelroLio.SupportClasses.Validators;
    using static CalroVex.Utils.MainApp;
    using UserLevel = CalroVex.Utils.UserLevels;

    /// <summary>
    /// Print Helper Class for the TMA Products.
    /// </summary>
    public class TmaPrintHelper : MercuryPrintHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appDoc">Application Doc</param>
        public TmaPrintHelper(Utils.IAppDoc appDoc)
            : base(appDoc)
        {
        }

        /// <summary>
        /// Retrieves Sample Text
        /// </summary>
        /// <returns>Sample Text</returns>
        protected override string RetrieveSampleText()
        {
            // With no current test the builder stays empty, so the result is an empty string
            // rather than null.
            var sampleText = new StringBuilder();
            if (CurrentTest != null)
            {
                // One line per field in the form "label : value", in the order operator, project,
                // notes, file path, each ended by AppendLine's newline.
                sampleText.AppendLine(string.Format("{0} : {1}", Resources.Operator, CurrentTest.Operator));
                sampleText.AppendLine(string.Format("{0} : {1}", Resources.project, CurrentTest.Project));
                sampleText.AppendLine(string.Format("{0} : {1}", Resources.Notes, CurrentTest.Comments));
                sampleText.AppendLine(string.Format("{0} : {1}", Resources.FilePath, CurrentTest.AbsoluteFilePath));
            }
            return sampleText.ToString();
        }

        /// <summary>
        /// Returns an empty list, still carrying the requested export modes, when there is no
        /// current test or the sample is not a SampleThermal.
        /// </summary>
        protected override IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes)
        {
            IParameterInformationList parameterInformationList = new ParameterInformationList(exportModes);

            // The as cast yields null for any other sample type, which skips the whole block
            // below.
            SampleThermal sampleObj = this.GetSample() as SampleThermal;
            if (CurrentTest != null && sampleObj != null)
            {
                // Name, operator, project and notes come from the sample object, but the file path
                // comes from CurrentTest.
                base.AppendParameter(parameterInformationList, Resources.SampleName, sampleObj.Name, CalroVex.Common.DataExportSchema.Sample.Name);
                base.AppendParameter(parameterInformationList, Resources.Operator, sampleObj.Operator, CalroVex.Common.DataExportSchema.Operator.Name);
                // Project and file path pass null as the last argument, so unlike the other three
                // rows they carry no data export schema entry.
                base.AppendParameter(parameterInformationList, Resources.project, sampleObj.Project, null);
                base.AppendParameter(parameterInformationList, Resources.Notes, sampleObj.Notes, CalroVex.Common.DataExportSchema.Sample.Notes);
                base.AppendParameter(parameterInformationList, Resources.FilePath, CurrentTest.AbsoluteFilePath, null);
            }

            return parameterInformationList;
        }
        
        /// <summary>
        /// Looks up one scalar by id; when found, returns its double and the same value as "N3"
        /// text (three decimals with group separators in the current culture, e.g. 1234.5 becomes
        /// "1,234.500" in en-US); when missing, returns 0.0 with Resources.Unknown as the text.
        /// </summary>
        private static void GetDoubleScalarValueAndText(ScalarPool scalarPool, Guid scalarId, out double initialLength, out string initialLengthText)
        {
            if (scalarPool.TryGetScalar(scalarId, out Scalar scalar))
            {
                initialLength = scalar.GetDouble();
                initialLengthText = initialLength.ToString("N3");
            }
            else
            {
                initialLength = 0.0;
                initialLengthText = Resources.Unknown;
            }
        }

        /// <summary>
        /// Retrieves  advanced procedure parameters.
        /// </summary>
        /// <param name="exportModes">Export Mode</param>
        /// <returns>Advanced Procedure Parameter List</returns>
        protected override IParameterInformationList RetrieveAdvancedProcedureParameters(ParameterInformationExportMode exportModes)
        {
            // Returns an empty list when the test is not an ITmaTest or its procedure is not an
            // ITmaProcedure.
            ParameterInformationList list = new ParameterInformationList(exportModes);
            var thermalTest = CurrentTest as ITmaTest;
            if (thermalTest != null)
            {
                var tmaProc = thermalTest.Procedure as ITmaProcedure;
                if (tmaProc != null)
                {
                    // When no result file is loaded, the six factor rows are skipped, but the
                    // procedure rows below are still added.
                    if (mercuryResultFile != null)
                    {
                        var scalarPool = mercuryResultFile.ScalarPool;

                        // Only user levels whose value is at or below Maintenance see the
                        // instrument factors; each one is placed just before its user counterpart,
                        // giving the row order instrument geometry, geometry, instrument stress,
                        // stress, instrument strain, strain.
                        if (Utils.MainApp.App.UserLevel <= UserLevel.Maintenance)
                        {
                            GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.InstrumentGeometryFactor, 
                                out double instrumentGeometryFactor, out string instrumentGeometryFactorValue);
                            AppendParameterWithoutUnitsInStringValue(list, Resources.InstrumentGeometryFactor, 
                                instrumentGeometryFactor, instrumentGeometryFactorValue, null,
                                InstrumentConfiguration.InstrumentGeometryFactor);
                        }

                        // User factors are added for every user level; a factor absent from the
                        // pool still gets a row showing 0.0 and Unknown.
                        GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.UserGeometryFactor, 
                            out double userGeometryFactor, out string userGeometryFactorValue);
                        AppendParameterWithoutUnitsInStringValue(list, Resources.GeometryFactor,
                            userGeometryFactor, userGeometryFactorValue, null,
                            InstrumentConfiguration.UserGeometryFactor);

                        if (Utils.MainApp.App.UserLevel <= UserLevel.Maintenance)
                        {
                            GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.InstrumentStressFactor,
                                out double instrumentStressFactor, out string instrumentStressFactorValue);
                            AppendParameterWithoutUnitsInStringValue(list, Resources.InstrumentStressFactor,
                                instrumentStressFactor, instrumentStressFactorValue, null,
                                InstrumentConfiguration.InstrumentStressFactor);
                        }

                        GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.UserStressFactor,
                            out double userStressFactor, out string userStressFactorValue);
                        AppendParameterWithoutUnitsInStringValue(list, Resources.StressFactor,
                            userStressFactor, userStressFactorValue, null,
                            InstrumentConfiguration.UserStressFactor);

                        if (Utils.MainApp.App.UserLevel <= UserLevel.Maintenance)
                        {
                            GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.InstrumentStrainFactor,
                                out double instrumentStrainFactor, out string instrumentStrainFactorValue);
                            AppendParameterWithoutUnitsInStringValue(list, Resources.InstrumentStrainFactor,
                                instrumentStrainFactor, instrumentStrainFactorValue, null,
                                InstrumentConfiguration.InstrumentStrainFactor);
                        }

                        GetDoubleScalarValueAndText(scalarPool, ThermalScalarIds.UserStrainFactor,
                            out double userStrainFactor, out string userStrainFactorValue);
                        AppendParameterWithoutUnitsInStringValue(list, Resources.StrainFactor,
                            userStrainFactor, userStrainFactorValue, null,
                            InstrumentConfiguration.UserStrainFactor);
                    }

                    // Preload force and tray weight pass both the property's numeric value and its
                    // string value, and no units.
                    IValidatableProperty userPreLoadForce = tmaProc.UserPreLoadForce;
                    AppendParameterWithoutUnitsInStringValue(list, Resources.PreloadForce, userPreLoadForce.DoubleValue, userPreLoadForce.Value, null,
                        InstrumentConfiguration.UserPreloadForce);

                    IValidatableProperty userStaticTrayWeight = tmaProc.UserStaticTrayWeight;
                    AppendParameterWithoutUnitsInStringValue(list, Resources.TrayWeight, userStaticTrayWeight.DoubleValue, userStaticTrayWeight.Value, null,
                        InstrumentConfiguration.TrayWeight);

                    // Auto zero and probe up are added for every instrument type; the rows below
                    // are limited to type III.
                    AppendParameter(list, Resources.AutoZero, tmaProc.UserPreTestAutoZeroDimension,
                        InstrumentConfiguration.AutoZero);

                    AppendParameter(list, Resources.ProbeUp, tmaProc.UserPostTestProbeUp,
                        InstrumentConfiguration.ProbeUp);

                    // Compares the underlying integer values of the instrument's type and
                    // InstrumentType.III.
                    if ((int)((IResultsDoc)AppDoc).Instrument.InstrumentType == (int)InstrumentType.III)
                    {
                        AppendParameter(list, Resources.OpenFurnace, tmaProc.UserPostTestOpenFurnace,
                            InstrumentConfiguration.OpenFurnacePostTest);

                        // Air cool rows appear only when the open furnace setting converts to
                        // exactly 1; for example, a bool true converts to 1 and false to 0.
                        if (Convert.ToInt32(tmaProc.UserPostTestOpenFurnace) == 1)
                        {
                            // This row holds the air cool setting as an integer with no schema
                            // entry.
                            AppendParameter(list, Resources.EnableAirCool, Convert.ToInt32(tmaProc.UserAirCoolEnable), null);
                            // Bitwise flag test, so this also holds when XmlExport is combined
                            // with other modes; only then is a second air cool row added, with the
                            // raw value, its schema entry and XmlExport as its mode.
                            if ((list.ExportModes & ParameterInformationExportMode.XmlExport) == ParameterInformationExportMode.XmlExport)
                            {
                                AppendParameter(list, Resources.EnableAirCool, tmaProc.UserAirCoolEnable, InstrumentConfiguration.EnableAirCool, ParameterInformationExportMode.XmlExport);
                            }
                        }

                        // The return-to-temperature-range flag is always listed for type III; its
                        // minimum and maximum follow only when the flag is set.
                        AppendParameter(list, Resources.ReturnToTemperatureRange, 
                            tmaProc.UsePostTestTempWindow,
                            InstrumentConfiguration.ReturnToTemperatureRange);

                        if (tmaProc.UsePostTestTempWindow)
                        {
                            // The minimum and maximum rows have empty labels and carry DegreesC as
                            // units, so they read as continuations of the row above.
                            IValidatableProperty userMinPostTestTempWindow = tmaProc.UserMinPostTestTempWindowVal;
                            AppendParameter(list, string.Empty, 
                                userMinPostTestTempWindow.DoubleValue, userMinPostTestTempWindow.Value, 
                                Resources.DegreesC, 
                                InstrumentConfiguration.PostTestTemperatureWindowMinimum);

                            IValidatableProperty userMaxPostTestTempWindow = tmaProc.UserMaxPostTestTempWindowVal;
                            AppendParameter(list, string.Empty, 
                                userMaxPostTestTempWindow.DoubleValue, userMaxPostTestTempWindow.Value, 
                                Resources.DegreesC, 
                                InstrumentConfiguration.PostTestTemperatureWindowMaximum);
                        }

                        // Cooler off is listed for type III whether or not the temperature window
                        // is used.
                        AppendParameter(list, Resources.CoolerOff, 
                            tmaProc.UserPostTestCoolerOff,
                            InstrumentConfiguration.PostTestCoolerOff);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Reads the instrument type from AppDoc when AppDoc is an IResultsDoc.
        /// </summary>
        private InstrumentType GetInstrumentType()
        {
            var mercuryAppDoc = AppDoc as IResultsDoc;
            if (mercuryAppDoc != null)
            {
                var type = mercuryAppDoc.Instrument.InstrumentType;
                return type;
            }

            // Any other document falls back to type III.
            return InstrumentType.III;
        }
    }
}
