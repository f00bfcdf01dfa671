/*
 * Builds the printed text and the exported parameter lists for an SDT test by overriding hooks of
 * MercuryPrintHelper. All three overrides read the CurrentTest held by the base class and fill
 * their output only when that test is present and of the needed type. When it is not, they return
 * an empty string or an empty list rather than throwing. RetrieveSampleText writes fixed "label :
 * value" lines. The two Retrieve…Parameters methods add labelled entries to a
 * ParameterInformationList built with the caller's export modes.
 */
using System;
using System.Text;

using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.DataExportSchema;

using Prism.Ioc;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General;
using CalroVex.MercurySDTTestService;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public class MercurySdtPrintHelper : MercuryPrintHelper
    {
        #region Constructors

        public MercurySdtPrintHelper( IAppDoc appDoc )
            : base(appDoc)
        {
        }
        #endregion

        #region MercuryPrintHelper overrides

        /// <summary>
        /// Returns an empty string when there is no current test, so a print of an idle instrument
        /// shows no sample block.
        /// </summary>
        protected override string RetrieveSampleText()
        {
            StringBuilder sb = new StringBuilder();

            if (CurrentTest != null)
            {
                sb.AppendLine( String.Format( "{0} : {1}", Resources.SSamplePanNumber, CurrentTest.SamplePanNumber ));
                // The direct cast assumes any non-null CurrentTest implements ISdtTest; any other
                // test type makes this throw InvalidCastException.
                sb.AppendLine( String.Format( "{0} : {1}", Resources.ReferencePanNumber, ((ISdtTest)CurrentTest).ReferencePanNumber ) );
                sb.AppendLine( String.Format( "{0} : {1}", Resources.PanType, CurrentTest.SelectedPanType.UserDescription ));
                string userUnits;
                double sampleWeight;
                // The initial-weight line is written only when TryGetSampleWeight succeeds;
                // otherwise that line is left out rather than printed blank.
                if (TryGetSampleWeight(out sampleWeight, out userUnits))
                {
                    sb.AppendLine( String.Format( "{0} : {1} {2}", Resources.InitialWeight, userUnits, Resources.mg ) );
                }
                sb.AppendLine( String.Format( "{0} : {1}", Resources.Operator, CurrentTest.Operator ) );
                sb.AppendLine( String.Format( "{0} : {1}", Resources.project, CurrentTest.Project ) );
                sb.AppendLine( String.Format( "{0} : {1}", Resources.Notes, CurrentTest.Comments ) );
                sb.AppendLine( String.Format("{0} : {1}", Resources.FilePath, CurrentTest.AbsoluteFilePath));
            }

            return sb.ToString();
        }

        protected override IParameterInformationList RetrieveSampleParameters( ParameterInformationExportMode exportModes )
        {
            // The export modes are passed into the list here, so every entry added below follows
            // the caller's modes.
            ParameterInformationList pil = new ParameterInformationList(exportModes);
            
            SampleThermal sample = GetSample();
            ISdtTest theTest = CurrentTest as ISdtTest;
            // Both the SDT test and its sample are required; if either is missing, the empty list
            // is returned.
            if (theTest != null && sample != null)
            {
                // The last argument pairs each entry with an export-schema field; project and file
                // name pass null for it.
                AppendParameter( pil, Resources.SampleName, sample.Name, Sample.Name );

                AppendParameter( pil, Resources.SSamplePanNumber, CurrentTest.SamplePanNumber, Sample.PanNumber);
                AppendParameter( pil, Resources.ReferencePanNumber, theTest.ReferencePanNumber, InstrumentConfiguration.ReferencePanNumber); 
                AppendParameter( pil, Resources.SamplePanType, ((ITest)theTest).SamplePan.UserStringPanType, Sample.PanType);
                AppendParameter( pil, Resources.ReferencePanType, ((ITest)theTest).SamplePan.UserStringPanType, InstrumentConfiguration.ReferencePanType);

                string userUnits;
                double sampleWeight;
                if (TryGetSampleWeight(out sampleWeight, out userUnits))
                {
                    AppendParameter( pil, Resources.SampleMass, sampleWeight, userUnits, Resources.mg, 
                                     Sample.Mass);
                }

                // Operator, project and notes come from the SampleThermal here, while
                // RetrieveSampleText reads them from CurrentTest.
                AppendParameter( pil, Resources.Operator, sample.Operator, Operator.Name);
                AppendParameter( pil, Resources.project, sample.Project, null );
                AppendParameter( pil, Resources.Notes, sample.Notes, Sample.Notes);
                AppendParameter( pil, Resources.FileName, CurrentTest.AbsoluteFilePath, null );
            }
            return pil;
        }

        protected override IParameterInformationList RetrieveAdvancedProcedureParameters( ParameterInformationExportMode exportModes )
        {
            ParameterInformationList pil = new ParameterInformationList(exportModes);

            ISdtTest theTest = CurrentTest as ISdtTest;

            if ( theTest != null )
            {
                // A procedure that is not an ISdtProcedure yields an empty list, just as a non-SDT
                // test does.
                ISdtProcedure proc = theTest.Procedure as ISdtProcedure;
                if (proc != null)
                {
                    // The flag is negated so the label reads positively: SkipWeightStabilization
                    // true is listed as false.
                    AppendParameter( pil, Resources.StartExperimentAfterWeightStabilization, !theTest.SkipWeightStabilization,
                                     InstrumentConfiguration.StartExperimentAfterWeightStabilization );
                    AppendParameter( pil, Resources.EnableAirCool, proc.AirCoolEnable, InstrumentConfiguration.EnableAirCool);
                    // The cool-until temperature is listed only when air cooling is on, since it
                    // means nothing otherwise.
                    if (proc.AirCoolEnable)
                    {
                        var p = proc.CoolUntilTemperature;
                        // Both the numeric DoubleValue and the raw Value are passed, labelled with
                        // the procedure's own temperature units.
                        AppendParameter( pil, Resources.AirCoolUntilTemperatureIsBelow, p.DoubleValue, p.Value,
                                         proc.TemperatureUnits, InstrumentConfiguration.AirCoolUntilTemperatureIsBelow);
                    }
                    var p2 = proc.EndOfTestDelay;
                    AppendParameter( pil, Resources.EndOfTestDelay, p2.DoubleValue, p2.Value, Resources.minutes, 
                                     InstrumentConfiguration.EndOfTestDelay);
                    bool useRunBasedCalibrations = ((ITest)theTest).UseRunBasedCalibrations;
                    // Negated the same way: with run-based calibrations in use, "use default
                    // calibrations" is listed as false.
                    AppendParameter( pil, Resources.UseDefaultCalibrations, !useRunBasedCalibrations, 
                                     InstrumentConfiguration.UseDefaultCalibrations);
                }
            }
            return pil;
        }

        #endregion
    }
}
