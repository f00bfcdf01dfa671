using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// A generic instrument command type. This class
    /// will be used by feature instruments to allow sub-classing
    /// instrument actions without appending to the MercuryCommandFactory class
    /// while these are in development.
    /// </summary>
    public class MercuryGenericAction : MercuryCommand
    {
        /// <summary></summary>
        /// <param name="subCommandId">Sub command type:SetCommandType.Query or SetCommandType.Set</param>
        /// <param name="name">Optional name of the command</param>
        public MercuryGenericAction(uint subCommandId = (uint)0, string name = "GenericAction")
            : base(subCommandId, InstrumentCommandType.Action, name)
        {
            // The payload starts empty. It must be set up here because CopyFrom clears and refills
            // this list rather than replacing it.
            Bytes = new System.Collections.Generic.List<byte>();
        }

        /// <summary/>
        public System.Collections.Generic.List<byte> Bytes { get; private set; }

        /// <summary/>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base command data is written first and the raw payload bytes follow it, with no
            // length prefix, so a reader must know the payload size from the command itself.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(Bytes.ToArray());
        }

        /// <summary/>
        public override string ToString()
        {
            // The id is shown in hex, for example an Id of 26 prints as "GenericAction:1A".
            return string.Format("GenericAction:{0:X}", Id);
        }

        /// <summary/>
        public override void CopyFrom(object o)
        {
            // The base state is copied before the payload. Only the byte list is specific to this
            // type.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            MercuryGenericAction comp = o as MercuryGenericAction;

            // The payload is copied only when the source is a MercuryGenericAction; any other type
            // stops here.
            CheckParameter.ForAsFailure(comp);

            // The existing list is emptied and refilled rather than shared, so the copy and the
            // source never alias the same byte list.
            Bytes.Clear();
            Bytes.AddRange(comp.Bytes);
        }

        /// <summary/>
        public override object Clone()
        {
            // The default constructor is enough here, because CopyFrom brings over the id and name
            // through the base copy.
            MercuryGenericAction newGet = new MercuryGenericAction();
            newGet.CopyFrom(this);
            return newGet;
        }
    }
}
