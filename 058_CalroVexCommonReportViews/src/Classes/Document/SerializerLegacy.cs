/*
 * Supports an older storage shape in which the text buffer bytes and the block definitions travel
 * separately instead of in one packed array. Serialize fills a SerializedContent with the buffer
 * bytes and both definition sets. Deserialize takes raw buffer bytes plus one combined block list,
 * sorts the blocks itself, then follows the same load, hydrate and sync steps as the base class.
 * Template loads hand the user blocks to the block remover instead of the caller's delegate.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Classes.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;
using Unity.Resolution;


namespace CalroVex.Common.ReportViews.Classes.Document
{
    class SerializerLegacy<TEnum, S> : Serializer<TEnum, S>, ILegacySerialize<TEnum, S>
                               where TEnum : struct, IComparable, IFormattable, IConvertible
                                 where S   : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Used only when Deserialize is called with isTemplate true.
        /// </summary>
        IBlockRemover<TEnum> BlockRemover { get; }

        public SerializerLegacy(IUnityContainer container) : base(container)
        {
            BlockRemover = Container.Resolve<IBlockRemover<TEnum>>();
        }

        /// <summary>
        /// Hides the base Serialize that returns a packed array; here the buffer and the
        /// definitions are stored as separate members.
        /// </summary>
        public ISerializedContent<TEnum, S> Serialize()
        {
            var serialized = Container.Resolve<ISerializedContent<TEnum, S>>() as SerializedContent<TEnum, S>;

            GetBlockDefinitions(out IBlockDefinitions<TEnum> blocks, out IBlockDefinitions<S> blocks_sp);
            serialized.SerializedTextControlContent = SerializeBuffer();
            serialized.AppBlocks = blocks;
            serialized.SpecialBlocks = blocks_sp;

            return serialized;
        }

        /// <summary>
        /// data is buffer bytes as produced by SerializeBuffer, not the packed array; null returns
        /// without change.
        /// </summary>
        public void Deserialize(byte[] data, IBlockDefinitions<TEnum> blocks, BlockLoadDelegate<TEnum> blockLoadDelegate, bool isTemplate = false)
        {
            if (data == null)
                return;

            var rBufferText = Container.Resolve<ICommonText>("Back");
            rBufferText.Create();

            ReportContext.Images = Container.Resolve<IReportDocumentImages<TEnum>>("short_ctor",
                                                                                   new ParameterOverride("container", Container),
                                                                                   new ParameterOverride("txCommon", rBufferText));

            ReportContext.ClearDictionaries();

            lock (rBufferText)
            {
                try
                {
                    var user_blocks = new BlockDefinitions<S>();
                    var blockImages = new List<IImageBlockDefinition<TEnum>>();

                    var newUserDefs = new BlockDefinitions<TEnum>();

                    // Each block is sorted by kind: an image block goes to blockImages, a
                    // SpecialDateField or SpecialTimeField goes to user_blocks (cast through
                    // object to IBlockDefinition<S>, which throws if not implemented), and
                    // anything else goes to newUserDefs.
                    foreach (var block in blocks)
                    {
                        var blockType = block.ElementType.ToString();

                        var blockImage = block as IImageBlockDefinition<TEnum>;
                        
                        var isBlockImage = blockImage != null;

                        if (isBlockImage)
                        {
                            blockImages.Add(blockImage);
                        }

                        if (blockType == "SpecialTimeField" ||
                            blockType == "SpecialDateField")
                        {
                            user_blocks.Add((IBlockDefinition<S>)(object)block);
                        }
                        else if (!isBlockImage)
                            newUserDefs.Add(block);
                    }

                    // The flag is set only after sorting, but the finally block still resets it if
                    // sorting throws.
                    Deserializing = true;
                    DeserializeBuffer(data, rBufferText);

                    lock (ReportContext.Dictionary)
                    {

                        BeginLoadBlocks(rBufferText);
                        loadSpecialBlocksDelegate(user_blocks, rBufferText);
                        loadImageBlocksDelegate(blockImages, rBufferText);
                        // For templates, BlockRemover receives the user blocks and the current
                        // images instead of the caller's delegate.
                        if (isTemplate)
                            BlockRemover.RemoveBlockItemsOnLoad(rBufferText, newUserDefs, ReportContext.Images);
                        else
                            blockLoadDelegate(newUserDefs);
                        EndLoadBlocks();

                        Hydrator.Hydrate(rBufferText, ReportContext, false);

                        lock (Front)
                        {
                            BufferSync.Sync(Front, rBufferText);
                            Front.ClearUndo();

                            var newImages = Container.Resolve<IReportDocumentImages<TEnum>>("long_ctor",
                                                                                            new ParameterOverride("container", Container),
                                                                                            new ParameterOverride("txCommon", Front),
                                                                                            new ParameterOverride("source", ReportContext.Images));

                            ReportContext.Images.ClearBlocks();
                            ReportContext.Images = newImages;

                            Manipulator.DeselectFieldsAndResetScroll(Front);
                        }
                    }
                    // Unlike the packed Deserialize, IsDirty is left as it is here.
                    rBufferText.ResetContents();
                }
                finally
                {
                    Deserializing = false;
                    (rBufferText as IDisposable)?.Dispose();
                }
            }
        }
    }
}
