using System;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.PCU;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>
    /// ThermalMercury Sdt PCU Node: opens, closes and stops the furnace.
    /// </summary>
    public class SDTPCUNode : MercuryPCUNode, ISDTPCU
    {
        /// <summary>
        /// PCU Node Constructor
        /// </summary>
        /// <param name="instrument">The parent instrument</param>
        public SDTPCUNode(IMercuryInstrument instrument) : base(instrument)
        {
            Instrument.AddCommandDefinition(new SDTCmdPCUOpenFurnaceCommand(), null, 30000);
            Instrument.AddCommandDefinition(new SDTCmdPCUCloseFurnaceCommand(), null, 30000);
            Instrument.AddCommandDefinition(new SDTCmdPCUStopFurnaceCommand());
        }

        /// <summary>
        /// Opens the furnace asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void OpenFurnace(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {
                var response = Instrument.SendCommand(new SDTCmdPCUOpenFurnaceCommand());
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        /// <summary>
        /// Closes the furnace asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void CloseFurnace(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {
                var response = Instrument.SendCommand(new SDTCmdPCUCloseFurnaceCommand());
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        /// <summary>
        /// Stops the furnace motion asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void StopMotion(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {
                var response = Instrument.SendCommand(new SDTCmdPCUStopFurnaceCommand());
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }
    }
}
