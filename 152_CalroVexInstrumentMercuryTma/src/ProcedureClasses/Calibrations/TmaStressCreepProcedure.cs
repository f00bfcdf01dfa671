/*
 * Builds a preset stress creep procedure with the same four segments, in the same order, as the
 * force creep: a data on/off switch, an equilibrate step, a second data on/off switch, and a
 * displace-and-recover step. It then sets a setup method parameter and adds twelve signal ids. The
 * parameterless constructor passes fixed defaults to the full one. The segment and signal lists
 * match the force creep line for line, and only TemplateType differs.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaStressCreepProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are data Off, equilibrate at 50, data On, displace time 10 and recover time
        /// 20, the same values the force creep default uses.
        /// </summary>
        public TmaStressCreepProcedure() // default constructor has to exist for use with the procedure template
            : this(OnOffEnum.Off, 50.0f, OnOffEnum.On, 10.0f, 20.0f)
        {
        }

        public TmaStressCreepProcedure(OnOffEnum onOff, float equilibrateTemp, OnOffEnum onOff1, float displaceTime, float recoverTime)
        {
            this.Add(new MercuryDataOnOffSegment() { OnOff = onOff });
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });
            this.Add(new MercuryDataOnOffSegment() { OnOff = onOff1 });
            // The next line needs SetupSection to be a TMASetupSectionData, because the as cast
            // yields null for any other type and assigning 0.05 would then throw.
            this.Add(new TMADisplaceRecover() { DisplaceTime = displaceTime, RecoverTime = recoverTime });
            (this.SetupSection as TMASetupSectionData).MethodParameter = 0.05f;

            this.SignalSection.Add(SignalNameId.TimeIdAligned);
            this.SignalSection.Add(SignalNameId.HeatFlowSignalIdWPIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.DilatometerSampleTempSignalIdIUnAligned);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalIdUnAligned);
            this.SignalSection.Add(SignalNameId.DilationSampleTempDcMercUnAligned);
            this.SignalSection.Add(SignalNameId.DimensionNormalizedChangeSignalIdIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.LengthChangeSignalId);
            this.SignalSection.Add(SignalNameId.UnStressSignalId);
            this.SignalSection.Add(SignalNameId.UnStrainSignalId);
            this.SignalSection.Add(SignalNameId.SampleLengthSignalId);
            this.SignalSection.Add(SignalNameId.SampleDimensionSignalIdIndepUpdated);
            this.SignalSection.Add(SignalNameId.SampleTemperatureWpIndep);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.TmaStressCreep; }
        }
    }
}
