/*
 * Defines the standard, non-calibration TMA procedure templates, each a TMACmdSetProcedureAction
 * whose constructor adds segments with Add in run order. The motion tests turn data off, queue
 * furnace and probe moves, and end with a MercuryRepeatSegment that has RepeatIndex 1 and a count
 * that defaults to 24. The modulated ramp and static drift templates instead add temperature or
 * force segments followed by signal ids. TmaStandardCustomProcedure adds nothing of its own. Every
 * class returns false from IsCalibration and its own MercuryProcedureType from TemplateType.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Standard
{
    public class TmaAllMotionProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The default is 24 repetitions, the same as in the other motion tests.
        /// </summary>
        public TmaAllMotionProcedure() : this(24)
        {
        }

        /// <summary>
        /// Because count is a uint, negative values cannot be passed; any value, zero included,
        /// goes unchanged into the repeat segment.
        /// </summary>
        public TmaAllMotionProcedure(uint count)
        {
            // Data is switched off before the moves, and no SignalSection ids are added for this
            // motion test.
            Add(new MercuryDataOnOffSegment {OnOff = OnOffEnum.Off});
            Add(new TMAOpenFurnaceSegment());
            // Two ups and then two downs, the same probe sequence as TmaProbeShuttleProcedure,
            // here wrapped in a furnace open and close.
            Add(new TMAProbeUp());
            Add(new TMAProbeUp());
            Add(new TMAProbeDown());
            Add(new TMAProbeDown());
            Add(new TMACloseFurnace());
            // The repeat segment is added last, after every move. It uses RepeatIndex 1 like the
            // other motion tests and passes count through.
            Add(new MercuryRepeatSegment {RepeatIndex = 1, Count = count});
        }

        /// <summary>
        /// False, which keeps this template apart from the calibration templates.
        /// </summary>
        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTestAllAxesProcedure; }
        }
    }

    public class TmaFurnaceMotionProcedure : TMACmdSetProcedureAction
    {
        public TmaFurnaceMotionProcedure() : this(24)
        {
        }

        public TmaFurnaceMotionProcedure(uint count)
        {
            Add(new MercuryDataOnOffSegment {OnOff = OnOffEnum.Off});
            // A jump to 0.0 comes before the furnace opens. It is the only temperature segment in
            // the motion tests.
            Add(new MercuryJumpSegment {JumpTemperature = 0.0f});
            Add(new TMAOpenFurnaceSegment());
            Add(new TMACloseFurnace());
            Add(new MercuryRepeatSegment {RepeatIndex = 1, Count = count});
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTestOpenCloseProcedure; }
        }
    }

    public class TmaModulatedTempRamp : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are start 50, amplitude 5, period 300, ramp rate 5 and upper 300. The
        /// parameter order differs from TMAMTMACTECalibrationProcedure: here startTemp is first and
        /// rampRate is fourth.
        /// </summary>
        public TmaModulatedTempRamp() : this(50f, 5f, 300f, 5f, 300f)
        {
        }

        public TmaModulatedTempRamp(float startTemp, float amplitude, float period, float rampRate, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment {EquilibrateTemperature = startTemp});
            // As in the modulated calibration, modulation is added between equilibrate and ramp.
            Add(new MercuryModulateTemperatureSegment {ModulationAmplitude = amplitude, ModulationPeriod = period});
            Add(new MercuryRampSegment {DegreesPerMinute = rampRate, FinalTemperature = upperTemperature});

            // Twelve ids are added. The first five match the CTE calibration template, 85 through
            // 182 equal TmaSignalLists.ModulatedBasic in order, and 161 and 162 are the first two
            // of ModulatedExtended.
            SignalSection.Add(1);
            SignalSection.Add(7);
            SignalSection.Add(106);
            SignalSection.Add(38);
            SignalSection.Add(70);
            SignalSection.Add(85);
            SignalSection.Add(95);
            SignalSection.Add(107);
            SignalSection.Add(147);
            SignalSection.Add(182);
            SignalSection.Add(161);
            SignalSection.Add(162);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTMAModulatedTempRamp; }
        }
    }

    public class TmaProbeMotionProcedure : TMACmdSetProcedureAction
    {
        public TmaProbeMotionProcedure() : this(24)
        {
        }

        public TmaProbeMotionProcedure(uint count)
        {
            // One up and one down per cycle, whereas TmaProbeShuttleProcedure does two of each.
            Add(new MercuryDataOnOffSegment {OnOff = OnOffEnum.Off});
            Add(new TMAProbeUp());
            Add(new TMAProbeDown());
            Add(new MercuryRepeatSegment {RepeatIndex = 1, Count = count});
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTestProbeMotionProcedure; }
        }
    }

    public class TmaProbeShuttleProcedure : TMACmdSetProcedureAction
    {
        public TmaProbeShuttleProcedure() : this(24)
        {
        }

        public TmaProbeShuttleProcedure(uint count)
        {
            Add(new MercuryDataOnOffSegment {OnOff = OnOffEnum.Off});
            Add(new TMAProbeUp());
            Add(new TMAProbeUp());
            Add(new TMAProbeDown());
            Add(new TMAProbeDown());
            Add(new MercuryRepeatSegment {RepeatIndex = 1, Count = count});
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTestProbeShuttleProcedure; }
        }
    }

    /// <summary>
    /// Declares no constructor and adds no segments or signal ids, so its content comes only from
    /// the base class or from later Add calls.
    /// </summary>
    public class TmaStandardCustomProcedure : TMACmdSetProcedureAction
    {
        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTmaStandardCustomProcedure; }
        }
    }

    public class TmaStaticDriftProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are sample interval 185, with pre-load force, stress rate and final stress
        /// each 1.0.
        /// </summary>
        public TmaStaticDriftProcedure() : this(185.0f, 1.0f, 1.0f, 1.0f)
        {
        }

        public TmaStaticDriftProcedure(float sampleInterval, float preLoadForce, float stressRate, float finalStress)
        {
            // The sample interval is set first, before the force segment.
            Add(new MercurySampleIntervalSegment {Interval = sampleInterval});
            Add(new TMAForce { Force = preLoadForce });
            Add(new TMACloseFurnace());
            Add(new TMACloseFurnace());

            // Ids 42 and 45 are the members of TmaSignalLists.FundamentalEMList, in reverse order.
            SignalSection.Add(7);
            SignalSection.Add(40);
            SignalSection.Add(97);
            SignalSection.Add(70);
            SignalSection.Add(42);
            SignalSection.Add(45);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTmaStaticDrift; }
        }
    }
}
