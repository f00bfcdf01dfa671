/*
 * Works out the temperature range a DSC instrument may be driven to, and its maximum service
 * temperature, from the current FEP, Cortex and PCA nodes. A change to the PCA's IsEnabled or the
 * Cortex's CameraEnabled starts a background task that runs UpdateLimits. UpdateLimits holds a
 * lock while it works. It takes a base range from the cooler type, then narrows it by cell type
 * (and by pressure gas for Diff cells), by lid and camera, by PCA and by model. It stores the
 * result of GetMaxServiceUserTemperature, which applies similar rules to the maximum only. Dispose
 * detaches the PCA handler before the base class disposes.
 */
namespace CalroVex.InstrumentMercuryDSC
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Thermal.Mercury.InstrumentSupport;
    using InstrumentMercuryDsc.Nodes;
    using InstrumentMercuryTypesDsc.Actions.Commands;
    using InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using InstrumentMercuryTypesDsc.Actions.Commands.FEP;
    using FEP = InstrumentMercuryTypesDsc.Actions.Commands.FEP;

    public class DSCInstrumentLimits : MercuryInstrumentLimits
    {
        /// <summary>
        /// UpdateLimits runs on thread-pool tasks started by two separate handlers, so this lock
        /// keeps one run's compare-and-assign of MinTemperature/MaxTemperature from interleaving
        /// with another's.
        /// </summary>
        private readonly object _limitsLock = new object();

        public DSCInstrumentLimits( IMercuryInstrument instrument)
            : base(instrument)
        {
            // Starting values before any UpdateLimits run; they equal the widest range
            // UpdateLimits itself starts from.
            this.MinTemperature = -180f;
            this.MaxTemperature = 725f;
            this.MaxServiceTemperature = 725f;

            ((DSCInstrument)this._instrument).PCA.PropertyChanged += this.PCA_PropertyChanged;
        }

        private void PCA_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The property name is checked inside the task, so a task starts for every PCA
            // property change, but only IsEnabled leads to a recompute; the event-raising thread
            // is not blocked by the recompute.
            Task.Factory.StartNew(() =>
                                  {
                                      if (e.PropertyName == "IsEnabled")
                                      {
                                          this.UpdateLimits();
                                      }
                                  });
        }

        protected override void Cortex_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handler runs first, synchronously; the recompute for CameraEnabled then
            // happens on a separate task.
            base.Cortex_PropertyChanged(sender, e);
            Task.Factory.StartNew(() =>
                                  {
                                      if (e.PropertyName == "CameraEnabled")
                                      {
                                          this.UpdateLimits();
                                      }
                                  });
        }

        /// <summary>
        /// Returns true only when the FEP is a coin cell and the instrument is an IDSCInstrument
        /// whose DscCortex model is MercuryDSC25; a null FEP gives false. Both limit methods use it
        /// to skip the Large/Pogo84 lid cap.
        /// </summary>
        private static bool IsCoinCellDscModelWithCoinCellCellType( DSCFEPNode fep, IMercuryInstrument instrument)
        {
            if( fep == null || fep.CellType !=(  FEP.CellTypes.CoinCell))
            {
                return false; 
            }
            var dscInstrument = instrument as IDSCInstrument;
            // ReSharper disable once PossibleNullReferenceException
            return  dscInstrument !=null && (dscInstrument.DscCortex.Model ==  MercuryInstrumentModels.MercuryDSC25);
        }

        /// <summary>Update the limits based on current configuration.</summary>
        protected override void UpdateLimits()
        {
            lock (this._limitsLock)
            {
            // Nodes are found by role, so this assumes one FEP, one Cortex and one PCA node exist
            // with these DSC types; Find returns null when none matches.
            var fep = (DSCFEPNode)this._instrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.FEP);
            var cortex = (DSCCortexNode)this._instrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Cortex);
            var pca = (DscPCANode)this._instrument.Nodes.ToList().Find(x => x.Role == MercuryNodeRole.DscPCA);

            float maxTemperature = 725f;
            float minTemperature = -180f;

            // The cooler sets the base range by assignment rather than by narrowing; a cooler type
            // not listed keeps -180 to 725. Example: Subambient2S gives -90 to 550.
            switch(fep.CoolerType)
            {
                case MercuryCoolerTypeEnum.Extended:
                    minTemperature = 20f;
                    maxTemperature = 725f;
                    break;
                case MercuryCoolerTypeEnum.Subambient2:
                    minTemperature = -40f;
                    maxTemperature = 400f;
                    break;
                case MercuryCoolerTypeEnum.Subambient2S:
                    minTemperature = -90f;
                    maxTemperature = 550f;
                    break;
                case MercuryCoolerTypeEnum.Subambient:
                    minTemperature = -120f;
                    maxTemperature = 400f;
                    break;
                case MercuryCoolerTypeEnum.SubambientS:
                    minTemperature = -180f;
                    maxTemperature = 550f;
                    break;
                case MercuryCoolerTypeEnum.Refrigerated:
                    minTemperature = -180f;
                    maxTemperature = 550f;
                    break;
                case MercuryCoolerTypeEnum.PeltierCooled:
	                minTemperature = -80f;
	                maxTemperature = 400f;
	                break;
                case MercuryCoolerTypeEnum.RefrigeratedForTPC:
	                minTemperature = 20f;
	                maxTemperature = 600f;
	                break;

            }

            // Every cell case only narrows with Math.Max/Math.Min, so the SaturnDSCC cap of 1195
            // cannot raise a cooler maximum that is at most 725.
            switch(fep.CellType)
            {
                case FEP.CellTypes.SaturnStd:
                    minTemperature = Math.Max(minTemperature, -180f);
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
                case FEP.CellTypes.Std:
                    minTemperature = Math.Max(minTemperature, -180f);
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
                case FEP.CellTypes.Diff:
                    minTemperature = Math.Max(minTemperature, -180f);

                    // For Diff cells the selected pressure gas caps the maximum. Example:
                    // SubambientS (-180..550) with Helium gives 550 min 350 = 350; with Air it
                    // stays 550.
                    switch (cortex.SelectedPressureCellGasType)
                    {
                        case DscPressureGasTypesEnum.Static_Air:
                        case DscPressureGasTypesEnum.Air:
                        case DscPressureGasTypesEnum.CarbonDioxide:
                        case DscPressureGasTypesEnum.Argon:
                        case DscPressureGasTypesEnum.Vacuum:
                        case DscPressureGasTypesEnum.H2_LEL:
                            maxTemperature = Math.Min(maxTemperature, 550f);
                            break;
                        case DscPressureGasTypesEnum.Nitrogen:
                        case DscPressureGasTypesEnum.Helium:
                            maxTemperature = Math.Min(maxTemperature, 350f);
                            break;
                        default:
                            maxTemperature =Math.Min(maxTemperature, 725f);
                            break;
                    }
                    break;
                case FEP.CellTypes.SaturnDSCC:
                    minTemperature = Math.Max(minTemperature, -180f);
                    maxTemperature = Math.Min(maxTemperature, 1195f);
                    break;
                case FEP.CellTypes.CoinCell:
                    minTemperature = Math.Max(minTemperature, -180f);
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
            }


            // axial characteristic camera, MaxTempOpen = 400C,  MinTempOpen = -180C
            // no axial so cammera is excluded
            float maxCameraTempOpen = 725f;
            float minCameraTempOpen = -180f;

            // The 400 cap applies only when the camera is disabled, the instrument is not a DSC25
            // with a coin cell, and the lid is Large or Pogo84. The -180 minimum never narrows,
            // because the cooler minimum is already at least -180.
            if( !cortex.CameraEnabled )
            {
                // Only size large and pogo allow camera so for other lid types clamp to have all lid allowances
                if( !IsCoinCellDscModelWithCoinCellCellType( fep , _instrument))
                {
                    // large and pogo MaxTempOpen = 400C,  MinTempOpen = -180C
                    switch( cortex.LidType)
                    {
                        case MercuryLidTypeEnum.Large:
                        case MercuryLidTypeEnum.Pogo84:
                            minCameraTempOpen = -180f;
                            maxCameraTempOpen = 400f;
                            break;
                    }
                }
            }

            // Combines the cooler/cell range with the lid/camera range by taking the tighter bound
            // on each side.
            var maxBaseTemp = Math.Min(maxTemperature, maxCameraTempOpen);
            var minBaseTemp = Math.Max(minTemperature, minCameraTempOpen);
            // An enabled PCA clamps the range into -50..250. Example: SubambientS with a Std cell
            // and the camera enabled gives -180..550, which becomes -50..250.
            if( pca.IsEnabled )
            {
                // Pca is enable ==> limit temperature
                maxBaseTemp = Math.Min( maxBaseTemp , 250);
                minBaseTemp = Math.Max( minBaseTemp ,-50);
            }

            IDSCInstrument dscInstrument = _instrument as IDSCInstrument; 
            // A DSC5 model caps only the maximum at 600; the minimum is left as computed.
            if (dscInstrument != null && dscInstrument.DscCortex.Model == MercuryInstrumentModels.MercuryDSC5)
            {
                    maxBaseTemp = Math.Min( maxBaseTemp , 600);
            }

            // service temperature limit for the current configuration
            this.MaxServiceTemperature = this.GetMaxServiceUserTemperature();

            // only set the limits if they have changed, otherwise it causes unneeded property changed signal that causes exceptions when graphing
            if(!maxBaseTemp.Equals(this.MaxTemperature) || !minBaseTemp.Equals(this.MinTemperature))
            {
                // Both bounds are assigned before the single notification so listeners never see a
                // half-updated range. The change test uses exact float Equals, so recomputing
                // identical values raises nothing.
                this.MaxTemperature = maxBaseTemp;
                this.MinTemperature = minBaseTemp;
                this.RaisePropertyChanged();
            }
            }
        }

        /// <summary>
        /// Uses the same node lookups and the same node preconditions as UpdateLimits. Diff cells
        /// skip the cooler switch entirely, so they start from 725 before the cell, lid, PCA and
        /// model caps.
        /// </summary>
        protected override float GetMaxServiceUserTemperature()
        {
            float maxTemperature = 725f;

            DSCFEPNode fepNode = (DSCFEPNode)this._instrument.Nodes.ToList().Find( n => n.Role == MercuryNodeRole.FEP);
            DSCCortexNode cortexNode = (DSCCortexNode)this._instrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Cortex);
            var pca = (DscPCANode)this._instrument.Nodes.ToList().Find(x => x.Role == MercuryNodeRole.DscPCA);

            if (fepNode.CellType != FEP.CellTypes.Diff)
            {
                switch( fepNode.CoolerType)
                {
                    case MercuryCoolerTypeEnum.Extended:
                        maxTemperature = 725;
                        break;
                    case MercuryCoolerTypeEnum.Subambient2: // RCSL1
                        maxTemperature = 400;
                        // On a DSC25 with a non-coin cell, the sub-ambient coolers allow 600 here.
                        // Example: Subambient with a Std cell returns 600, while UpdateLimits caps
                        // that setup's operating maximum at 400.
                        if (_instrument.Cortex.Model == MercuryInstrumentModels.MercuryDSC25 &&
                         fepNode.CellType != FEP.CellTypes.CoinCell)
                        {
                            maxTemperature = 600f;
                        }
                        break;
                    case MercuryCoolerTypeEnum.Subambient2S:
                        maxTemperature = 550;
                        if (_instrument.Cortex.Model == MercuryInstrumentModels.MercuryDSC25 &&
                         fepNode.CellType != FEP.CellTypes.CoinCell)
                        {
                            maxTemperature = 600f;
                        }
                        break;
                    case MercuryCoolerTypeEnum.Subambient:
                        maxTemperature = 400;
                        if (_instrument.Cortex.Model == MercuryInstrumentModels.MercuryDSC25 &&
                         fepNode.CellType != FEP.CellTypes.CoinCell)
                        {
                            maxTemperature = 600f;
                        }
                        break;
                    case MercuryCoolerTypeEnum.SubambientS:
                        maxTemperature = 550;
                        if (_instrument.Cortex.Model == MercuryInstrumentModels.MercuryDSC25 &&
                         fepNode.CellType != FEP.CellTypes.CoinCell)
                        {
                            maxTemperature = 600f;
                        }
                        break;
                    // Refrigerated and PeltierCooled have no model-dependent override.
                    case MercuryCoolerTypeEnum.Refrigerated:
                        // SRCS1
                        maxTemperature = 550;
                        break;
                    case MercuryCoolerTypeEnum.PeltierCooled:
                        maxTemperature = 400;
                        break;
                    case MercuryCoolerTypeEnum.RefrigeratedForTPC:
                        // RefrigeratedForTPC gives 725 only for a DSC25 with a coin cell; every
                        // other combination gets 600.
                        maxTemperature = (_instrument.Cortex.Model == MercuryInstrumentModels.MercuryDSC25 &&  fepNode.CellType == FEP.CellTypes.CoinCell ) ? 725 : 600;
                        break;
                }
            }

            // As in UpdateLimits, the cell caps only lower the value; the Diff case caps at 725,
            // which leaves its 725 start unchanged.
            switch(fepNode.CellType)
            {
                case FEP.CellTypes.SaturnStd:
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
                case FEP.CellTypes.Std:
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
                case FEP.CellTypes.Diff:
                    float minDiffCellMax = 725f;
                    maxTemperature = Math.Min(maxTemperature, minDiffCellMax);
                    break;
                case FEP.CellTypes.SaturnDSCC:
                    maxTemperature = Math.Min(maxTemperature, 1195f);
                    break;
                case FEP.CellTypes.CoinCell:
                    maxTemperature = Math.Min(maxTemperature, 725f);
                    break;
            }


            // axial characteristic camera, MaxTempOpen = 400C,  MinTempOpen = -180C
            // no axial so cammera is excluded
            float maxCameraTempOpen = 725f;
            // Same lid/camera rule as in UpdateLimits, applied to the maximum only: Large or
            // Pogo84 with the camera off caps at 400 unless the DSC25 coin-cell check holds.
            if (!cortexNode.CameraEnabled)
            {
                // Only LARGE and POGO84  allow camera so for other lid types clamp to have all lid allowances
                if (!IsCoinCellDscModelWithCoinCellCellType(fepNode, _instrument))
                {
                    switch (cortexNode.LidType)
                    {
                        case MercuryLidTypeEnum.Large:
                        case MercuryLidTypeEnum.Pogo84:
                            maxCameraTempOpen = 400f;
                            break;
                    }
                }
            }
            float maxTemp = Math.Min( maxTemperature, maxCameraTempOpen);

            // The same 250 PCA cap as the operating range, so the service maximum cannot exceed
            // the PCA-limited operating maximum.
            if (pca.IsEnabled)
            {
                maxTemp = Math.Min( maxTemp , 250);
            }

            var dscInstrument = _instrument as IDSCInstrument;
            // ReSharper disable once PossibleNullReferenceException
            if( dscInstrument != null && dscInstrument.DscCortex.Model ==  MercuryInstrumentModels.MercuryDSC5  )
            {
                maxTemp =Math.Min( maxTemp , 600);
            }

            return  maxTemp;
        }


        public override void Dispose()
        {
            // The detach casts to DSCInstrument just as the constructor does, so it removes the
            // same handler that the constructor attached.
            if( this._instrument != null)
            {
                ((DSCInstrument)this._instrument).PCA.PropertyChanged -= this.PCA_PropertyChanged;
            }
            // Base disposal runs after the PCA handler is removed, so a later PCA change cannot
            // start an UpdateLimits task on a disposed object.
            base.Dispose();
        }
    }
}
