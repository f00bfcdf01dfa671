/*
 * Sends the device the list of tray locations to tare, as a count followed by the locations. The
 * layout matches the pre-weigh selection command, and copies own a separate list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerSelectTrayLocationForTareCommand : MercuryCommand
    {
        /// <summary>
        /// The list is created empty here, so WriteToBinary can always read Count; with no
        /// locations added, only a zero count follows the base data.
        /// </summary>
        public SDTTransducerSelectTrayLocationForTareCommand()
            : base(50401287, InstrumentCommandType.Action)
        {
            this.PansToTare = new List<uint>();
        }
        
        public List<uint> PansToTare { get; set; }

        /// <summary>
        /// The payload is a 4-byte int count followed by one 4-byte uint per tray location. For
        /// example, [1, 2, 5] gives 16 bytes after the base data.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(PansToTare.Count);
            foreach (uint tray in PansToTare)
            {
                writer.Write(tray);
            }   
        }

        #region ICopyable

        /// <summary>
        /// The source list is copied into a new List, so the copy and the original never share the
        /// same collection.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerSelectTrayLocationForTareCommand origObject = o as SDTTransducerSelectTrayLocationForTareCommand;
            CheckParameter.ForAsFailure(origObject);
            this.PansToTare = new List<uint>(origObject.PansToTare);
        }

        public override System.Object Clone()
        {
            SDTTransducerSelectTrayLocationForTareCommand clonedObject = new SDTTransducerSelectTrayLocationForTareCommand();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }


        #endregion ICopyable
    }
}
