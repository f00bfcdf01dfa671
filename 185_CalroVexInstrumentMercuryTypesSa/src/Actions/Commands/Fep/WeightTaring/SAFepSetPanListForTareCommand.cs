/*
 * Defines the Action command, code 0x0301101Fu, that sends a pan count and a list of tray
 * locations. WriteToBinary writes the base fields, then the count as a 32-bit int, then each
 * location as a uint. CopyFrom copies the count and the list contents into this instance's own
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.WeightTaring
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAFepSetPanListForTareCommand :
        MercuryCommand
    {
        public SAFepSetPanListForTareCommand()
            :base(0x0301101Fu, InstrumentCommandType.Action, null)
        {
            // The list starts empty, so CopyFrom and WriteToBinary can use it on a new instance
            // without a null check.
            TrayLocations = new List<uint>();
        }

        #region Overridden Properties & Methods


        #region Properties

        public int NumberOfPans { get; set; }
        public List<uint> TrayLocations { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// WriteToBinary
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // NumberOfPans is written as set and is not derived from TrayLocations.Count. For
            // example, a count of 2 with trays {1, 5} adds 4 + 4 + 4 = 12 bytes after the base
            // fields.
            writer.Write(NumberOfPans);
            foreach (uint tray in TrayLocations)
            {
                writer.Write(tray);
            }
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAFepSetPanListForTareCommand that = o as SAFepSetPanListForTareCommand;
            CheckParameter.ForAsFailure(that, null);

            NumberOfPans = that.NumberOfPans;

            // Clearing and then adding copies the elements, so the two commands do not share one
            // list.
            TrayLocations.Clear();
            TrayLocations.AddRange(that.TrayLocations);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAFepSetPanListForTareCommand temp = new SAFepSetPanListForTareCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion


        #endregion

    }
}
