/*
 * Builds three calibration procedure templates on top of TMACmdSetProcedureAction. Each full
 * constructor first adds temperature segments with Add, in the order they are to run, and then
 * appends signal ids to SignalSection. Each parameterless constructor chains to the full one with
 * fixed defaults. Every template reports IsCalibration as true and returns its own
 * MercuryProcedureType from TemplateType.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TMACTECalibrationProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are ramp rate 5, lower 25 and upper 300, so the template equilibrates at 25
        /// and then ramps at 5 per minute to 300.
        /// </summary>
        public TMACTECalibrationProcedure() : this(5f, 25f, 300f)
        {
        }

        public TMACTECalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            // The equilibrate segment is added before the ramp, so the ramp starts from the lower
            // temperature.
            Add(new MercuryEquilibrateSegment {EquilibrateTemperature = lowerTemperature});
            Add(new MercuryRampSegment {DegreesPerMinute = rampRate, FinalTemperature = upperTemperature});

            // Ids 1, 7, 106, 38 and 70 are also in TmaSignalLists.FundamentalList; only the final
            // id differs from TMATempCalibrationProcedure's list.
            SignalSection.Add(1);
            SignalSection.Add(7);
            SignalSection.Add(106);
            SignalSection.Add(38);
            SignalSection.Add(70);
            SignalSection.Add(174);
        }

        /// <summary>
        /// True here, while every standard procedure template returns false.
        /// </summary>
        public override bool IsCalibration
        {
            get { return true; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTmaCTECalibrationProcedure; }
        }
    }

    /// <summary>
    /// Silences analyzer rule CA1720 for the "TMA" identifier; it has no effect at run time.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "TMA", Justification = "IDsShould Be Like FOO")]
    public class TMAMTMACTECalibrationProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are ramp 5 from 25 to 300, with modulation amplitude 10 and period 60.
        /// </summary>
        public TMAMTMACTECalibrationProcedure() : this(5f, 25f, 300f, 10f, 60f)
        {
        }

        public TMAMTMACTECalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature, float modulationAmplitude, float modulationPeriod)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            // The modulation segment is added between equilibrate and ramp, so it comes before the
            // ramp in the segment list.
            Add(new MercuryModulateTemperatureSegment { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });

            // Ids 85 and 107 are also members of TmaSignalLists.ModulatedBasic.
            SignalSection.Add(159);
            SignalSection.Add(85);
            SignalSection.Add(107);
        }

        public override bool IsCalibration
        {
            get { return true; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTmaMTMACTECalibrationProcedure; }
        }
    }

    public class TMATempCalibrationProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults ramp at 5 from 105 to 185, a narrower window than the CTE template's 25 to
        /// 300.
        /// </summary>
        public TMATempCalibrationProcedure() : this(5f, 105f, 185f)
        {
        }

        public TMATempCalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment {EquilibrateTemperature = lowerTemperature});
            Add(new MercuryRampSegment {DegreesPerMinute = rampRate, FinalTemperature = upperTemperature});

            // Same ids in the same order as TMACTECalibrationProcedure, except that the last is 6
            // rather than 174.
            SignalSection.Add(1);
            SignalSection.Add(7);
            SignalSection.Add(106);
            SignalSection.Add(38);
            SignalSection.Add(70);
            SignalSection.Add(6);
        }

        public override bool IsCalibration
        {
            get { return true; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.MercuryTmaTempCalibrationProcedure; }
        }
    }
}
