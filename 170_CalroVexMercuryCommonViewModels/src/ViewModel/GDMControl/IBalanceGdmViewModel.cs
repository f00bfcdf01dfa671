/*
 * Declares the balance gas control contract over IMercuryInstrument: a sample gas chosen from
 * GdmList, a validated flow input with its set command, and read-only strings for flows, units and
 * the gas label.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel.GDMControl
{
    public interface IBalanceGdmViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand FlowrateSetCommand { get; }

        MercurySampleGasInputState SelectedGas { get; set; }
        /// <summary>
        /// Each entry pairs a MercurySampleGasInputState with a string, and SelectedGas holds a
        /// value of the same enum type.
        /// </summary>
        List<KeyValuePair<MercurySampleGasInputState, string>> GdmList { get; }
        string BalanceFlow { get; }
        IValidatableProperty GDMFlowControlInput { get; }
        string FlowUnits { get; }
        string GasLabel { get; }
        string GasFlow { get; }
    }
}
