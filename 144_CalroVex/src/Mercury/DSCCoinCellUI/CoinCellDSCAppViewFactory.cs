namespace CalroVex.Mercury.DSCCoinCellUI
{
    using System;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using DSCUI;
    using Utils;
    using CoinCellDSCUI.CalibrationDocuments.IsothermalKCell;

    /// <summary>
    /// Derive from the main class
    /// </summary>
    public class CoinCellDSCAppViewFactory : MercuryDSCAppViewFactory
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="instrument"></param>
        public CoinCellDSCAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// create with a derived view
        /// </summary>
        /// <param name="document"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public override Utils.IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            // Settings can be null, so it is tested before the cast; null settings go to the base
            // factory.
            if (settings != null && ((AppViewType)settings.Type == AppViewType.CellConstant))
            {
                // Only the cell constant view is replaced; every other view type comes from the
                // Mercury DSC base.
                return new IsothermalKCellCalTab(document, settings);
            }

            return base.CreateView(document, settings);
        }

        /// <summary>
        /// create settings with a derived view type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            if (type == AppViewType.CellConstant)
            {
                return IsothermalKCellCalTab.CreateDefaultViewSettings();
            }

            return base.CreateViewSettings(type);
        }

        /// <summary>
        /// create settings with a derived view type
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <returns></returns>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            // Id 13653 is the id IsothermalKCellCalSettings writes, so saved settings of this view
            // are recreated with the derived tab.
            if (objectTypeId == 13653)
            {
                return IsothermalKCellCalTab.CreateDefaultViewSettings();
            }

            return base.CreateViewSettings(objectTypeId);
        }

    }
}
