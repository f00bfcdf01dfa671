using System.ComponentModel;
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSignalsService;
// ReSharper disable AssignNullToNotNullAttribute

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// Lists the live signals a user may plot on a DSC instrument, and rebuilds that list whenever
    /// the PCA is enabled or disabled or the FEP cooler type changes.
    /// </summary>
    public class DscSignalViewModel : SignalViewModel
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DscSignalViewModel () 
        {
            // Update GetInstrument list if selected signals change because min/max inclusion
            // Called on constructor on the PCA and FEP because their IsEnabled presence is not determined until after initialization
            // In standard cells this function is called earlier in the process so creating the signal lists does not need to be summoned again.
            ((INotifyPropertyChanged)((DSCInstrument)Model).PCA).PropertyChanged += PcaOnPropertyChanged;
            ((INotifyPropertyChanged)((MercuryInstrument)((DSCInstrument)Model).FEP)).PropertyChanged += FepOnPropertyChanged;
        }

        private void PcaOnPropertyChanged (object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change of IsEnabled alters which signals exist, so other PCA property changes
            // do not trigger a costly rebuild.
            if (propertyChangedEventArgs.PropertyName == "IsEnabled")
                GetInstrumentList();
        }

        private void FepOnPropertyChanged (object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "CoolerType")
                GetInstrumentList();
        }
        #endregion
        
        /// <summary>
        /// Updates Available and Selected signal lists on add/remove reference temperature
        /// </summary>
        protected override void GetInstrumentList ()
        {
            // The list is cleared and refilled inside one lock, so a reader holding the same lock
            // never sees it half built.
            lock (_instrumentSignalsLock)
            {
                _instSignalList.Clear();
                foreach (int id in Model.GetRealTimeSignalList(_applicationService.UserLevel))
                {
                    // An id unknown to the signals service for this instrument type can still be a
                    // computed signal, which the else branch handles.
                    if (_signalsService.ContainsKey(((IMercuryInstrumentBase)Model).GetInstrumentType, id))
                    {
                        // If MultiSample, only return sample level signals (all device heat flow types).
                        if (((DSCInstrument) Model).IsMultiSample)
                        {
                            // ReSharper disable once AssignNullToNotNullAttribute
                            var list = _signalsService.Find(((IMercuryInstrumentBase)Model).GetInstrumentType, id);
                            // The cast assumes the metadata implements
                            // IMercuryDSCVariableAssociations; any other type makes this null and
                            // the next line throws.
                            var varsAssociations = (IMercuryDSCVariableAssociations) list.MetaData;
                                
                            // Incase, we cannot find metaData, then just add the item in a list
                            if ((varsAssociations.HeatFlowType == null) || (varsAssociations.HeatFlowType.Count == 0))
                            {
                                // A signal with no heat-flow types listed is kept rather than
                                // dropped, so incomplete metadata never hides a signal.
                                _instSignalList.Add(id);
                                continue;
                            }

                            // Add the signal if it happens to be fit for the all device type
                            // ReSharper disable once PossibleNullReferenceException
                            if (((IMercuryDSCVariableAssociations) list.MetaData).HeatFlowType.Contains(MercuryHeatFlowType.DSC))
                            {
                                // In multi-sample mode, a signal is kept only when its heat-flow
                                // types include the all-device DSC type.
                                _instSignalList.Add(id);
                            }
                        }
                        else 
                            _instSignalList.Add(id);
                    }
                    else
                    {
                        // Place the computed signals in the list based on the temperature input selected
                        // 9100 series
                        if ((id == 247) ||
                            (id == 244) ||
                            (id == 245) ||
                            (id == 246) ||
                            (id == 247) ||
                            (id == 248) ||
                            (id == 249))
                        {
                            // These computed ids are kept even though the signals service does not
                            // know them; 247 is tested twice, which changes nothing.
                            _instSignalList.Add(id);
                        }
                    }
                }
            }
            // This runs after the lock is released and reapplies the user's saved selection
            // against the rebuilt list.
            LoadUserSavedList();
        }

        /// <summary>
        /// Releases resources and detaches the property change handlers
        /// </summary>
        public override void Dispose ()
        {
            base.Dispose();
            // The handlers are detached from the same PCA and FEP objects they were attached to,
            // so a disposed view model no longer receives their events.
            var dscSetup = ((DSCInstrument)Model).PCA; 
            ((INotifyPropertyChanged)dscSetup).PropertyChanged -= PcaOnPropertyChanged;
            ((INotifyPropertyChanged)((MercuryInstrument)((DSCInstrument)Model).FEP)).PropertyChanged -= FepOnPropertyChanged;
        }
    }
}
