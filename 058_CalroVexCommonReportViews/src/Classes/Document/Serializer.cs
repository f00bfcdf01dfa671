/*
 * Converts a report between its live editable state and one byte array, and back again. Serialize
 * copies the Front text into a back buffer resolved for the call, dehydrates it, collects block
 * definitions and packs three byte arrays (buffer, special blocks, user blocks) with
 * BinaryFormatter. Deserialize reads them back in the same order, recreates the blocks in a new
 * back buffer, hydrates it and syncs it into Front. Both directions take ReportContext.Dictionary
 * before Front, and each back buffer is disposed at the end. The Deserializing flag is true only
 * while a load runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Classes.Extenders;
using CalroVex.Common.ReportViews.Classes.Blocks;
using Unity;
using Unity.Resolution;

using TXTextControl;


namespace CalroVex.Common.ReportViews.Classes.Document
{
    /// <summary>
    /// TEnum types the user block definitions and S the special field blocks; both carry the
    /// value-type constraints that IBlockDefinitions requires.
    /// </summary>
    class Serializer<TEnum, S> : IDeserializing, ISerialize<TEnum>
            where TEnum : struct, IComparable, IFormattable, IConvertible
            where S     : struct, IComparable, IFormattable, IConvertible
    {
        protected IUnityContainer Container { get; }

        protected IReportContext<TEnum, S> ReportContext { get; }

        protected IDeHydration<TEnum, S> DeHydrator { get; }
        protected IHydration<TEnum, S> Hydrator { get; }

        protected IManipulator<TEnum> Manipulator { get; }
        IBlockMaker<TEnum> BlockMaker { get; }

        ISpecialCreator<TEnum, S> SpecialCreator { get; }

        protected ICommonText Front { get; }

        protected IBufferSync BufferSync { get; }

        /// <summary>
        /// Snapshot of the back buffer's images, taken by BeginLoadBlocks; it is non-null only
        /// between BeginLoadBlocks and EndLoadBlocks.
        /// </summary>
        List<Image> LoadBlocksSafeList { get; set; }


        /// <summary>
        /// Every collaborator is resolved once here, and a null container throws before any of them
        /// is resolved.
        /// </summary>
        public Serializer(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();

            ReportContext = container.Resolve<IReportContext<TEnum, S>>();
            Manipulator = container.Resolve<IManipulator<TEnum>>();
            SpecialCreator = container.Resolve<ISpecialCreator<TEnum, S>>();

            BufferSync = container.Resolve<IBufferSync>();

            // The "Front" text is the displayed buffer, and every access to it in this class
            // happens under lock(Front).
            Front = container.Resolve<ICommonText>("Front");

            BlockMaker = container.Resolve<IBlockMaker<TEnum>>();
            Hydrator = container.Resolve<IHydration<TEnum, S>>();
            DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
        }

        /// <summary>
        /// Set to true for the span of a load and reset in a finally block, so it falls back to
        /// false even when loading throws.
        /// </summary>
        public bool Deserializing { get; set; }

        public virtual byte[] Serialize()
        {
            byte[] bytes;

            // GetBlockDefinitions and SerializeBuffer each sync and dehydrate their own back
            // buffer from Front, so Front is copied twice per save.
            GetBlockDefinitions(out IBlockDefinitions<TEnum> blocks, out IBlockDefinitions<S> blocks_sp);

            using (var memStr = new MemoryStream())
            {

                var formatThing = new BinaryFormatter();


                // The order of these three writes is the stored format: the private Deserialize
                // reads the buffer, then special blocks, then user blocks, so any reordering must
                // be mirrored there.
                formatThing.Serialize(memStr, SerializeBuffer());
                formatThing.Serialize(memStr, SerializeBlocks(blocks_sp));
                formatThing.Serialize(memStr, SerializeBlocks(blocks));

                bytes = memStr.ToArray();

                // The dirty flag is cleared only after the whole array is built; if any write
                // throws, it stays set.
                ReportContext.IsDirty.Value = false;
            }
            return bytes;
        }

        /// <summary>
        /// Null data returns at once and leaves the context, images and dictionaries untouched.
        /// </summary>
        public virtual void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockloadDelegate)
        {
            if (data == null)
                return;

            var rBufferText = Container.Resolve<ICommonText>("Back");
            rBufferText.Create();

            // The images are bound to the back buffer first (short_ctor), so block loading places
            // images there; after the sync they are replaced by a long_ctor set bound to Front.
            ReportContext.Images = Container.Resolve<IReportDocumentImages<TEnum>>("short_ctor",
                                                                                   new ParameterOverride("container", Container),
                                                                                   new ParameterOverride("txCommon", rBufferText));

            // The dictionaries are emptied before loading, so fields of the previous report do not
            // mix with the loaded ones.
            ReportContext.ClearDictionaries();

            lock (rBufferText)
            {
                try
                {
                    Deserializing = true;

                    Deserialize(data, out IBlockDefinitions<S> blocks_sp, out IBlockDefinitions<TEnum> blocks, rBufferText);

                    lock (ReportContext.Dictionary)
                    {
                        // Image definitions are split from the other user blocks: images are
                        // recreated by SpecialCreator, and all other blocks go to the caller's
                        // delegate.
                        var blockImages = new List<IImageBlockDefinition<TEnum>>(
                            blocks.Where(block => block is IImageBlockDefinition<TEnum>)
                                  .ToList()
                                  .Cast<IImageBlockDefinition<TEnum>>());

                        var newUserDefs = new BlockDefinitions<TEnum>(blocks.Where(block => !(block is IImageBlockDefinition<TEnum>)));

                        // Images are snapshotted, then special fields, image blocks and the
                        // caller's blocks are loaded, then the snapshot is dropped; hydration runs
                        // only once every block is in the buffer.
                        BeginLoadBlocks(rBufferText);
                        loadSpecialBlocksDelegate(blocks_sp, rBufferText);
                        loadImageBlocksDelegate(blockImages, rBufferText);
                        blockloadDelegate(newUserDefs);
                        EndLoadBlocks();

                        Hydrator.Hydrate(rBufferText, ReportContext, false);

                        lock (Front)
                        {
                            // The arguments are (destination, source): here the loaded back buffer
                            // is copied into Front, the reverse of SerializeBuffer. Clearing undo
                            // afterwards stops undo from stepping back into the previous report.
                            BufferSync.Sync(Front, rBufferText);
                            Front.ClearUndo();

                            // The new image set is built from the short_ctor set passed as
                            // "source" but bound to Front; the old set's blocks are cleared before
                            // the swap.
                            var newImages = Container.Resolve<IReportDocumentImages<TEnum>>("long_ctor",
                                                                                            new ParameterOverride("container", Container),
                                                                                            new ParameterOverride("txCommon", Front),
                                                                                            new ParameterOverride("source", ReportContext.Images));

                            ReportContext.Images.ClearBlocks();

                            ReportContext.Images = newImages;

                            Manipulator.DeselectFieldsAndResetScroll(Front);
                        }
                    }
                    rBufferText.ResetContents();
                    ReportContext.IsDirty.Value = false;
                }
                finally
                {
                    // Runs on success and on failure: the flag is reset and the back buffer
                    // disposed.
                    Deserializing = false;
                    (rBufferText as IDisposable)?.Dispose();
                }
            }
        }
        /// <summary>
        /// Copies Front into a new back buffer and dehydrates it under the dictionary lock, then
        /// saves it in InternalUnicodeFormat, the same format DeserializeBuffer loads.
        /// </summary>
        protected byte[] SerializeBuffer()
        {
            byte[] bytes;
            var               rBufferText = Container.Resolve<ICommonText>("Back");
                   rBufferText.Create();
                   lock (ReportContext.Dictionary)
                   {

                       lock (Front)
                       {
                           BufferSync.Sync(rBufferText, Front);
                       }
                       DeHydrator.DeHydrate(rBufferText, ReportContext);
                   }

                   rBufferText.Save(out bytes, BinaryStreamType.InternalUnicodeFormat);
                   rBufferText.ResetContents();

                   (rBufferText as IDisposable)?.Dispose();

            return bytes;
        }

        /// <summary>
        /// Both writers are disposed before ToArray, so their buffered data reaches ms; the
        /// BinaryWriter is created with leaveOpen true, so ms is still open to read.
        /// </summary>
        protected byte[] SerializeBlocks<T>(IBlockDefinitions<T> blocks) where T : struct, IComparable, IFormattable, IConvertible
        {
            using (var ms = new MemoryStream())
            {

                using (var bw = new BinaryWriter(ms, new UTF8Encoding(), true))
                    using (var lw = new LegacyTriFileFormatWriter(bw, true))
                        blocks.Write(lw, blocks);


                return ms.ToArray();
            }
        }

        /// <summary>
        /// Only IFieldBlock&lt;S&gt; entries are handled, and other blocks are skipped. The
        /// ElementType name picks the adapter key: SpecialDateField resolves the "Date" field
        /// adapter, and any other name throws and aborts the whole load.
        /// </summary>
        protected void loadSpecialBlocksDelegate(IBlockDefinitions<S>  blocks, ICommonText buffer)
        {
            foreach (var block in blocks)
            {
                if (block is IFieldBlock<S>)
                {
                    IFieldBlock<S> fBlock   = block as IFieldBlock<S>;
                    string           key;

                    switch(fBlock.ElementType.ToString())
                    {
                        case "SpecialTimeField":
                                key = "Time";
                            break;
                            case "SpecialDateField":
                                key = "Date";
                            break;
                            default:
                                throw new Exception("Unknown SpecialReportType");
                    }

                    fBlock.Source = Container.Resolve<IFieldAdapter<S>>(key);
                    SpecialCreator.Create(fBlock, buffer);
                }
            }
        }

        protected void loadImageBlocksDelegate(IList<IImageBlockDefinition<TEnum>> blocks, ICommonText buffer)
        {
            foreach (var block in blocks)
            {
                SpecialCreator.Create(block, buffer);
            }
        }

        /// <summary>
        /// Reads the three objects in the order Serialize wrote them; each is cast to byte[].
        /// </summary>
        protected void Deserialize(byte[] data, out IBlockDefinitions<S> specialBlocks,
                                                out IBlockDefinitions<TEnum> blocks,
                                                ICommonText buffer)
        {
            using (var memStr = new MemoryStream(data))
            {
                // Any type the formatter asks this binder to resolve is rejected with
                // SerializationException; the expected payload is just the three byte arrays.
                var formatThing = new BinaryFormatter { Binder = new ByteArrayOnlyBinder() };

                DeserializeBuffer((byte[])formatThing.Deserialize(memStr), buffer);
                specialBlocks = DeserializeBlocks<S>((byte[])formatThing.Deserialize(memStr));
                blocks        = DeserializeBlocks<TEnum>((byte[])formatThing.Deserialize(memStr));
            }
        }

        protected void DeserializeBuffer(byte[] data, ICommonText buffer)
        {
            lock (buffer)
            {
                buffer.Load(data, BinaryStreamType.InternalUnicodeFormat);
            }
        }

        /// <summary>
        /// Fills a freshly resolved definitions container from the bytes; the raw array is passed
        /// to Read along with the reader.
        /// </summary>
        protected IBlockDefinitions<T> DeserializeBlocks<T>(byte[] bytes) where T : struct, IComparable, IFormattable, IConvertible
        {
            var blocks = Container.Resolve<IBlockDefinitions<T>>();

            using (var memstr = new MemoryStream(bytes))
            {
                var br = new BinaryReader(memstr);

                blocks.Read(br, null, bytes);
            }

            return blocks;
        }

        /// <summary>
        /// The buffer must implement IFormattedText. Its images are copied into an array sized to
        /// their count, so the snapshot list is separate from the live collection.
        /// </summary>
        protected void BeginLoadBlocks(ICommonText buffer)
        {
            Image[] images = new Image[0];

            lock (buffer)
            {
                var txTextControl = buffer as IFormattedText;
            
                Array.Resize(ref images, txTextControl.Images.Count);
                txTextControl.Images.CopyTo(images, 0);
            }
            LoadBlocksSafeList = images.ToList();
        }

        protected void EndLoadBlocks()
        {
            LoadBlocksSafeList = null;
        }

        // PUBLIC INTERFACE
        public void GetBlockDefinitions(out IBlockDefinitions<TEnum> userBlockDefinitions,
                                        out IBlockDefinitions<S>       specialBlockDefinitions)
        {
            userBlockDefinitions = Container.Resolve<IBlockDefinitions<TEnum>>();
            specialBlockDefinitions = Container.Resolve<IBlockDefinitions<S>>();

                    var rBufferText = Container.Resolve<ICommonText>("Back");
                    rBufferText.Create();

                    lock (ReportContext.Dictionary)
                    {
                        lock (Front)
                        {
                            BufferSync.Sync(rBufferText, Front);
                        }
                        DeHydrator.DeHydrate(rBufferText, ReportContext);

                        // User blocks start from the current image set's definitions, then gain
                        // table-list, table, text-field and image definitions in that order.
                        userBlockDefinitions = ReportContext.Images.GetBlockDefinitions();


                        // Table blocks are found first so the table-list definitions can be built
                        // from them; the list entries are added ahead of the tables themselves.
                        var tableblocks = BlockMaker.GetTableBlockDefinitions(rBufferText);
                        userBlockDefinitions.AddRange(BlockMaker.GetTableListBlockDefinitions(tableblocks, rBufferText));
                        userBlockDefinitions.AddRange(tableblocks);

                        userBlockDefinitions.AddRange(BlockMaker.GetTextFieldBlockDefinitions<TEnum>(ReportContext.FieldDictionary));
                        userBlockDefinitions.AddRange(BlockMaker.GetImageDefinitions());

                        // Special definitions come only from SpecialFieldDictionary.
                        specialBlockDefinitions = BlockMaker.GetTextFieldBlockDefinitions<S>(ReportContext.SpecialFieldDictionary);
                    }

                    (rBufferText as IDisposable)?.Dispose();
        }

        /// <summary>DEPRECATED: USE void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockloadDelegate)</summary>
        [Obsolete("DEPRECATED: USE void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockloadDelegate)")]
        public void Deserialize(byte[] data, LoadBlocksDelegate<TEnum> loadBlocksDelegate)
        {
            // Always throws; callers must use the BlockLoadDelegate overload.
            throw new NotImplementedException("DEPRECATED: USE void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockloadDelegate)");
        }

        /// <summary>
        /// Binds no type at all: BindToType throws for every name, so deserialization fails on any
        /// object whose type must be looked up.
        /// </summary>
        sealed class ByteArrayOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in report data: " + typeName);
            }
        }
    }
}
