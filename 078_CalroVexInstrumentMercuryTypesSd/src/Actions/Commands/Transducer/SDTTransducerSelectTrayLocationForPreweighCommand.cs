/*
 * Sends the device the list of tray locations to pre-weigh. The list is written as a count
 * followed by each location, and copies get their own list instance so they can be edited
 * separately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerSelectTrayLocationForPreweighCommand : MercuryCommand
    {
        /// <summary>
        /// Unlike the parameterless commands, no name is passed to the base. The list starts empty,
        /// so a command sent without changes writes a count of zero.
        /// </summary>
        public SDTTransducerSelectTrayLocationForPreweighCommand(): base(50401322, InstrumentCommandType.Action)
        {
            this.PansToPreWeigh = new List<uint>();
        }

        public List<uint> PansToPreWeigh { get; set; }

        /// <summary>
        /// After the base data, List.Count is written as a 4-byte int and each location as a 4-byte
        /// uint. For example, pans [3, 7] write 2, 3 and 7, which is 12 bytes.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(PansToPreWeigh.Count);            
            foreach (var location in PansToPreWeigh)
            {
                writer.Write(location);
            }
        }

        #region ICopyable

        /// <summary>
        /// A new List is built from the source's items, so changing the clone's locations does not
        /// change the original's.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerSelectTrayLocationForPreweighCommand origObject = o as SDTTransducerSelectTrayLocationForPreweighCommand;
            CheckParameter.ForAsFailure(origObject);
            this.PansToPreWeigh = new List<uint>(origObject.PansToPreWeigh);
        }

        public override System.Object Clone()
        {
            SDTTransducerSelectTrayLocationForPreweighCommand clonedObject = new SDTTransducerSelectTrayLocationForPreweighCommand();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }


        #endregion ICopyable
    }
}
