/*
 * Declares the blending gas control contract over IMercuryInstrument. Gas A and gas B are each
 * chosen from ChannelList. It has two validated inputs and two set commands, one pair for flow and
 * one for percent.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel.GDMControl
{
    public interface IBlendingGdmViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand FlowrateSetCommand { get; }
        ICommand PercentSetCommand { get; }

        BlendingChannelSelectionEnum GasASelection { get; set; }
        BlendingChannelSelectionEnum GasBSelection { get; set; }
        List<KeyValuePair<BlendingChannelSelectionEnum, string>> ChannelList { get; }
        string GasFlow { get; }
        string BalanceFlow { get; }
        IValidatableProperty GDMFlowControlInput { get; }
        IValidatableProperty GDMPercentBControlInput { get; }
        string FlowUnits { get; }
        /// <summary>
        /// Validity is reported per channel through GasAisValid and GasBisValid, separately from
        /// the two validated inputs.
        /// </summary>
        bool GasAisValid { get; }
        bool GasBisValid { get; }
    }
}
