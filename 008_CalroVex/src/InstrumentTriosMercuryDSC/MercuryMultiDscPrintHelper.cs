/*
 * Builds the sample section of the printed or exported parameter list for a three-position DSC
 * test. RetrieveSampleParameters reads the current X3Sample and test and emits a Sample collection
 * with one element each for positions A, B and C. After the collection it adds entries for the
 * reference pan, pan type, operator, project, notes and file path.
 * CheckIfShouldIncludeSampleForExport decides whether each position is flagged as ignored. It
 * combines the sample's use flag with an optional sensor location, read from the results scalar
 * pool, that marks a split file.
 */
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Sample = CalroVex.Common.DataExportSchema.Sample;


namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class MercuryMultiDscPrintHelper : MercuryDscPrintHelper
    {
        public MercuryMultiDscPrintHelper(IAppDoc appDoc) : base(appDoc) { }


        /// <summary>
        /// Returns an empty list built with the given export modes when there is no current test or
        /// when the sample is not an X3Sample. The as-cast yields null rather than throwing for
        /// other sample types.
        /// </summary>
        protected override IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes)
        {
            IParameterInformationList parameterList = new ParameterInformationList(exportModes);

            X3Sample sample = GetSample() as X3Sample;

            if (CurrentTest != null && sample != null)
            {
                parameterList.Add(ParameterInformation.CreateCollectionStart(Experiment.Sample));
                // splitFileSensorLocation stays null unless the main scalar bucket holds a
                // multi-sample file sensor location other than Invalid. Null singles out no
                // position, so each position falls back to its own use flag.
                int? splitFileSensorLocation;
                var scalarBucket = ((IResultsDoc)AppDoc).Results.ScalarPool.MainBucket;
                if (scalarBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
                {
                    splitFileSensorLocation = scalarBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt();
                    if (splitFileSensorLocation == (int)SampleLocationEnum.Invalid)
                    {
                        splitFileSensorLocation = null;
                    }
                }
                else
                {
                    splitFileSensorLocation = null;
                }

                // Each CollectionElementStart opens one sample entry. The three entries carry
                // fixed indices 0, 1 and 2 for A, B and C, and the single CollectionEnd after C
                // closes them together.
                parameterList.Add(ParameterInformation.CreateCollectionElementStart());
                // The ignore flag is the negation of the include check. A position is ignored when
                // its use flag is false or when the file belongs to another sensor location.
                parameterList.Add(ParameterInformation.CreateBool(!CheckIfShouldIncludeSampleForExport(sample.UseSampleA, SampleLocationEnum.A, splitFileSensorLocation), Sample.IgnoreThisSample));
                parameterList.Add(ParameterInformation.CreateInt32(0, Sample.SampleIndex));
                this.AppendParameter(parameterList, Resources.SampleAName, sample.Name, Sample.Name);
                this.AppendParameter(parameterList, Resources.SampleA + " " + Resources.PanNumber, sample.SamplePanNumber, Sample.PanNumber);
                // Masses are multiplied by 1e6 to match the mg unit passed with them; for example,
                // a stored 5e-6 is shown as 5.
                this.AppendParameter(parameterList, Resources.SampleA + " " + Resources.SampleMass, sample.SampleSize * 1e6, Resources.mg, Sample.Mass);
                this.AppendParameter(parameterList, Resources.SampleA + " " + Resources.SamplePanMass, sample.SamplePanMass * 1e6, Resources.mg, Sample.PanMass);
                parameterList.Add(ParameterInformation.CreateCollectionElementStart());
                parameterList.Add(ParameterInformation.CreateBool(!CheckIfShouldIncludeSampleForExport(sample.UseSampleB, SampleLocationEnum.B, splitFileSensorLocation), Sample.IgnoreThisSample));
                parameterList.Add(ParameterInformation.CreateInt32(1, Sample.SampleIndex));
                this.AppendParameter(parameterList, Resources.SampleBName, sample.BName, Sample.Name);
                this.AppendParameter(parameterList, Resources.SampleB + " " + Resources.PanNumber, sample.SampleBPanNumber, Sample.PanNumber);
                this.AppendParameter(parameterList, Resources.SampleB + " " + Resources.SampleMass, sample.SampleBSize * 1e6, Resources.mg, Sample.Mass);
                this.AppendParameter(parameterList, Resources.SampleB + " " + Resources.SamplePanMass, sample.SampleBPanMass * 1e6, Resources.mg, Sample.PanMass);
                parameterList.Add(ParameterInformation.CreateCollectionElementStart());
                parameterList.Add(ParameterInformation.CreateBool(!CheckIfShouldIncludeSampleForExport(sample.UseSampleC, SampleLocationEnum.C, splitFileSensorLocation), Sample.IgnoreThisSample));
                parameterList.Add(ParameterInformation.CreateInt32(2, Sample.SampleIndex));
                this.AppendParameter(parameterList, Resources.SampleCName, sample.CName, Sample.Name);
                this.AppendParameter(parameterList, Resources.SampleC + " " + Resources.PanNumber, sample.SampleCPanNumber, Sample.PanNumber);
                this.AppendParameter(parameterList, Resources.SampleC + " " + Resources.SampleMass, sample.SampleCSize * 1e6, Resources.mg, Sample.Mass);
                this.AppendParameter(parameterList, Resources.SampleC + " " + Resources.SamplePanMass, sample.SampleCPanMass * 1e6, Resources.mg, Sample.PanMass);

                parameterList.Add(ParameterInformation.CreateCollectionEnd(Experiment.Sample));

                // This direct cast throws InvalidCastException if the current test does not
                // implement IDscTest, unlike the as-cast used for the sample.
                IDscTest tempTest = (IDscTest)CurrentTest;

                this.AppendParameter(parameterList, Resources.ReferencePanNumber, tempTest.ReferencePanNumber, InstrumentConfiguration.ReferencePanNumber);
                var refPan = tempTest.ReferencePan;
                IValidatableProperty temp = refPan.SampleMass;
                // This overload receives both the numeric DoubleValue and the raw Value of the
                // validatable reference mass.
                this.AppendParameter(parameterList, Resources.ReferenceSize,
                    temp.DoubleValue, temp.Value, Resources.mg, InstrumentConfiguration.ReferenceSampleMass);
                temp = refPan.PanMass;
                this.AppendParameter(parameterList, Resources.ReferencePanMass,
                    temp.DoubleValue, temp.Value, Resources.mg, InstrumentConfiguration.ReferencePanMass);
                this.AppendParameter(parameterList, Resources.PanType, CurrentTest.SelectedPanType.UserDescription, Sample.PanType);
                this.AppendParameter(parameterList, Resources.Operator, sample.Operator, Operator.Name);
                // Project and file name are passed with a null export key, unlike the other
                // entries.
                this.AppendParameter(parameterList, Resources.project, sample.Project, null);
                this.AppendParameter(parameterList, Resources.Notes, sample.Notes, Sample.Notes);
                this.AppendParameter(parameterList, Resources.FileName, CurrentTest.AbsoluteFilePath, null);
            }

            return parameterList;
        }

        /// <summary>
        /// Returns true only when the sample is enabled in the procedure and either no split-file
        /// location is known or the location equals this position. For example, with location B
        /// stored, A and C return false even if enabled, while B returns its own use flag.
        /// </summary>
        private static bool CheckIfShouldIncludeSampleForExport(bool sampleIncludedInProcedure, SampleLocationEnum targetSensorLocation, int? splitFileSensorLocation)
        {
            return (sampleIncludedInProcedure && (splitFileSensorLocation == null || splitFileSensorLocation == (int)targetSensorLocation));
        }
    }
}
