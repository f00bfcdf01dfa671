/*
 * Keeps a WinForms balance control in step with the instrument by listening to two sources: the
 * cortex's current weight reading and the TGA transducer node's balance state. Each handler
 * updates the control directly when already on its thread, and otherwise marshals the update with
 * Invoke. The displayed weight includes the automatic empty-weight offset only while a calibration
 * is running in a mode other than semi-manual. Node balance states are translated into the
 * control's own state enum.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    internal class WeightCalMainViewModel : ViewModel<IMercuryInstrument>,IWeightCalMainViewModel
    {
        /// <summary>
        /// Taken with an "as" cast, so it is null if the model's transducer is not a
        /// TGATransducerNode; both handlers dereference it.
        /// </summary>
        readonly TGATransducerNode _transducerNode;

        public WeightCalMainViewModel(){
            
            _transducerNode = Model.Transducer as TGATransducerNode;
            // Created before the subscriptions because both handlers write to it.
            BalanceUiControl = new BalanceControl();

            Model.Cortex.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                if (args.PropertyName == "CurrentWeightValue"){
                    if (BalanceUiControl.InvokeRequired){
                        BalanceUiControl.Invoke((System.Windows.Forms.MethodInvoker)delegate (){
                            // Example: a reading of 10.0 with AutoEmptyWeight 2.5 during an
                            // automatic run shows 12.5; in semi-manual mode, or when idle, it
                            // shows 10.0.
                            if (_transducerNode.WeightCal.CurrentCalMode != WeightCalibrationModes.WeightCalSemiManual
                                && _transducerNode.CurrentCalibrationState != WeightCalibrationStates.WeightCalIdle){
                                BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue + _transducerNode.WeightCal.AutoWeightParameters.AutoEmptyWeight;
                            } else {
                                BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                            }
                        });
                    } else {
                        // When called on the UI thread the same empty-weight offset rule applies.
                        if (_transducerNode.WeightCal.CurrentCalMode != WeightCalibrationModes.WeightCalSemiManual
                            && _transducerNode.CurrentCalibrationState != WeightCalibrationStates.WeightCalIdle){
                            BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue + _transducerNode.WeightCal.AutoWeightParameters.AutoEmptyWeight;
                        } else {
                            BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                        }
                    }
                }
            };

            // Only "BalanceState" changes are acted on; other node property changes are ignored.
            _transducerNode.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                if (args.PropertyName == "BalanceState")
                {
                    //Convert from instrument service setting to user interface control setting
                    BalanceControl.BalanceStates uiControlState;
                    // Hanging maps to OPENED and HangingWithHook maps to CLOSED. Unknown, and any
                    // value not listed, both map to UNKNOWN.
                    switch (_transducerNode.BalanceState){
                        case BalanceStates.Hanging:
                            uiControlState = BalanceControl.BalanceStates.OPENED; break;
                        case BalanceStates.HangingWithHook:
                            uiControlState = BalanceControl.BalanceStates.CLOSED; break;
                        case BalanceStates.Over:
                            uiControlState = BalanceControl.BalanceStates.OVER; break;
                        case BalanceStates.Unknown:
                            uiControlState = BalanceControl.BalanceStates.UNKNOWN; break;
                        default:
                            uiControlState = BalanceControl.BalanceStates.UNKNOWN; break;
                    }

                    
                    // The state is computed before marshalling, so only the assignment runs on the
                    // control's thread.
                    if (BalanceUiControl.InvokeRequired){
                        BalanceUiControl.Invoke((System.Windows.Forms.MethodInvoker)delegate ()
                        {
                            BalanceUiControl.BalanceState = uiControlState;
                        });
                    } else {
                        BalanceUiControl.BalanceState = uiControlState;
                    }                    
                }
            };
        }
        
        /// <summary>
        /// The setter is private, so the control is fixed at construction and the change event
        /// fires once then.
        /// </summary>
        public BalanceControl BalanceUiControl
        {
            get{return _balanceUiControl;}
            private set
            {
                _balanceUiControl = value;
                RaisePropertyChanged("BalanceUiControl");
            }
        }
        private BalanceControl _balanceUiControl;
    }
}
