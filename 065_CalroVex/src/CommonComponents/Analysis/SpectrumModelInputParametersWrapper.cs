/*
 * Wraps SpectrumModelInputParameters in a reference type so it can act as bespoke input options
 * and be cloned and copied. Write emits its own entity, whose content is one field holding the id
 * of the struct's separately written entity. Both entities use type 12060, with version 1 for the
 * wrapper and version 2 for the struct. Read checks the wrapper header and then reads the struct
 * from the stream. SaveDefaults takes the values from an attached options form when there is one.
 */
using System;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using IWritable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable;
using ILegacyFormatReadable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using TargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.IO;
using WriteContentHandler = CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    public class SpectrumModelInputParametersWrapper : IBespokeInputOptions, IWritable, ILegacyFormatReadable, ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// When set, SaveDefaults saves this form's current options instead of SpectrumParameters.
        /// </summary>
        public SpectrumOptionsForm ActiveForm { get; set; }

        /// <summary>
        /// This is a field, not a property. That lets FastReadContent call Read on the stored
        /// struct itself rather than on a temporary copy.
        /// </summary>
        public SpectrumModelInputParameters SpectrumParameters;

        /// <summary>
        /// Write does not store this, and CopyFrom does not copy it, so a clone starts with null.
        /// </summary>
        public string Description;

        public void SaveDefaults()
        {
            // Works on a local copy, so saving never changes SpectrumParameters, even when the
            // form's values are used.
            SpectrumModelInputParameters spectrumParameters = SpectrumParameters;
            if (ActiveForm != null)
            {
                spectrumParameters = ActiveForm.GetOptions();
            }

            spectrumParameters.SaveDefaults();
        }

        #region IWritable

        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {

            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                eid,
                this.ObjectTypeId,
                this.Version,
                FastWriteContent,
                context);

            return eid;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // preread gets everything ready to read
            // returns true if we have work to do; false if bail early
            FastSerializationReadHelper2 prereadHelper =
                new FastSerializationReadHelper2(
                    this.ObjectTypeId,
                    this.Version,
                    reader,
                    log,
                    this);

            byte thisVersion;
            int thisLength;
            bool readingRequired = prereadHelper.PreRead(out thisVersion, out thisLength);

            switch (readingRequired)
            {
                case true:

                    this.FastReadContent(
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
        /// The struct is written first to get its entity id, and that id then becomes the single
        /// field of the wrapper's content.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {

            EntityId? spectrumInputParamsId = this.SpectrumParameters.Write(writer, context);
            writer.WriteField(entityId, Fields.SpectrumModelInputParameters, spectrumInputParamsId);

        }

        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // The result of the struct's own Read becomes this method's result. Read then passes
            // it on only through the wrapper's PostRead path.
            bool success = this.SpectrumParameters.Read(reader, log, o);
            return success;
        }

        byte Version
        {
            get
            {
                return 0x1;
            }
        }

        short ObjectTypeId
        {
            get
            {
                return 12060;
            }
        }
        #endregion

        /// <summary>
        /// The clone gets only the struct values through CopyFrom. ActiveForm and Description stay
        /// unset.
        /// </summary>
        public object Clone()
        {
            SpectrumModelInputParametersWrapper wrapper = new SpectrumModelInputParametersWrapper();
            wrapper.CopyFrom(this);
            return wrapper;
        }

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            SpectrumModelInputParametersWrapper wrapper = o as SpectrumModelInputParametersWrapper;

            CheckParameter.ForAsFailure(wrapper);

            // Assigning the struct copies all its fields, so later changes to either wrapper's
            // parameters do not reach the other.
            SpectrumParameters = wrapper.SpectrumParameters;
        }
    }
}
