/*
 * Copies the whole content of one text control into another. It saves the source to a byte array
 * in the internal Unicode format and loads that array into the target, creating the target first
 * if needed. After the load it copies each image's horizontal and vertical scaling from the source
 * to the target image with the same ID.
 */
namespace CalroVex.Common.ReportViews.Classes.Buffers {
    using System;
    using CalroVex.Common.ReportViews.Interfaces;
    using TXTextControl;

    internal class BufferSync : IBufferSync {
        public virtual void Sync(ICommonText target, ICommonText source) {
            if (false == target.IsCreated) {
                target.Create();
            }

            byte[] data;
            // The same BinaryStreamType is used to save and to load, so the target receives
            // exactly the bytes the source produced.
            source.Save(out data, BinaryStreamType.InternalUnicodeFormat);
            target.Load(data, BinaryStreamType.InternalUnicodeFormat);

            // And now to fix up the plot image scaling
            SyncImageScaling(target, source);
        }

        /// <summary>
        /// Both controls must also be IFormattedText, otherwise InvalidCastException is thrown.
        /// Sync calls this after the load, so the content has already been replaced by then. Source
        /// images with no target image of the same ID are skipped, and a scaling value is assigned
        /// only when it differs.
        /// </summary>
        protected virtual void SyncImageScaling(ICommonText target, ICommonText source) {
            IFormattedText tgt = target as IFormattedText;
            IFormattedText src = source as IFormattedText;
            if (null == tgt) {
                throw new InvalidCastException("Unable to cast param tgt to type IFormattedText.");
            }
            if (null == src) {
                throw new InvalidCastException("Unable to cast param src to type IFormattedText.");
            }

            foreach (Image img in src.Images) {
                Image tgtImg = tgt.Images.GetItem(img.ID);
                if (null != tgtImg) {
                    if (tgtImg.HorizontalScaling != img.HorizontalScaling) {
                        tgtImg.HorizontalScaling = img.HorizontalScaling;
                    }
                    if (tgtImg.VerticalScaling != img.VerticalScaling) {
                        tgtImg.VerticalScaling = img.VerticalScaling;
                    }
                }
            }
        }
    }
}
