/*
 * A value type holding the spectrum analysis input options. It serializes through the
 * fast-serialization helpers as object type 12060, version 2. InitializeDefaults sets hard-coded
 * values and then overlays a per-user defaults file when one can be read, and SaveDefaults writes
 * the current values to that same file. Write emits ten fields, and Read consumes raw Int16 and
 * double values in the same order. The last two values appear only in data above version 1. Being
 * a struct, every assignment copies all the fields.
 */
using System;
using System.IO;
using System.Text;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using TargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;
using IWritable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable;
using ILegacyFormatReadable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using WriteContentHandler = CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public struct SpectrumModelInputParameters : IWritable, ILegacyFormatReadable
    {
        #region data
        /// <summary>
        /// InitializeDefaults does not set this field, so it keeps its current value (0 in a
        /// default-constructed struct) unless the defaults file supplies one.
        /// </summary>
        public Int16 MaxNumberOfTerms;
        public Int16 PointsType;
        public Int16 NumTerms;
        public Int16 TimeRange;
        public Int16 CalculateGe;
        public double MinTime;
        public double MaxTime;

        /// <summary>
        /// These three values come after the two doubles in the stream. The last two were added
        /// with version 2.
        /// </summary>
        public Int16 CalculateOppositeSpectrum;
        public Int16 AutoNumberOfDiscreteTerms;
        public Int16 NumberOfDiscreteTerms;

        #endregion

        #region constants

        /// <summary>
        /// Version 2 data carries the two discrete-term fields, and version 1 data gets defaults
        /// for them in FastReadContent. Raising this number needs a matching branch there.
        /// </summary>
        const byte Version = 0x2;

        /// <summary>
        /// SpectrumModelInputParametersWrapper uses the same type id, 12060, for its own entity.
        /// </summary>
        const Int16 ObjectTypeId = 12060;
        #endregion

        
        /// <summary>
        /// The hard-coded values here must be set before the file read, because the file only
        /// overlays them. Any failure while reading leaves these values in place.
        /// </summary>
        public void InitializeDefaults()
        {
            PointsType = 0;
            NumTerms = 10;
            TimeRange = 0;
            CalculateGe = 1;
            MinTime = 0.01;
            MaxTime = 100.0;
            CalculateOppositeSpectrum = 1;
            AutoNumberOfDiscreteTerms = 1;
            NumberOfDiscreteTerms = 6;

            //this gets over-written by defaults in file, if there are valid ones there
            string filename = this.DefaultFileName;
            // FileShare.None makes the open fail with an IOException if another handle holds the
            // file. That, or an IOException from Read, keeps the hard-coded values.
            if (File.Exists(filename))
            {
                // If the file exists, override the defaults with what's in the file
                try
                {
                    using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        using (BinaryReader reader = new BinaryReader(fs, Encoding.UTF8))
                        {
                            // The read goes into a copy, so a failure partway through leaves this
                            // unchanged. EndOfStreamException from a truncated file is an
                            // IOException and is caught. Other exception types propagate.
                            SpectrumModelInputParameters loaded = this;
                            loaded.Read(reader, new FastSerializationLog(), null);
                            this = loaded;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Writes the current values to the per-user defaults file that InitializeDefaults reads.
        /// Exceptions from opening or serializing reach the caller, and the finally block closes
        /// the stream whenever it was opened.
        /// </summary>
        public void SaveDefaults()
        {
            string filename = this.DefaultFileName;

            Stream stream = null;
            try
            {
                    // Create truncates an existing file before writing from its start.
                    stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);

                    FastBinaryFormatter formatter = new FastBinaryFormatter();

                    formatter.FastSerialize(stream, this, null);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// For example, this combines the current user's "Analysis" data path with the file name
        /// "AnalysisInputParameters SpectrumStep.TAAnalysis".
        /// </summary>
        private string DefaultFileName
        {
            get
            {
                return Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "Analysis"),
                    String.Format("AnalysisInputParameters {0}.TAAnalysis", "SpectrumStep"));
            }
        }

        #region IWritable

        /// <summary>
        /// Forwards to the static overload with a copy of this. An anonymous method inside a struct
        /// cannot use this, so the delegate captures the parameter instead.
        /// </summary>
        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Write(this, writer, context, entityIdToUse, elementKeyword);
        }

        private static EntityId? Write(SpectrumModelInputParameters instance, IWriter writer, Object context, EntityId? entityIdToUse, Keyword elementKeyword)
        {
            // The returned entity id is the one the wrapper stores to refer to this entity.
            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                eid,
                ObjectTypeId,
                Version,
                delegate(IWriter w, EntityId eid2, object ctx)
                {
                    // The field order here must match the read order in FastReadContent. Every
                    // field is marked for both the Native and Legacy targets.
                    w.WriteField(eid2, Fields.MaxNumberOfTerms, instance.MaxNumberOfTerms, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.PointsType, instance.PointsType, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.NumberOfTerms, instance.NumTerms, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.TimeRange, instance.TimeRange, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.CalculateGe, instance.CalculateGe, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.DoubleMinTime, instance.MinTime, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.DoubleMaxTime, instance.MaxTime, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.CalculateOppositeSpectrum, instance.CalculateOppositeSpectrum, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.AutoNumberOfDiscreteTerms, instance.AutoNumberOfDiscreteTerms, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                    w.WriteField(eid2, Fields.NumberOfDiscreteTerms, instance.NumberOfDiscreteTerms, TargetFormatFlags.Native | TargetFormatFlags.Legacy);
                },
                context);

            return eid;
        }

        /// <summary>
        /// PreRead reports whether content follows, along with its version and length. Content is
        /// read and PostRead called only when it returns true, and that flag is also the return
        /// value. Because this is a struct, the values land in the variable Read is called on.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // preread gets everything ready to read
            // returns true if we have work to do; false if bail early
            FastSerializationReadHelper2 prereadHelper =
                new FastSerializationReadHelper2(
                    ObjectTypeId,
                    Version,
                    reader,
                    log,
                    this);

            byte thisVersion;
            int thisLength;
            bool readingRequired = prereadHelper.PreRead(out thisVersion, out thisLength);

            switch (readingRequired)
            {
                case true:

                    FastReadContent(
                        reader,
                        log,
                        thisVersion,
                        thisLength,
                        o);

                    prereadHelper.PostRead();

                    break;
                default:
                    break;
            }

            prereadHelper = null;

            return readingRequired;
        }

        /// <summary>
        /// Reads five Int16 values, two doubles and one Int16 in a fixed order: 5×2 + 2×8 + 2 = 28
        /// bytes. Version 2 adds two more Int16 values, for 32 bytes.
        /// </summary>
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            this.MaxNumberOfTerms = reader.ReadInt16();
            this.PointsType = reader.ReadInt16();
            this.NumTerms = reader.ReadInt16();
            this.TimeRange = reader.ReadInt16();
            this.CalculateGe = reader.ReadInt16();
            this.MinTime = reader.ReadDouble();
            this.MaxTime = reader.ReadDouble();
            this.CalculateOppositeSpectrum = reader.ReadInt16();

            // Version 1 data has no discrete-term fields, so they fall back to automatic, with 6
            // terms.
            AutoNumberOfDiscreteTerms = 1; //default to auto now, because the option was added later
            NumberOfDiscreteTerms = 6;
            if( thisVersion > 1 )
            {
                AutoNumberOfDiscreteTerms = reader.ReadInt16();
                NumberOfDiscreteTerms = reader.ReadInt16();
            }

            return true;
        }

        #endregion
    }
}
