using Immutable2;
using System;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
	/// <summary>
	/// Holds the setup options for the TMA Instrument.
	/// </summary>
	public class TMASetupSectionData : SetupSectionData, IInstrumentItemWritableAndBinaryWritable, IInstrumentItemWritable, IInstrumentItem, ICloneable, IDeepCopyableFrom, IMercuryVersionable, IWritable, IInstrumentItemBinaryWritable, IMercuryBinaryWritable, IInstrumentItemBinaryReadable, IMercuryBinaryReadable
	{
		#region Data members and private methods
		/// <summary>
		/// Private copy of data size(in bytes)
		/// </summary>
        private uint _length = 96;

		#endregion // Data members and private methods

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="T:TMASetupSectionData"/> class.
		/// </summary>
		public TMASetupSectionData()
		{
			// Each new setup gets a fresh procedure id. Clone and CopyFrom then overwrite it with
			// the source's id.
			ProcedureID = Guid.NewGuid();
        }
		#endregion // Constructors
		#region Public Properties

		/// <summary>
		/// Gets the length(in bytes) of this object.  This must be a constant value.
		/// </summary>
		/// <value>The length.</value>
		public override int Length
		{
			// This is the byte count that follows the length field in WriteToBinary: 16 (Guid) +
			// 20 × 4 (uint and float fields) = 96. Adding a field means updating _length too.
			get
			{
				return (int)_length;
			}
		}

		/// <summary>
		/// Gets or sets the procedure ID.
		/// </summary>
		/// <value>The procedure ID.</value>
		public Guid ProcedureID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Sample Shape.
		/// </summary>
		/// <value>The Sample Shape.</value>
		public uint SampleShape
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Sample size parameter 1.
		/// </summary>
		/// <value>The Sample size parameter 1.</value>
		public float SampleSizeParam1
		{
			get;
			set;
		}

		/// <summary>
        /// Gets or sets the Sample size parameter 2.
        /// </summary>
        /// <value>The Sample size parameter 2.</value>
        public float SampleSizeParam2
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Sample size parameter 3.
        /// </summary>
        /// <value>The Sample size parameter 3.</value>
        public float SampleSizeParam3
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the procedure Mode.
        /// </summary>
        /// <value>The procedure Mode.</value>
        public ProcedureModeEnum ProcedureMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the procedure Method.
        /// </summary>
        /// <value>The procedure Method.</value>
        public ProcedureParameterTypeEnum ProcedureParameterType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Method Parameter.
        /// </summary>
        /// <value>The Method Parameter.</value>
        public float MethodParameter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the UsePostTestTempWindow
        /// </summary>
        public bool UsePostTestTempWindow
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the MinPostTestTempWindowVal
		/// </summary>
		public float MinPostTestTempWindowVal
		{
			get;
			set;
		} = 21f;
	
		/// <summary>
        /// Gets or sets the MaxPostTestTempWindowVal
        /// </summary>
        public float MaxPostTestTempWindowVal
		{
			get;
			set;
		} = 25f;

        /// <summary>
        /// Gets or sets the PostTestOpenFurnace
        /// </summary>
        public bool PostTestOpenFurnace
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the PostTestProbeUp
        /// </summary>
        public bool PostTestProbeUp
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the PostTestCoolerOff
        /// </summary>
        public bool PostTestCoolerOff
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the PreTestAutoZeroDimension
		/// </summary>
		public bool PreTestAutoZeroDimension
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the MinPostTestProbeUpTempVal
		/// </summary>
		public float MinPostTestProbeUpTempVal
		{
			get;
			set;
		}
	
		/// <summary>
        /// Gets or sets the MaxPostTestProbeUpTempVal
        /// </summary>
        public float MaxPostTestProbeUpTempVal
		{
			get;
			set;
		}
		/// <summary>
        /// Gets or sets the AirCoolEnable
        /// </summary>
        public bool AirCoolEnable
        {
            get;
            set;
        }

        public float PreLoadForce { get; set; }
        public float StaticTrayWeight { get; set; }
        public bool UseDefaultPreloadForce { get; set; } = true;
        #endregion // Public Properties

        #region Public Methods
		/// <summary>
		/// Reads the data from the reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="instrumentVersion">The instrument version.</param>
		/// <remarks>
		/// PRE    :  instrumentVersion >= 0
		/// POST   : sobject is loaded from binary.
		/// </remarks>
		public void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
			// Base item data comes first. The next UInt32 is the stored length, which is read and
			// discarded because the layout is fixed.
			InstrumentItemBase.ReadFromBinary( (IMercuryVersionable)this, reader );
			reader.ReadUInt32();
            // The Guid takes 16 raw bytes, in the same byte order that ToByteArray produces in
            // WriteToBinary.
            ProcedureID = new Guid( reader.ReadBytes( 16 ) );
			SampleShape = reader.ReadUInt32();
			SampleSizeParam1 = reader.ReadSingle();
			SampleSizeParam2 = reader.ReadSingle();
            SampleSizeParam3 = reader.ReadSingle();
            ProcedureMode = (ProcedureModeEnum)reader.ReadUInt32();
            ProcedureParameterType = (ProcedureParameterTypeEnum)reader.ReadUInt32();
            MethodParameter = reader.ReadSingle();
            // Only a stored 1 becomes true. Any other value, including 2, reads back as false.
            UsePostTestTempWindow = reader.ReadUInt32() == 1 ? true : false;
            MinPostTestTempWindowVal = reader.ReadSingle();
            MaxPostTestTempWindowVal = reader.ReadSingle();
            PostTestOpenFurnace = reader.ReadUInt32() == 1 ? true : false;
            PostTestProbeUp = reader.ReadUInt32() == 1 ? true : false;
            PostTestCoolerOff = reader.ReadUInt32() == 1 ? true : false;
			PreTestAutoZeroDimension = reader.ReadUInt32() == 1 ? true : false;
			MinPostTestProbeUpTempVal = reader.ReadSingle();
            MaxPostTestProbeUpTempVal = reader.ReadSingle();
            // AirCoolEnable is stored after the two probe-up temperatures. This order must match
            // WriteToBinary and the FastSerialization Write.
            AirCoolEnable = reader.ReadUInt32() == 1 ? true : false;
            // The preload and tray fields close the record. Their order here must mirror the
            // writers.
            PreLoadForce = reader.ReadSingle();
            StaticTrayWeight = reader.ReadSingle();
            UseDefaultPreloadForce = reader.ReadUInt32() == 1 ? true : false;
        }

        /// <summary>
        /// Writes this instance to the FastSerialization <paramref name="writer"/>
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            // Reuses entityIdToUse when one is given, otherwise the writer allocates the next id.
            // The id is returned to the caller.
            var entityId = writer.GetNextEntityId( entityIdToUse );

            InstrumentItemBase.Write( (IInstrumentItemWritable)this, writer, entityId );
            // Length goes only to the legacy format, where it keeps the same prefix that
            // WriteToBinary writes.
            writer.WriteLegacyFormatOnly( Length );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureId, ProcedureID );
            // SampleShape is a raw uint here and is written through the SampleShapesEnum to legacy
            // SampleShape mapping.
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleShape, typeof( SampleShapesEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.SampleShape ), SampleShape );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleSizeParam1, SampleSizeParam1 );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleSizeParam2, SampleSizeParam2 );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleSizeParam3, SampleSizeParam3 );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureMode, typeof( ProcedureModeEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.ProcedureMode ), (uint)ProcedureMode );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureParameterType, typeof( ProcedureParameterTypeEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.ProcedureParameterType ), (uint)ProcedureParameterType );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MethodParameter, MethodParameter );
            // Booleans are written as 1 or 0 for the legacy format and as real bools for the other
            // formats. See WriteBooleanAsUInt32.
            WriteBooleanAsUInt32( writer, entityId, UsePostTestTempWindow, CalroVex.Common.LegacyTriFileFormat.Fields.UsePostTestTempWindow );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MinPostTestTempWindow, MinPostTestTempWindowVal );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MaxPostTestTempWindow, MaxPostTestTempWindowVal );
            WriteBooleanAsUInt32( writer, entityId, PostTestOpenFurnace, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestOpenFurnace );
            WriteBooleanAsUInt32( writer, entityId, PostTestProbeUp, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestProbeUp );
            WriteBooleanAsUInt32( writer, entityId, PostTestCoolerOff, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestCoolerOff );
            WriteBooleanAsUInt32( writer, entityId, PreTestAutoZeroDimension, CalroVex.Common.LegacyTriFileFormat.Fields.PreTestAutoZeroDimension );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MinPostTestProbeUpTemperature, MinPostTestProbeUpTempVal );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MaxPostTestProbeUpTemperature, MaxPostTestProbeUpTempVal );
            WriteBooleanAsUInt32( writer, entityId, AirCoolEnable, CalroVex.Common.LegacyTriFileFormat.Fields.AirCoolEnable );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.PreLoadForce, PreLoadForce );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.StaticTrayWeight, StaticTrayWeight );
            WriteBooleanAsUInt32( writer, entityId, UseDefaultPreloadForce, CalroVex.Common.LegacyTriFileFormat.Fields.UseDefaultPreloadForce );
            return entityId;
        }

        /// <summary>
        /// Legacy output gets a 4-byte 1 or 0 so its layout matches the binary record. Every other
        /// active format gets the field as a bool.
        /// </summary>
        private static void WriteBooleanAsUInt32( IWriter writer, EntityId entityId, bool value, Field<bool> field )
        {
            var tff = writer.CurrentTargetFormatFlags;
            if ((tff & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy)
            {
                writer.WriteLegacyFormatOnly( value ? 1u : 0u );
            }
            // Legacy is stripped from the flags so the typed field is not written a second time
            // into the legacy stream.
            var tffToUse = tff & ~TargetFormatFlags.Legacy;
            if (tffToUse != TargetFormatFlags.None)
            {
                // The restriction scope limits the typed write to the non-legacy formats and is
                // undone when the scope is disposed.
                using (writer.BeginTargetFormatRestrictionScope( tffToUse ))
                {
                    writer.WriteField( entityId, field, value );
                }
            }
        }

        /// <summary>
        /// Writes the data to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <remarks>
        /// PRE    :  instrumentVersion >= 0
        /// POST   : sobject is saved as binary.
        /// </remarks>
        public void WriteToBinary( BinaryWriter writer, int instrumentVersion )
		{
			// Base item data comes first, then the 4-byte length (96), then exactly 96 bytes of
			// fields in the order ReadFromBinary expects.
			InstrumentItemBase.WriteToBinary( (IInstrumentItemBinaryWritable)this, writer );

			writer.Write( Length );
            writer.Write( ProcedureID.ToByteArray() );
			writer.Write( SampleShape );
			writer.Write( SampleSizeParam1 );
            writer.Write( SampleSizeParam2 );
			writer.Write( SampleSizeParam3 );
			writer.Write( (uint)ProcedureMode );
			writer.Write( (uint)ProcedureParameterType );
			writer.Write( MethodParameter );
            // Booleans are stored as 4-byte 1 or 0, since ReadFromBinary treats only 1 as true.
            writer.Write( UsePostTestTempWindow ? (uint)1 : (uint)0 );
            writer.Write( MinPostTestTempWindowVal );
	        writer.Write( MaxPostTestTempWindowVal );
            writer.Write( PostTestOpenFurnace ? (uint)1 : (uint)0 );
            writer.Write( PostTestProbeUp ? (uint)1 : (uint)0 );
            writer.Write( PostTestCoolerOff ? (uint)1 : (uint)0 );
            writer.Write( PreTestAutoZeroDimension ? (uint)1 : (uint)0 );
	        writer.Write( MinPostTestProbeUpTempVal );
	        writer.Write( MaxPostTestProbeUpTempVal );
            // AirCoolEnable follows the probe-up temperatures. Moving it would misalign every
            // field after it on read.
            writer.Write( AirCoolEnable ? (uint)1 : (uint)0 );

            writer.Write( PreLoadForce );
            writer.Write( StaticTrayWeight );
            writer.Write( UseDefaultPreloadForce ? 1u : 0u );
        }

		#endregion
		#region Clone and CopyFrom methods
		/// <summary>
		/// Creates a duplicate of this object.
		/// </summary>
		/// <remarks>
		/// PRE    : none.
		/// POST   : ret is a duplicate of this object.
		/// </remarks>
		/// <returns>A duplicate of TMASetupSectionData.</returns>
		public override object Clone()
		{
			var ret = new TMASetupSectionData();
			ret.CopyFrom( this );

			return ret;
		}

		/// <summary>
		/// Replicates the settings from <paramref name="o"/> to this object.
		/// </summary>
		/// <remarks>
		/// PRE    : <paramref name="o"/> is of type TMASetupSectionData and not null.
		/// POST   : This object is a duplicate of <paramref name="o"/>.
		/// </remarks>
		/// <param name="o">The object to copy settings from.</param>
		public override void CopyFrom( object o )
		{
			// The base copy runs first. Then the source must be a non-null TMASetupSectionData.
			base.CopyFrom( o );

			CheckParameter.ForNull( o );

			var src = o as TMASetupSectionData;
			CheckParameter.ForAsFailure( src );

			// The id is rebuilt from its 16 bytes. Copying it directly would give the same value.
			ProcedureID = new Guid( src.ProcedureID.ToByteArray() );
			SampleShape = src.SampleShape;
			SampleSizeParam1 = src.SampleSizeParam1;
			SampleSizeParam2 = src.SampleSizeParam2;
			SampleSizeParam3 = src.SampleSizeParam3;
			ProcedureMode = src.ProcedureMode;
			ProcedureParameterType = src.ProcedureParameterType;
			MethodParameter = src.MethodParameter;
			UsePostTestTempWindow = src.UsePostTestTempWindow;
			MinPostTestTempWindowVal = src.MinPostTestTempWindowVal;
	        MaxPostTestTempWindowVal = src.MaxPostTestTempWindowVal;
			PostTestOpenFurnace = src.PostTestOpenFurnace;
			PostTestProbeUp = src.PostTestProbeUp;
			PostTestCoolerOff = src.PostTestCoolerOff;
			PreTestAutoZeroDimension = src.PreTestAutoZeroDimension;
			MinPostTestProbeUpTempVal = src.MinPostTestProbeUpTempVal;
			MaxPostTestProbeUpTempVal = src.MaxPostTestProbeUpTempVal;
			AirCoolEnable = src.AirCoolEnable;
            PreLoadForce = src.PreLoadForce;
            StaticTrayWeight = src.StaticTrayWeight;
            UseDefaultPreloadForce = src.UseDefaultPreloadForce;
        }
		#endregion
	}
}
