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
            // On the ASC 4000 model both the ASC coin-cell lid and the Rh-plated lid are shown
            // under one standard coin-cell name; without a model the per-type names below apply.
            if (lidInstrumentModel == MercuryInstrumentModels.TYPICAL_DSC_ASC_4000 &&
                (lidType == MercuryLidTypeEnum.CoinCellAscLid || lidType == MercuryLidTypeEnum.RhPlatedLid))
            {
                return Resources.CoinCellLidTypeStandard;
            }

            switch (lidType)
            {
                case MercuryLidTypeEnum.RhPlatedLid:
                    return Resources.RhplatedLid;
                case MercuryLidTypeEnum.AgPlatedLid:
                    return Resources.SilverLid;
                case MercuryLidTypeEnum.CoinCellAscLid:
                    return Resources.CoinCellLidDisplay;
                case MercuryLidTypeEnum.CoinCellEcaLid:
                    return Resources.CoinCellEcaLid;
                // Standard has no name of its own and shows the same text as Unknown, as does any
                // value not listed.
                case MercuryLidTypeEnum.Standard:
                case MercuryLidTypeEnum.Unknown:
                default:
                    return Resources.Unknown;
            }
        }
    }
}
