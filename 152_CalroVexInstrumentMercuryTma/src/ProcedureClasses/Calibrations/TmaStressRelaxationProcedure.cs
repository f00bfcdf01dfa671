/*
 * Builds a preset stress relaxation procedure with the same four segments as the creep procedures:
 * a data on/off switch, an equilibrate step, a second switch, and a displace-and-recover step. It
 * then sets a setup method parameter and adds twelve signal ids. The parameterless constructor
 * passes fixed defaults to the full one. The method parameter and the last three signal ids are
 * what set this procedure apart from the creep ones, along with its TemplateType.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaStressRelaxationProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are data Off, equilibrate at 50, data On, displace time 10 and recover time
        /// 20.
        /// </summary>
        public TmaStressRelaxationProcedure() // default constructor has to exist for use with the procedure template
            : this(OnOffEnum.Off, 50.0f, OnOffEnum.On, 10.0f, 20.0f)
        {
        }

        public TmaStressRelaxationProcedure(OnOffEnum onOff, float equilibrateTemp, OnOffEnum onOff1, float displaceTime, float recoverTime)
        {
            this.Add(new MercuryDataOnOffSegment() { OnOff = onOff });
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });
            this.Add(new MercuryDataOnOffSegment() { OnOff = onOff1 });
            // The next line sets MethodParameter to 1 rather than the 0.05 the creep procedures
            // use. It needs SetupSection to be a TMASetupSectionData, because the as cast yields
            // null otherwise and the assignment would throw.
            this.Add(new TMADisplaceRecover() { DisplaceTime = displaceTime, RecoverTime = recoverTime });
            (this.SetupSection as TMASetupSectionData).MethodParameter = 1f;

            this.SignalSection.Add(SignalNameId.TimeIdAligned);
            this.SignalSection.Add(SignalNameId.HeatFlowSignalIdWPIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.DilatometerSampleTempSignalIdIUnAligned);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalIdUnAligned);
            this.SignalSection.Add(SignalNameId.DilationSampleTempDcMercUnAligned);
            this.SignalSection.Add(SignalNameId.DimensionNormalizedChangeSignalIdIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.LengthChangeSignalId);
            this.SignalSection.Add(SignalNameId.UnStressSignalId);
            this.SignalSection.Add(SignalNameId.UnStrainSignalId);
            // The final three ids differ from the creep list: sample temperature, expansion force
            // and sample length change replace sample length and sample dimension.
            this.SignalSection.Add(SignalNameId.SampleTemperatureWpIndep);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalId);
            this.SignalSection.Add(SignalNameId.SampleLengthChangeSignalId);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.TmaStressRelaxation; }
        }
    }
}
