using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables
{
    /// <summary>
    /// Parses EsgChannel and EsgMover channel names and units in order to match them to tr.VarVariable GUIDs
    /// </summary>
    public interface IEsgVariableParser
    {
        /// <summary>
        /// Returns null when no variable matches the channel name and unit.
        /// </summary>
        Guid? MatchChannel(string channelName, string unit);
        bool TryMatchMover(string moverName, out Guid variableId);
    }
}
