/*
 * Adapts a Mercury results file to TMA instruments: the constructor marks the instrument type, and
 * the metadata adds a procedure GUID and probe type when the procedure's setup section is TMA
 * data. The signals and test services are looked up lazily from the document's instrument and
 * cached. Building the test service reads SignalsService, so the signals service is resolved
 * first. TMA-specific procedure commands and segment factories are also supplied.
 */
using System.Collections.Generic;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma;
using CalroVex.ThermalCommon;
using CalroVex.TmaTestService;

namespace CalroVex.InstrumentTriosTma
{
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        /// <summary>
        /// Set only after a successful lookup, so a null result is retried on the next access.
        /// </summary>
        private ISignalsService _signalsService;

        private ITestService _testService;

        protected override short ObjectTypeId => 13816;

        public override Dictionary<string, string> Metadata
        {
            get
            {
                // Extends the base dictionary; if the procedure or its TMA setup section is
                // missing, the base metadata comes back unchanged.
                Dictionary<string, string> metadata = base.Metadata;
                IMercuryProcedure instrumentLayerProcedure = base.InstrumentLayerProcedure;
                if (instrumentLayerProcedure == null)
                {
                    return metadata;
                }

                TMASetupSectionData setupSection = instrumentLayerProcedure.SetupSection as TMASetupSectionData;
                if (setupSection == null)
                {
                    return metadata;
                }

                metadata["procedureGUID"] = setupSection.ProcedureID.ToString();
                // The stored int is cast to ProbeTypeEnum and saved by name; a value with no
                // matching member appears as its digits.
                metadata["probe"] = ((ProbeTypeEnum)base.ScalarPool.MainBucket[ThermalScalarIds.ProbeType].GetInt()).ToString();
                return metadata;
            }
        }

        public ResultsFileMercuryTMA()
        {
            // Set in the constructor so base-class code reads TMA from the start.
            base.InstrumentType = InstrumentType.TMA;
        }

        public override ISignalsService SignalsService
        {
            get
            {
                if (_signalsService != null)
                {
                    return _signalsService;
                }

                if (base.Doc == null)
                {
                    return null;
                }

                // Any instrument that is not a TriosMercuryCommonInstrument yields null and leaves
                // the cache empty.
                TriosMercuryCommonInstrument triosMercuryCommonInstrument = ((IHasInstrument)base.Doc).Instrument as TriosMercuryCommonInstrument;
                if (triosMercuryCommonInstrument == null)
                {
                    return null;
                }

                _signalsService = triosMercuryCommonInstrument.TheSignalsService;
                return _signalsService;
            }
        }

        public override ITestService TestService
        {
            get
            {
                // Checked before the cache, so a cached service is not handed out during disposal.
                if (_isDisposing)
                {
                    return null;
                }

                if (_testService != null)
                {
                    return _testService;
                }

                if (base.Doc == null)
                {
                    return null;
                }

                TriosMercuryCommonInstrument triosMercuryCommonInstrument = ((IHasInstrument)base.Doc).Instrument as TriosMercuryCommonInstrument;
                // Passing SignalsService resolves and caches the signals service if no earlier
                // call did.
                _testService = new TmaTestService.TmaTestService(triosMercuryCommonInstrument.TheUnitsService, triosMercuryCommonInstrument.TheMercuryInstrument, triosMercuryCommonInstrument.TheApplicationService, triosMercuryCommonInstrument.TheNotificationService, SignalsService);
                // The instrument is assigned as plugin delegate before the service is first
                // returned.
                _testService.TriosPluginDelegate = triosMercuryCommonInstrument;
                return _testService;
            }
        }

        public override MercuryProcedure GetDerivedSetProcedureCommand()
        {
            // Each call creates a new command instance.
            return new TMACmdSetProcedureAction();
        }

        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            // Returns the shared singleton factory, not a new one.
            return TMAInstrumentItemSegmentFactory.Instance;
        }
    }
}
