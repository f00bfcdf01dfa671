using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc
{
    public static class MercuryLidTypeLocalizedDisplay
    {
        public static string GetDisplayString(MercuryLidTypeEnum lidType)
        {
            return GetDisplayString(lidType, null);
        }

        public static string GetDisplayString(MercuryLidTypeEnum lidType, MercuryInstrumentModels? lidInstrumentModel)
        {
            // On the coin-cell DSC model both the coin-cell lid and the standard lid are shown
            // under one standard coin-cell name; without a model the per-type names below apply.
            if (lidInstrumentModel == MercuryInstrumentModels.COINCELLDSC &&
                (lidType == MercuryLidTypeEnum.CoinCellLid || lidType == MercuryLidTypeEnum.StandardLid))
            {
                return Resources.CoinCellLidTypeStandard;
            }

            switch (lidType)
            {
                case MercuryLidTypeEnum.StandardLid:
                    return Resources.RhplatedLid;
                case MercuryLidTypeEnum.HighTempLid:
                    return Resources.SilverLid;
                case MercuryLidTypeEnum.CoinCellLid:
                    return Resources.CoinCellLidDisplay;
                case MercuryLidTypeEnum.CoinCellECALid:
                    return Resources.CoinCellEcaLid;
                // InvalidLidType has no name of its own and shows the same text as Unknown, as does any
                // value not listed.
                case MercuryLidTypeEnum.InvalidLidType:
                case MercuryLidTypeEnum.Unknown:
                default:
                    return Resources.Unknown;
            }
        }
    }
}
