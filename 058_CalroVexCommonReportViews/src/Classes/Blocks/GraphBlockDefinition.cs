using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.CommonComponents.General.FastSerialization;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    /// <summary>   Definition of a graph block. </summary>
    /// <typeparam name="TEnum">                    Type of the enum.</typeparam>
    /// <typeparam name="TEnumKeyword">             Type of the enum keyword.</typeparam>
    public abstract class GraphBlockDefinition<TEnum, TEnumKeyword, TObjectPositionsType, TObjectPositionsLoadContext> :
        BlockBaseDefinition<TEnum, TEnumKeyword>, IGraphBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible where TObjectPositionsType : IWritable, ReportViews.Interfaces.ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        /// <summary>
        /// Stays 96 unless set, copied or read from a record of version 3 or later; older records
        /// keep this value.
        /// </summary>
        private float _dpiX = 96.0f;

        private float _dpiY = 96.0f;

        /// <summary>   Constructor. </summary>
        /// <param name="container">    The container. </param>
        protected GraphBlockDefinition(IUnityContainer container) : base(container)
        {
        }

        /// <summary>   trident width and height of the image when it was inserted in the page. This is the display area </summary>
        /// <value> The size of the image. </value>
        public ISize<float> ImageSize { get; set; }

        /// <summary>   The image size when it was first inserted (the default size) </summary>
        /// <value> The size of the initial image. </value>
        public ISize<float> InitialImageSize { get; set; }
        /// <summary>   The return value for GDI GetDeviceCaps for HORZRES and VERTRES for the device the image is
        ///             displayed on </summary>
        /// <value> Size of the initial source image. </value>
        public ISize<int> InitialSourceImageSize { get; set; }

        /// <summary>   dots (or pixels) per inch. This is queried by the Windows Forms API. </summary>
        /// <value> The dpi x coordinate. </value>
        public float DpiX
        {
            get { return _dpiX; }
            set { _dpiX = value; }
        }

        /// <summary>   dots (or pixels) per inch. This is queried by the Windows Forms API. </summary>
        /// <value> The dpi y coordinate. </value>
        public float DpiY
        {
            get { return _dpiY; }
            set { _dpiY = value; }
        }

        /// <summary>   This is legacy binary data representing information about the inserted graph that is no
        ///             longer used but has to exist only for backwards compatibility. Now Nulled out for faster
        ///             serialization as we no longer use </summary>
        /// <value> The object positions. </value>

        public byte[] ObjectPositions { get; set; }

        /// <summary>
        /// Copies only the sizing and resolution settings plus AdditionalId; ObjectPositions is not
        /// copied, so the target keeps its own.
        /// </summary>
        public void CopySettings(IGraphBlockDefinition<TEnum> source)
        {
            AdditionalId = source.AdditionalId;
            ImageSize = source.ImageSize;
            InitialImageSize = source.InitialImageSize;
            InitialSourceImageSize = source.InitialSourceImageSize;
            _dpiX = source.DpiX;
            _dpiY = source.DpiY;
        }

        /// <summary>   Gets the source size. </summary>
        /// <param name="imageSize">    Size of the image. </param>
        /// <param name="requiredDpiX"> The required dpi x coordinate. </param>
        /// <param name="requiredDpiY"> The required dpi y coordinate. </param>
        /// <returns>   The source size. </returns>
        public ISize<int> GetSourceSize(ISize<float> imageSize, float requiredDpiX, float requiredDpiY)
        {
            // If any guarded width is not positive, the freshly resolved size is returned
            // untouched.
            ISize<int> newSourceImageSize = Container.Resolve<ISize<int>>();
            // Only widths are checked, so a zero InitialImageSize.Height still divides and gives
            // an infinite or NaN ratio before the cast.
            if (imageSize.Width > 0 && InitialSourceImageSize.Width > 0 &&
                InitialImageSize.Width > 0)
            {
                // Scales the source pixel size by how far the display size has moved from its
                // initial size. Example: initial 200 wide, now 300, source 800 gives a ratio of
                // 1.5 and a new width of 1200.
                float actualHorzRatio = imageSize.Width / InitialImageSize.Width;
                float actualVertRatio = imageSize.Height / InitialImageSize.Height;

                // The cast truncates toward zero, so 799.9 becomes 799.
                newSourceImageSize.Width = (int)(InitialSourceImageSize.Width * actualHorzRatio);
                newSourceImageSize.Height = (int)(InitialSourceImageSize.Height * actualVertRatio);
            }
            return newSourceImageSize;
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            IFastSerializationReadHelper2 fastSerializationReadHelper = FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int objectDataLength;

            // PostRead runs only when PreRead succeeds; a failed header leaves the stream where
            // PreRead left it.
            bool success = fastSerializationReadHelper.PreRead(out thisVersion, out objectDataLength);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                fastSerializationReadHelper.PostRead();
            }
            return success;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return global::CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer,
               context,
               entityIdToUse,
               ObjectTypeId,
               Version,
               FastWriteContent);
        }

        /// <summary>   Gets the identifier of this object type. </summary>
        /// <value> The object type  identifier. </value>
        public short ObjectTypeId => 9230;

        /// <summary>
        /// Reading branches on this number (above 1, 2 and 3), so a new trailing field needs a bump
        /// here and a matching branch in FastReadContent.
        /// </summary>
        private byte Version => 4;

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base fields go first; FastReadContent reads them back in the same order, so both
            // sides must change together.
            base.Write(writer, null, entityId);

            writer.WriteField(entityId, Fields.ImageWidth, ImageSize.Width, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.ImageHeight, ImageSize.Height, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.InitialSourceImageWidth, InitialSourceImageSize.Width, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.InitialSourceImageHeight, InitialSourceImageSize.Height, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);


            /*  
                  This data is not used and has become so large that it is very slow to serialize, deserialize and
                  open, close large file for that reason this is nulled out to make it quicker
            */
            byte[] objectPositions = ObjectPositions;
            if (objectPositions == null)
            {
                // A zero length keeps the legacy layout intact, since the reader expects a length
                // field from version 2 on.
                writer.WriteLegacyFormatOnly(0);
            }
            else
            {
                // Legacy is removed here because the legacy form is the raw length and bytes;
                // other formats get the structured sub block instead.
                TargetFormatFlags targetFormatFlags = writer.CurrentTargetFormatFlags & ~TargetFormatFlags.LegacyBinary;
                if ((writer.CurrentTargetFormatFlags & TargetFormatFlags.LegacyBinary) == TargetFormatFlags.LegacyBinary)
                {
                    writer.WriteLegacyFormatOnly(objectPositions.Length);
                    writer.WriteLegacyFormatOnly(objectPositions);
                }
                if (targetFormatFlags != TargetFormatFlags.None)
                {
                    using (ActionOnDisposeScope scope = writer.BeginTargetFormatRestrictionScope(targetFormatFlags))
                    {
                        TObjectPositionsType objectPositionsData = new TObjectPositionsType();
                        using (objectPositionsData as IDisposable)
                        {
                            /*
                                Deserialising it so we can store it in a sub block allowing the schema to occur
                                because it is an array of something. */
                            objectPositionsData.Deserialize(objectPositions, v => v);

                            EntityId? entityIdWritable = objectPositionsData.Write(writer, context);
                            // The sub block is linked to this entity through its id, so it must be
                            // written before the link field.
                            writer.WriteField(entityId, Fields.ObjectPositions, entityIdWritable);
                        }
                    }
                }
            }

            // The legacy order after the positions is dpi, then the initial size, matching the
            // version 3 and version 4 branches in FastReadContent.
            writer.WriteField(entityId, Fields.DpiX, DpiX, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.DpiY, DpiY, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.InitialImageWidth, InitialImageSize.Width, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.InitialImageHeight, InitialImageSize.Height, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = base.Read(reader, log, o);
            if (success)
            {
                SizeF SizeF = ReadSizeF(reader);
                ISize<float> newImageSize = Container.Resolve<ISize<float>>();
                newImageSize.Height = SizeF.Height;
                newImageSize.Width = SizeF.Width;
                Size size = ReadSize(reader);
                ISize<int> newSourceImageSize = Container.Resolve<ISize<int>>();
                newSourceImageSize.Height = size.Height;
                newSourceImageSize.Width = size.Width;
                ImageSize = newImageSize;
                InitialSourceImageSize = newSourceImageSize;
                if (thisVersion > 1)
                {
                    // A non-positive length leaves ObjectPositions as it was, so a block reused
                    // for reading may keep older bytes.
                    int size2 = reader.ReadInt32();
                    if (size2 > 0)
                    {
                        ObjectPositions = reader.ReadBytes(size2);
                    }
                }
                //  FOR Version = 2. INITIALLY THIS was the same as ImageSize because the image is inserted and starts off at it's initial
                //  user interface size, then the user can resize it. 
                //   but need to save it on the original so that we can tell if the user has resized when they insert a new image into the copy of the report
                InitialImageSize = ImageSize;
                // Before the version 3 branch, InitialImageSize defaults to the size just read;
                // version 4 then overwrites it with the stored value.
                if (thisVersion > 2)
                {
                    _dpiX = reader.ReadSingle();
                    _dpiY = reader.ReadSingle();

                    /* FOR Version = 3. INITIALLY THE ImageSize WAS SAVED BUT COULD THEN BE CHANGED BY THE USER WHEN THEY RESIZED THE GRAPH INSIDE THE
                     * TEXT CONTROL However we still need this value later to compare it to see if it has changed when the user copies a report and inserts
                     * part or all of this report as a sub-report of the new one beijng created. The decision is whether or not to calculate a new
                     * image positions array for drill-in points DURING the copy. */
                    if (thisVersion > 3)
                    {
                        SizeF InitialImageSizeF = ReadSizeF(reader);
                        ISize<float> initialImageSize = Container.Resolve<ISize<float>>();
                        initialImageSize.Height = InitialImageSizeF.Height;
                        initialImageSize.Width = InitialImageSizeF.Width;
                        InitialImageSize = initialImageSize;
                    }

                }
                else
                {
                    // Records before version 3 discard the size read above and get a zero source
                    // size, which makes GetSourceSize return an unscaled size.
                    ISize<int> sourceImageSize = Container.Resolve<ISize<int>>();
                    sourceImageSize.Width = Size.Empty.Width;
                    sourceImageSize.Height = Size.Empty.Height;
                    InitialSourceImageSize = sourceImageSize;     //  not sure what these were before version 3
                }
            }
            return success;
        }

        /// <summary>
        /// Width is read before height for both the int and float forms; this must match the writer
        /// order.
        /// </summary>
        private Size ReadSize(BinaryReader reader)
        {
            int tmpWidth = reader.ReadInt32();
            int tmpHeight = reader.ReadInt32();
            return new Size(tmpWidth, tmpHeight);
        }
        private SizeF ReadSizeF(BinaryReader reader)
        {
            float tmpWidth = reader.ReadSingle();
            float tmpHeight = reader.ReadSingle();
            return new SizeF(tmpWidth, tmpHeight);
        }
        public override string ToString()
        {
            return "Graph ImageSize=" + ImageSize?.ToString()
                + " InitialImageSize=" + InitialImageSize?.ToString() +
                " InitialSourceImageSize=" + InitialSourceImageSize?.ToString() +
                " dpi=" + DpiX.ToString() + "," + DpiY.ToString() + " " + base.ToString();
        }
    }
}
