/*
 * Abstract base for the definition of an analysis input. It fixes the input data type at
 * construction and leaves cloning, deep copying from another object, and binary write and read to
 * subclasses.
 */
using System;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Properties;


namespace CalroVex.CommonComponents.Analysis
{
    public abstract class AnalysisInputDefinition : ICloneable, IDeepCopyableFrom, IWritable,
        ILegacyFormatReadable
    {
        /// <summary>
        /// Because the field is readonly, only the constructor can set it, so a subclass's CopyFrom
        /// cannot change the type.
        /// </summary>
        private readonly AnalysisInputDataType _type;

        public abstract object Clone();
        public abstract void CopyFrom(object o);

        public AnalysisInputDataType Type
        {
            get { return _type; }
        }

        protected AnalysisInputDefinition(AnalysisInputDataType type)
        {
            _type = type;
        }

        public abstract EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null);
        public abstract bool Read(BinaryReader reader, IFastSerializationLog log, object o);
    }
}
