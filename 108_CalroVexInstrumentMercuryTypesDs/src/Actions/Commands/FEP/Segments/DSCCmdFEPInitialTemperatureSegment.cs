/*
 * Models the segment that sets an initial temperature as a single float, layered on the base
 * segment. ReadFromBinary takes that float from the stream right after the base data. Write emits
 * it as a field of the same entity the base fills. The name-based indexer and Parms expose the
 * float under one fixed name, and CopyFrom and Clone duplicate it together with the base state.
 * ToString builds a one-line label of the form name, value, unit.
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
    public class DSCCmdFEPInitialTemperatureSegment : InstrumentItemSegment
    {
        // This is the length of all the variables in this class, ex. integers, doubles, bools, etc.
        private const int _length = 0x04; // Just a float
        // This is the length of the base, namely the classId and version and may also include the base Item class
        public override int Length => base.Length + _length;

        #region Properties
        /// <summary>
        /// The only state this class adds. Its 4 bytes are what _length adds to the base Length.
        /// </summary>
        public float InitialTemperature { get; set; }

        #endregion

        /// <summary>
        /// Passes 0x01030003 to the base constructor. Name is set from the type name, and UserName
        /// from a localized resource.
        /// </summary>
        public DSCCmdFEPInitialTemperatureSegment() : base(0x01030003)
        {
            Name = nameof(DSCCmdFEPInitialTemperatureSegment);
            UserName = Resources.InitialTemperature;
        }

        #region InstrumentItemBase overrides
        /// <summary>
        /// The list holds exactly the one name that the indexer accepts.
        /// </summary>
        public override List<string> Parms => new List<string> {"InitialTemperature"};

        /// <summary>
        /// Get and set compare the name the same way. For example, "initialTemperature" with a
        /// lowercase i is rejected with ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if ("InitialTemperature" == index)
                {
                    return InitialTemperature;
                }

                throw new ArgumentException(string.Format("DSCCmdFEPInitialTemperatureSegment unknown parm:{0}", index));
            }

            set
            {
                if ("InitialTemperature" == index)
                {
                    InitialTemperature = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPInitialTemperatureSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base read must run first so that the stream is positioned at this segment's own
            // float.
            base.ReadFromBinary(reader, instrumentVersion);

            InitialTemperature = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The same id goes to base.Write and to WriteField, so the temperature lands on the
            // entity the base created, and that id is returned.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            writer.WriteField(id, Fields.InitialTemperature, InitialTemperature, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// The value uses default float formatting in the current culture, so 10f prints as 10 and
        /// 10.25f prints as 10.25.
        /// </summary>
        public override string ToString()
        {
            // Initial 10°C
            return string.Format("{0} {1} {2}", UserName, InitialTemperature, Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // Casts o with `as`, which yields null for other segment types.
            // CheckParameter.ForAsFailure guards that result before InitialTemperature is read
            // from it.
            DSCCmdFEPInitialTemperatureSegment initTemp = o as DSCCmdFEPInitialTemperatureSegment;
            CheckParameter.ForAsFailure(initTemp);
            InitialTemperature = initTemp.InitialTemperature;
        }

        public override object Clone()
        {
            // The new instance starts from constructor defaults, and CopyFrom then overwrites the
            // base state and the temperature from this instance.
            DSCCmdFEPInitialTemperatureSegment dscCmdFEPInitialTemperatureSegment = new DSCCmdFEPInitialTemperatureSegment();
            dscCmdFEPInitialTemperatureSegment.CopyFrom(this);
            return dscCmdFEPInitialTemperatureSegment;
        }
        #endregion
    }
}
