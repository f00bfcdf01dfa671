/*
 * Pairs a get-only request for the instrument model with the response that decodes it. The
 * response reads an unsigned 32-bit integer after the base fields and casts it to
 * MercuryInstrumentModels. Clone builds a new response and copies the model through CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryGetInstrumentModelCommand : MercuryCommand
    {
        public MercuryGetInstrumentModelCommand()
            : base(GenericCommands.MercuryGetInstrumentModelCommand, InstrumentCommandType.GetOnly, nameof(MercuryGetInstrumentModelCommand))
        {
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetInstrumentModelCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }

        public override string ToString()
        {
            return $"{nameof(MercuryGetInstrumentModelCommand)}";
        }
    }

    public class MercuryGetInstrumentModelCommandResponse : MercuryResponse
    {
        #region Properties

        public MercuryInstrumentModels Model { get; set; }

        #endregion /* Properties */

        #region Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // No range check is applied. A number with no matching enum member is stored as it is,
            // and ToString then prints the number instead of a name.
            Model = (MercuryInstrumentModels)reader.ReadUInt32();            
        }

        public override string ToString()
        {
            // Returns only the model name with no label, so it can be shown or logged directly.
            return $"{Model.ToString()}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryGetInstrumentModelCommandResponse;
            CheckParameter.ForAsFailure(r);

            Model = r.Model;
        }

        public override object Clone()
        {
            var clonedResponse = new MercuryGetInstrumentModelCommandResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }

        #endregion /* Methods */
    }
}
