/*
 * Supplies the SDT-specific parts of a Mercury results file on top of the shared
 * ResultsFileMercury base. Metadata adds the procedure GUID and reference pan number to the base
 * entries. The signals and test services are resolved from the document's instrument the first
 * time they are requested, then cached in the two fields. Summary scalars are copied from the
 * thermal sample, and the SDT procedure command and segment factory are returned for the base
 * class to use.
 */
using System.Collections.Generic;
using CalroVex.AppCommonContainer;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public partial class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
	{
        #region Members
        ISignalsService _signalsService = null;
        ITestService _testService = null;
        #endregion

        #region Properties

        protected override short ObjectTypeId
        {
            get { return 13808; }
        }

		public override Dictionary<string, string> Metadata
		{
			get
			{
				// Each early return keeps whatever the base produced, so procedureGUID appears
				// only when an SDT setup section exists, and referencepannumber only when a test
				// object also exists.
				Dictionary<string, string> returnValue = base.Metadata;

				IMercuryProcedure mercProc = InstrumentLayerProcedure;
				if (mercProc == null)
					return returnValue;

				SDTSetupSectionData setupSection = mercProc.SetupSection as SDTSetupSectionData;
				if (setupSection == null)
					return returnValue;

				returnValue["procedureGUID"] = setupSection.ProcedureID.ToString();

				ISdtTest testObject = (ISdtTest)TestObject;
				if (testObject == null)
					return returnValue;

				returnValue["referencepannumber"] = testObject.ReferencePanNumber.ToString();

				return returnValue;
			}
		}

		public ResultsFileMercurySDT()
		{
			InstrumentType = InstrumentType.SDT;
        }

        public override ISignalsService SignalsService
        {
            get
            {
                // Only a non-null service is cached, so a call made before Doc or its instrument
                // is available returns null and a later call tries again.
                if (_signalsService != null)
                {
                    return _signalsService;
                }

                if (Doc == null)
                    return null;

                var instrument = Doc.Instrument as TriosMercuryCommonInstrument;
                if (instrument == null)
                    return null;

                _signalsService = instrument.TheSignalsService;

                return _signalsService;
            }
        }

        public override ITestService TestService
        {
            get
            {
                // While disposing, this returns null even if a service is already cached, so no
                // new test service is built and handed out during teardown.
                if (_isDisposing)
                    return null;

                if (_testService != null)
                {
                    return _testService;
                }

                if (Doc == null)
                    return null;

                var mercuryInstrument = Doc.Instrument as TriosMercuryCommonInstrument;
                // Reading SignalsService here also resolves and caches the signals service, so
                // both services come from the same instrument.
                _testService = new SdtTestService(mercuryInstrument.TheUnitsService, mercuryInstrument.TheMercuryInstrument, mercuryInstrument.TheApplicationService, mercuryInstrument.TheNotificationService, SignalsService);
                _testService.TriosPluginDelegate = mercuryInstrument;
                return _testService;
            }
        }
        #endregion

		#region Overrides

		/// <summary>
		/// Each value is read from Sample cast to SampleThermal, so Sample must be of that type
		/// whenever summary scalars are set.
		/// </summary>
		protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
		{
			// this is broken into seperate statements to make them easier to debug.
			summaryScalars[ScalarIds.ThermalPanType].SetValue(((SampleThermal)Sample).PanType);
			summaryScalars[ScalarIds.ThermalSamplePanNumber].SetValue(((SampleThermal)Sample).SamplePanNumber);
			summaryScalars[ScalarIds.ThermalSampleSize].SetValue(((SampleThermal)Sample).SampleSize);
			summaryScalars[ScalarIds.ThermalReferencePanMass].SetValue(((SampleThermal)Sample).ReferencePanMass);
			summaryScalars[ScalarIds.ThermalReferencePanNumber].SetValue(((SampleThermal)Sample).ReferencePanNumber);
			summaryScalars[ScalarIds.ThermalSamplePanMass].SetValue(((SampleThermal)Sample).SamplePanMass);
		}

		/// <summary>
		/// Returns a new SDT set-procedure action on each call rather than a shared one.
		/// </summary>
		public override MercuryProcedure GetDerivedSetProcedureCommand()
		{
			return new SDTCmdSetProcedureAction();
		}

		/// <summary>
		/// Unlike the procedure command, the segment factory is a single shared instance.
		/// </summary>
		public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
		{
			return SDTInstrumentItemSegmentFactory.Instance;
		}
		#endregion
	}
}
