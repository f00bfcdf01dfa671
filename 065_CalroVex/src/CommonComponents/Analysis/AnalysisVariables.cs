/*
 * Holds one variable Guid per analysis axis, where Guid.Empty marks an axis as free to take any
 * variable. It loads from XML children, compares against and fills from other instances, and
 * round-trips through the fast-serialization writer and reader.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisVariables : AnalysisAxesAttributes<Guid>, ICloneable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// An axis is "free" when its slot holds Guid.Empty.
        /// </summary>
        public bool CanTakeAnyX
        {
            get { return this[(int)AxisName.X] == Guid.Empty; }
        }

        public bool CanTakeAnyY
        {
            get { return this[(int)AxisName.Y1] == Guid.Empty; }
        }

        public bool CanTakeAnyY1
        {
            get { return this[(int)AxisName.Y1] == Guid.Empty; }
        }

        public bool CanTakeAnyY2
        {
            get { return this[(int)AxisName.Y2] == Guid.Empty; }
        }

        /// <summary>
        /// Reads the axes type and the axis variables from child elements and ignores unknown
        /// names; both "YVariable" and "Y1Variable" fill Y1. MoveToParent returns the navigator to
        /// the element it started on.
        /// </summary>
        public void Load(XPathNavigator navigator)
        {
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Type")
                        {
                            LoadType(navigator);
                        }
                        else if (navigator.Name == "XVariable")
                        {
                            LoadAxis(navigator, (int)AxisName.X);

                        }
                        else if (navigator.Name == "YVariable")
                        {
                            LoadAxis(navigator, (int)AxisName.Y1);

                        }
                        else if (navigator.Name == "Y1Variable")
                        {
                            LoadAxis(navigator, (int)AxisName.Y1);

                        }
                        else if (navigator.Name == "Y2Variable")
                        {
                            LoadAxis(navigator, (int)AxisName.Y2);

                        }
                    }
                    while (navigator.MoveToNext());
                    navigator.MoveToParent();
                }
            }
        }

        private void LoadType(XPathNavigator navigator)
        {
            // Enum.Parse throws when the text does not name an AnalysisAxesType member.
            Type = (AnalysisAxesType)Enum.Parse(typeof(AnalysisAxesType), navigator.Value);
        }

        private  void LoadAxis(XPathNavigator navigator, int index)
        {
            this[index] = AnalysisXMLHelper.LoadVariable(navigator);
        }
        public AnalysisVariables()
        {

        }

        public AnalysisVariables(AnalysisAxesType type )
            : base(type)
        {
        }

        public AnalysisVariables(AnalysisVariables source) : base(source)
        {            
        }

       public AnalysisVariables(Guid xVariable, List<Guid> yVariables) :
           base(xVariable, yVariables)
       {
       }

       public AnalysisVariables(Guid xVariable, List<Guid> yVariables, AnalysisAxesType type) :
           base(xVariable, yVariables, type)
       {
       }

       public void SetXAxis(Guid variable) { this[(int)AxisName.X] = variable; }

       public void SetYAxis(Guid variable) { this[(int)AxisName.Y1] = variable; }

       /// <summary>
       /// Returns true when the axes types match and every axis set here equals the same axis in
       /// toCheck; free axes here match anything. Example: this {X = a, Y1 = Empty} against {X = a,
       /// Y1 = b} of the same type gives true.
       /// </summary>
       public bool CheckAgainst(AnalysisVariables toCheck)
       {
           CheckParameter.ForNull(toCheck, null);
           bool result = false;

           // Types must match. 
           if (Type == toCheck.Type)
           {
               int count = AxisCount;
               result = true;
               // Compare all vars that are set.
               for (int index = 0; index < count; index++)
               {
                   if (TheItems[index] != Guid.Empty &&
                       TheItems[index] != toCheck.TheItems[index])
                   {
                       result = false;
                   }
               }
           }

           return result;
       }

       /// <summary>
       /// Fills only the free slots, leaving set ones alone. Example: {X = a, Y1 = Empty} updated
       /// from {X = c, Y1 = d} becomes {X = a, Y1 = d}.
       /// </summary>
       public void UpdateFreeAxesWith(AnalysisVariables source)
       {
           CheckParameter.ForNull(source, null);
           var number = AxisCount;
           for (int index = 0; index < number; index++)
           {
               if (TheItems[index] == Guid.Empty)
               {
                   TheItems[index] = source[index];
               }
           }
       }

       #region ICloneable Members

       /// <summary>
       /// Starts from the parameterless constructor and relies on CopyFrom for the type and the
       /// axis values.
       /// </summary>
       public object Clone()
       {
           AnalysisVariables avClone = new AnalysisVariables();
           avClone.CopyFrom(this);
           return avClone;
       }

       #endregion

        #region IWriteable Members

        /// <summary>
        /// Allocates the entity id, or uses the one supplied, and hands FastWriteContent to the
        /// helper as the body writer.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }


        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // PreRead checks the header for this object type and version; the content is read, and
            // PostRead called, only when that check passes.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int length;
            bool valid = helper.PreRead(out version, out length);
            if (valid)
            {
                FastReadContent(reader);
                helper.PostRead();
            }
            return valid;
        }

        /// <summary>
        /// Writes the axes type, the axis count, and then each Guid as 16 raw bytes into an
        /// external data field named by a fresh Guid in "n" format.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.AnalysisAxesType, typeof( AnalysisAxesType),  typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisAxesType), (int)Type, TargetFormatFlags.NotApplicableToLegacy);
            int count = TheItems.Count;
            writer.WriteField(entityId, Fields.CountInt32, count, TargetFormatFlags.NotApplicableToLegacy);           
            writer.WriteExternalDataField(entityId, Fields.VariableIds, Guid.NewGuid().ToString("n"), TheItems, (s, w) =>
            {
                foreach (var val in s)
                {
                    w.Write(val.ToByteArray());
                }
            }, TargetFormatFlags.NotApplicableToLegacy);
        }

        /// <summary>
        /// Reads an Int32 type, an Int32 count, and then 16 bytes per Guid. It assigns existing
        /// slots by index rather than adding items.
        /// </summary>
        void FastReadContent(System.IO.BinaryReader reader)
        {
            Type = (AnalysisAxesType)reader.ReadInt32();
            int numberOfAxisVariables = reader.ReadInt32();
            for( int i = 0; i < numberOfAxisVariables; i++ )
            {
                TheItems[i] = new Guid(reader.ReadBytes(16));
            }
        }

        byte Version { get { return 1; } }
        Int16 ObjectTypeId { get { return (short)AnalysisObjectTypeId.AnalysisVariables; } }
        #endregion IWriteable Members
    }
}
