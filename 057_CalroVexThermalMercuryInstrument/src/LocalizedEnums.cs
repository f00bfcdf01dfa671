/*
 * Maps several instrument enums (cooler type, heat flow type, gas source, sample gas channel and
 * gas type) to display strings, mostly from the localized Resources class. Each method is an
 * independent switch with an early return per case and a default of Resources.Unknown, so values
 * without a case, or cast integers, never throw. The two gas source methods are extension methods
 * on MercurySourceTwoGasType. Paired variants have different case lists, so a value can get a
 * label in one and Unknown in the other.
 */
using System;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Class to hold localized strings for various enums.
    /// </summary>
    public static class LocalizedEnums
    {
        /// <summary>
        /// Covers five cooler types. Any other MercuryCoolerTypeEnum value returns Unknown.
        /// </summary>
        public static string CoolerTypeEnumToUserString(MercuryCoolerTypeEnum value)
        {
            switch (value)
            {
                case (MercuryCoolerTypeEnum.FinnedCooler):
                    {
                        return Resources.FinnedAirCooler;
                    }
                case (MercuryCoolerTypeEnum.RCS_90):
                    {
                        return Resources.RCS90;
                    }
                case (MercuryCoolerTypeEnum.RCS_40):
                    {
                        return Resources.RCS40;
                    }
                case MercuryCoolerTypeEnum.LNPCooler:
                    {
                        return Resources.LNPCooler;
                    }
                case MercuryCoolerTypeEnum.QuenchCooler:
                    {
                        return Resources.QuenchCooler;
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }
        }

        /// <summary>
        /// Convert MercuryHeatFlowType enum to an abbreviation for diagnostic display.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string HeatFlowEnumToUserString(MercuryHeatFlowType value)
        {
            switch (value)
            {
                case (MercuryHeatFlowType.HeatFlowT1):
                    {
                        return Resources.HeatFlowT1;
                    }
                case (MercuryHeatFlowType.HeatFlowT4):
                    {
                        return Resources.HeatFlowT4;
                    }
                case (MercuryHeatFlowType.HeatFlowT4P):
                    {
                        return Resources.HeatFlowT4P;
                    }
                // The label is the HeatFlowT4P text with a literal X appended, so it follows that
                // resource's translation but keeps an untranslated suffix.
                case (MercuryHeatFlowType.HeatFlowT4PX):
                    {
                        return Resources.HeatFlowT4P +  "X";
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }
        }

       

        /// <summary>
        /// Gives the full gas name. OutsidePurge and UnSet have no case here and fall to Unknown,
        /// while the abbreviated variant below gives each its own label.
        /// </summary>
        public static string GasSourceTypeToUserString(this MercurySourceTwoGasType value)
        {
            switch (value)
            {
                case (MercurySourceTwoGasType.Air):
                    {
                        return Resources.Air;
                    }
                case (MercurySourceTwoGasType.Argon):
                    {
                        return Resources.Argon;
                    }
                case (MercurySourceTwoGasType.Helium):
                    {
                        return Resources.Helium;
                    }
                case (MercurySourceTwoGasType.Nitrogen):
                    {
                        return Resources.Nitrogen;
                    }
                case (MercurySourceTwoGasType.Oxygen):
                    {
                        return Resources.Oxygen;
                    }
                case (MercurySourceTwoGasType.None):
                    {
                        return Resources.None;
                    }
                // Carbon dioxide and carbon monoxide already use their short resources in the full
                // form, so both gas source methods return the same text for them.
                case (MercurySourceTwoGasType.CarbonDioxide):
                    {
                        return Resources.CO2;
                    }
                case MercurySourceTwoGasType.CarbonMonoxide:
                    {
                        return Resources.CO;
                    }
                case (MercurySourceTwoGasType.FormingGas):
                {
                    return Resources.FormingGas;
                }
                default:
                    {
                        return Resources.Unknown;
                    }
            }
        }
        /// <summary>
        /// Short form of the gas name, mostly chemical symbols such as Ar, He, N2 and O2. Air and
        /// None use the same resources as the full form, and FormingGas uses the shorter Forming
        /// resource.
        /// </summary>
        public static string GasSourceTypeToAbbreviatedUserString(this MercurySourceTwoGasType value)
        {
            switch (value)
            {
                case (MercurySourceTwoGasType.Air):
                    {
                        return Resources.Air;
                    }
                case (MercurySourceTwoGasType.Argon):
                    {
                        return Resources.Ar;
                    }
                case (MercurySourceTwoGasType.Helium):
                    {
                        return Resources.He;
                    }
                case (MercurySourceTwoGasType.Nitrogen):
                    {
                        return Resources.N2;
                    }
                case (MercurySourceTwoGasType.None):
                    {
                        return Resources.None;
                    }
                case (MercurySourceTwoGasType.OutsidePurge):
                    {
                        return Resources.OutsidePurge;
                    }
                 case (MercurySourceTwoGasType.Oxygen):
                    {
                        return Resources.O2;
                    }
                // UnSet and None are separate cases: None gets the None resource, while UnSet gets
                // Unset.
                case MercurySourceTwoGasType.UnSet:
                    {
                        return Resources.Unset;
                    }
                 case (MercurySourceTwoGasType.CarbonDioxide):
                    {
                        return Resources.CO2;
                    }
                case MercurySourceTwoGasType.CarbonMonoxide:
                    {
                        return Resources.CO;
                    }
                 case (MercurySourceTwoGasType.FormingGas):
                    {
                        return Resources.Forming;
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }
        }
        /// <summary>
        /// Labels the selected sample gas input with generic channel names. The DSC variant below
        /// differs only for SourceOne and AuxiliaryInput.
        /// </summary>
        public static string SelectedChannelToUserString(MercurySampleGasInputState value)
        {
            switch (value)
            {
                case(MercurySampleGasInputState.None):
                    {
                        return Resources.None;
                    }
                case(MercurySampleGasInputState.SourceOne):
                    {
                        return Resources.Channel1;
                    }
                case (MercurySampleGasInputState.SourceTwo):
                    {
                        return Resources.Channel2;
                    }
                case MercurySampleGasInputState.AuxiliaryInput:
                {
                    return Resources.Auxiliary;
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }    
        }
        /// <summary>
        /// SourceOne and AuxiliaryInput get resources that also name nitrogen. None and SourceTwo
        /// share their plain labels with SelectedChannelToUserString.
        /// </summary>
        public static string SelectedChannelDscToUserString(MercurySampleGasInputState value)
        {
            switch (value)
            {
                case (MercurySampleGasInputState.None):
                    {
                        return Resources.None;
                    }
                case (MercurySampleGasInputState.SourceOne):
                    {
                        return Resources.Channel1Nitrogen;
                    }
                case (MercurySampleGasInputState.SourceTwo):
                    {
                        return Resources.Channel2;
                    }
                case MercurySampleGasInputState.AuxiliaryInput:
                    {
                        return Resources.AuxiliaryNitrogen;
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }    
        }
        /// <summary>
        /// Only Air, Argon, Helium, Nitrogen and Oxygen have a case. Every other GasTypeEnum value
        /// returns Unknown.
        /// </summary>
        public static string GasTypeToUserString(GasTypeEnum value)
        {
            switch (value)
            {
                case(GasTypeEnum.Air):
                    {
                        return Resources.Air;
                    }
                case(GasTypeEnum.Argon):
                    {
                        return Resources.Argon;
                    }
                case (GasTypeEnum.Helium):
                    {
                        return Resources.Helium;
                    }
                case(GasTypeEnum.Nitrogen):
                    {
                        return Resources.Nitrogen;
                    }
                case(GasTypeEnum.Oxygen):
                    {
                        return Resources.Oxygen;
                    }
                default:
                    {
                        return Resources.Unknown;
                    }
            }
        }
    }
}
