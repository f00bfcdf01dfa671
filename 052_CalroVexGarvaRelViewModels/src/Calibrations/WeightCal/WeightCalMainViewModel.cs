/*
 * Exposes a WinForms BalanceControl that mirrors the instrument's live weight: each Cortex
 * CurrentWeightValue change copies the value into the control's Weight. Because the event can be
 * raised off the control's thread, the handler checks InvokeRequired and marshals the update with
 * Invoke, which blocks the raising thread until the UI thread applies it.
 */
using System.Windows.Forms;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    internal class WeightCalMainViewModel : ViewModel<IMercuryInstrument>, IWeightCalMainViewModel
    {
        private BalanceControl _balanceUiControl;

        public WeightCalMainViewModel() :
            base()
        {
            BalanceUiControl = new BalanceControl();
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                switch (args.PropertyName)
                {
                    case "CurrentWeightValue":
                        if (BalanceUiControl.InvokeRequired)
                        {
                            BalanceUiControl.Invoke(new MethodInvoker(() =>
                            {
                                BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                            }));
                        }
                        else
                        {
                            BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                        }
                        break;
                }
            };
        }

        public BalanceControl BalanceUiControl
        {
            get => _balanceUiControl;
            // Private setter: the control is created once in the constructor, and the handler
            // always reads it through this property.
            private set
            {
                _balanceUiControl = value;
                RaisePropertyChanged(nameof(BalanceUiControl));
            }
        }
    }
}
