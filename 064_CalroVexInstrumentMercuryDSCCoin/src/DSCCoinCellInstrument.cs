/*
 * Adapts the base DSC instrument to a coin-cell variant: it reports a coin-cell default pan,
 * offers a four-entry pan list, and builds its own procedures for some procedure types. The two
 * ramp procedures and the coin-cell isothermal procedure get their upper temperature from the
 * coin-cell template helper and receive basic signals. Calibration and manufacturing baseline
 * procedures use cooler-adjusted limits and the base default signals. Every other type goes to the
 * base class.
 */
namespace CalroVex.InstrumentMercuryDSCCoinCell
{
    using System.Collections.Generic;

    using CalroVex.InstrumentMercuryDSC;
    using CalroVex.InstrumentMercuryDsc.ProcedureClasses;
    using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Mfg;
    using CalroVex.InstrumentSupportComms;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations;

    public class DSCCoinCellInstrument : DSCInstrument
    {
        public override MercuryPanType GetDefaultPanType()
        {
            // A new pan type object is created on every call, so the returned value is never the
            // instance held in PanTypesList.
            return new MercuryPanType(MercuryPanTypesEnum.COINCELL);
        }

        public DSCCoinCellInstrument(IMercuryCommsEx comms)
            : base(comms)
        {
        }

        public DSCCoinCellInstrument() : base()
        {
        }
        
        public override List<MercuryPanType> PanTypesList
        {
            get
            {
                // Built on first read and cached in the inherited field. Later reads return the
                // same list instance, so any change a caller makes to it is seen by every later
                // reader.
                if (_panTypeList == null)
                {
                    _panTypeList = new List<MercuryPanType>
                    {
                        new MercuryPanType(MercuryPanTypesEnum.STD_ALUMINUM),
                        new MercuryPanType(MercuryPanTypesEnum.HERMETIC),
                        new MercuryPanType(MercuryPanTypesEnum.HIGHPRESSURE),
                        new MercuryPanType(MercuryPanTypesEnum.COINCELL)
                    };
                }

                return _panTypeList;
            }
        }

        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            switch (type)
            {
                case MercuryProcedureType.TemperatureRamp:
                    {
                        // The helper combines the caller's upper limit with the instrument Limits
                        // to pick the upper temperature. The other constructor arguments are fixed
                        // literals.
                        float upperTemp = CoinCellTemplateHighTemperature.ResolveDefaultHighC(upperLimitC, Limits);
                        var result = new DSCTemperatureRampProcedure(30f, 1f, upperTemp, false);
                        AttachBasicSignals(result);
                        return result;
                    }

                case MercuryProcedureType.IsothermalToRamp:
                    {
                        float upperTemp = CoinCellTemplateHighTemperature.ResolveDefaultHighC(upperLimitC, Limits);
                        var result = new DSCIsothermalToRampProcedure(30f, 300f, 1f, upperTemp, false);
                        AttachBasicSignals(result);
                        return result;
                    }
                case MercuryProcedureType.IsothermalCoinCell:
                    {
                        // This uses the same resolved upper temperature as the two ramp cases, so
                        // all three follow any change to the helper.
                        float upperTemp = CoinCellTemplateHighTemperature.ResolveDefaultHighC(upperLimitC, Limits);
                        var result = new DSCIsothermalProcedure(30f, upperTemp, false);
                        AttachBasicSignals(result);
                        return result;
                    }
                case MercuryProcedureType.CalibrationT1:
                    {
                        float highTemp;
                        float lowTemp;

                        // Fills highTemp and lowTemp from the caller's limits. The constructor
                        // then takes them as adjacent arguments, high before low.
                        GetCoolerAdjustedProcedureLimits(upperLimitC, lowerLimitC, out highTemp, out lowTemp);

                        var attachedProc = new DSCT1CalibrationProcedure(this,
                                                        2f,
                                                        highTemp,
                                                        lowTemp,
                                                        1f,
                                                        false);

                        base.AttachDefaultProcedureSignals(attachedProc);

                        return attachedProc;
                    }

                // Both calibration types share this branch and produce the same
                // DSCTempCalibrationProcedure.
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.InstrumentT4Calibration:
                    {
                        float highTemp;
                        float lowTemp;

                        GetCoolerAdjustedProcedureLimits(upperLimitC, lowerLimitC, out highTemp, out lowTemp);

                        var proc = new DSCTempCalibrationProcedure(2f,
                                                                                     highTemp,
                                                                                     lowTemp,
                                                                                     false);

                        base.AttachDefaultProcedureSignals(proc);

                        return proc;
                    }

                case MercuryProcedureType.MfgBaselineCycle:
                    {
                        float lowTemp;
                        float highTemp;

                        GetCoolerAdjustedProcedureLimits(upperLimitC, lowerLimitC, out highTemp, out lowTemp);

                        // Watch the argument order: the high temperature comes first and the low
                        // temperature fourth, with literals between them.
                        var proc = new DSCMfgBaselineStandardProcedure(highTemp,
                                                                       5f,
                                                                       2f,
                                                                       lowTemp,
                                                                       false);

                        base.AttachDefaultProcedureSignals(proc);

                        return proc;
                    }
                default:
                    // Types not handled above reach the base implementation with the original,
                    // unadjusted limits.
                    return base.GetProcedureOfType(type, upperLimitC, lowerLimitC);
            }
        }

        private void AttachBasicSignals(IMercuryProcedure procedure)
        {
            // Without a Cortex, the procedure is returned without basic signals instead of
            // failing. A null procedure is ignored in the same way.
            if (procedure == null || Cortex == null)
            {
                return;
            }

            // Appends the Cortex basic signal list to the procedure's signal section.
            procedure.SignalSection.AddList(Cortex.GetBasicSignals());
        }
    }
}
