/*
 * Declares an empty class that implements ICommandProtocolTestController and adds no members.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Classes
{
    public class CommandProtocolTestController : ICommandProtocolTestController
    {
    }
}
