using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// A generic instrument command type. This class
    /// will be used by feature instruments to allow sub-classing
    /// instrument commands without appending to the MercuryCommandFactory class
    /// while these are in development.
    /// </summary>
    public class MercuryGenericGet : MercuryCommand
    {
        /// <summary></summary>
        /// <param name="subCommandId">Sub command type:SetCommandType.Query or SetCommandType.Set</param>
        /// <param name="name">Optional name of the command</param>
        public MercuryGenericGet(uint subCommandId = (uint)0, string name = "GenericGet")
            : base(subCommandId, InstrumentCommandType.Get, name)
        {
        }

        /// <summary/>
        public override object Clone()
        {
            // The id and name are passed to the constructor as well as copied, so the clone is a
            // complete get command even before CopyFrom runs.
            MercuryGenericGet newGet = new MercuryGenericGet(this.Id, this.Name);
            newGet.CopyFrom(this);
            return newGet;
        }

        /// <summary/>
        public override string ToString()
        {
            // The output has the form "Type Name Id", with the id in hex.
            string output = string.Format("{0} {1} {2:X}", this.Type, this.Name, this.Id);
            return output;
        }
    }
}
