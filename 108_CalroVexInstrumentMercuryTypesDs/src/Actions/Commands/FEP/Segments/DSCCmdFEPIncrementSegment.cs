/*
 * Models an increment segment holding one float amount, which ToString labels as a temperature in
 * degrees. The amount is filled from a binary stream after the base data, copied from another
 * increment segment, or read and set by name through the indexer. Write sends the base fields and
 * then the amount to the writer under one entity id. Clone creates a new segment and runs CopyFrom
 * on it, so a copy carries both the base state and the amount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPIncrementSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Four bytes for the single float. Length adds this to the base size, so the total grows
        /// by 4.
        /// </summary>
        private const int _length = 0x04;
        public override int Length { get { return base.Length + _length; } }

        #region Properties
        public float IncrementAmount { get; set; }

        #endregion

        /// <summary>
        /// Passes the value 0x01030007 to the base constructor. The other segment classes here each
        /// pass a different value.
        /// </summary>
        public DSCCmdFEPIncrementSegment() : base(0x01030007)
        {
            Name = nameof(DSCCmdFEPIncrementSegment);
            UserName = Resources.Increment;
        }

        #region InstrumentItemBase overrides
        /// <summary>
        /// IncrementAmount is the only name that both the indexer and this list recognise.
        /// </summary>
        public override List<string> Parms => new List<string>{"IncrementAmount"};

        /// <summary>
        /// Any other string, including null, reaches the else branch and throws ArgumentException
        /// naming the bad parameter.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "IncrementAmount")
                {
                    return IncrementAmount;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPIncrementSegment unknown parm:{0}", index));
                }
            }

            set
            {
                if (index == "IncrementAmount")
                {
                    IncrementAmount = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPIncrementSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reads the 4-byte float that follows the base data. Reading it before the base call
            // would shift every later value.
            IncrementAmount = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Using one id for the base write and the field write keeps both on the same entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            writer.WriteField(id, Fields.IncrementAmount, IncrementAmount, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// Output is UserName, the amount and the degree unit, separated by spaces. An amount of 5f
        /// prints as 5.
        /// </summary>
        public override string ToString()
        {
            // Increment 5.0°C
            return string.Format("{0} {1} {2}", UserName, IncrementAmount, Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // `as` gives null when o is not an increment segment, and the check below covers that
            // before the amount is copied.
            DSCCmdFEPIncrementSegment fepIncrementSegment = o as DSCCmdFEPIncrementSegment;
            CheckParameter.ForAsFailure(fepIncrementSegment);
            IncrementAmount = fepIncrementSegment.IncrementAmount;
        }

        public override object Clone()
        {
            // Cloning goes through CopyFrom, so any change to what CopyFrom copies also changes
            // what Clone copies.
            DSCCmdFEPIncrementSegment dscCmdFEPIncrementSegment = new DSCCmdFEPIncrementSegment();
            dscCmdFEPIncrementSegment.CopyFrom(this);
            return dscCmdFEPIncrementSegment;
        }
        #endregion
    }
}
