using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Trios.Spreadsheet.Properties;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Utils;

namespace Trios.Spreadsheet
{
	/// <summary>
	/// Defines settings for display.
	/// Writes and reads blocks of settings to a file.
	/// </summary>
	public class SpreadsheetPresentationSettings : AppViewSettingsChunkBase
	{
		#region consts and constants
		private const Int16 ObjectTypeId = 8965;
		private const byte Version = 2;
		#endregion consts and constants

		#region Fields

		private SpreadsheetGridWrap _gridSettings=new SpreadsheetGridWrap();
		private SpreadsheetEventsSettings _eventsSettings;

		#endregion Fields


		/// <summary>
		/// Initializes a new instance of the <see cref="SpreadsheetPresentationSettings"/> class.
		/// </summary>
		public SpreadsheetPresentationSettings()
		{
			_eventsSettings = new SpreadsheetEventsSettings();
			AddSubObject(_eventsSettings);
            _eventsSettings.ViewSettings = ViewSettings;
		}

		/// <summary>
		/// Gets or sets the grid settings.
		/// </summary>
		/// <value>The grid settings.</value>
		public SpreadsheetGridWrap GridSettings
		{
			get
			{
				lock(Key)
				{
					return _gridSettings;
				}
			}
			set
			{
				lock(Key)
				{
					CheckParameter.ForNull(value); _gridSettings = value; 
				}
			}
		}

		/// <summary>
		/// Gets or sets the events settings.
		/// </summary>
		/// <value>The events settings.</value>
		public SpreadsheetEventsSettings EventsSettings
		{
			get
			{
				lock(Key)
				{
					return _eventsSettings;
				}
			}
			set
			{
				lock(Key)
				{ 
					CheckParameter.ForNull(value); _eventsSettings = value; 
					ClearSubObjects();
					AddSubObject(_eventsSettings);
					_eventsSettings.ViewSettings = ViewSettings;
				}
			}
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone of this object</returns>
		public SpreadsheetPresentationSettings Clone()
		{
			SpreadsheetPresentationSettings retComparer = new SpreadsheetPresentationSettings();
			retComparer.Set( this );
			return retComparer;
		}

		/// <summary>
		/// Performs a deep copy of another object into this instance.
		/// </summary>
		/// <param name="settings">The settings.</param>
		public void Set(SpreadsheetPresentationSettings settings)
		{
			CheckParameter.ForNull(settings);
			_gridSettings = settings.GridSettings.Clone();
			_eventsSettings = settings.EventsSettings.Clone();
			ClearSubObjects();
			AddSubObject(_eventsSettings);
			_eventsSettings.ViewSettings = ViewSettings;
		}

		#region IWritableUsing

		/// <summary>
		/// Read data into the object using the data reader object passed.
		/// </summary>
		/// <param name="reader">The reader to use to read the data specific to this object.</param>
		/// <param name="log">The data reading log to which to record information about the process.</param>
		/// <param name="o">A generic reference for the caller could be used to pass an object reference, either from the caller or subclass to be readd, into the called object.</param>
		/// <returns><c>true</c> if the read was successful, <c>false</c> otherwise.</returns>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte thisVersion;
				int length;
				bool retval = helper.PreRead(out thisVersion, out length);
				if (retval)
				{
					retval = FastReadContent(reader, log, thisVersion, o);
					helper.PostRead();
				}
				return retval;
			}
		}

		/// <summary>
		/// Write data out to fast serialized file using a representative type.
		/// </summary>
		/// <param name="writer">The serialized data object output mechanism.</param>
		/// <param name="context">Should normally be the Framework, so that the function in the command handler that obtains information out of the command object and hands it to the Framework will be able to write the whole file content.</param>
		/// <param name="entityIdToUse">optional parameters that are given to keep the data format management code informed about the Attribute Value-related element that should be associated (e.g. for hierarchical structure) with the sub-element at any given time — if omitted then the data format management,</param>
		/// <param name="elementKeyword">The keyword to use for this element, or use the default keyword if null</param>
		/// <returns>EntityId or null</returns>
		/// <remarks>This buries the writing and reading implementations down in separate functions,
		/// so that we can set up the writing and reading related code that's specific to the  EAV data
		/// format for backwards compatibility.</remarks>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			lock (Key)
			{
				return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
											 FastWriteContent );
			}
		}

		/// <summary>
		/// Override this to put in the actual data relevant to the object being written in this file block
		/// </summary>
		/// <remarks>This function along with the FastWriteContent override are purely for backwards compatibility
		/// purposes and should probably be implemented by all ~Functions.WriteObject overrides</remarks>
		/// <param name="writer">IWriter instance to write with</param>
		/// <param name="entityId">EntityID to use</param>
		/// <param name="context">Context to use</param>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			EntityId? gridsettingsId = _gridSettings.Write(writer, context, null);
			writer.WriteField(entityId, Fields.GridSettings, gridsettingsId);
			EntityId? eventsId = _eventsSettings.Write(writer, context, null );
			writer.WriteField(entityId, Fields.EventsSettings, eventsId );
		}

		/// <summary>
		/// This is called if the schema version is supported or as long as it is not a future (i.e. unsupported) version (in which case an error is produced by the EAV data format code and is returned immediately to the caller).
		/// </summary>
		/// <remarks>
		/// This function along with the FastWriteContent override are purely for backwards compatibility
		/// purposes and should probably be implemented by all ~Functions.WriteObject overrides
		/// </remarks>
		/// <param name="reader">The data reader object to read using.</param>
		/// <param name="log">The serialized data representation of the passed-in object.</param>
		/// <param name="thisVersion">The schema version used for this data object.</param>
		/// <param name="o">A reference which represents the object(s) that need to be possessed by the data reading code. This must be shared memory or something else that the data reading engine can possess (preferably already),</param>
		/// <returns>true if the read was successful, false otherwise</returns>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			_gridSettings = new SpreadsheetGridWrap();
			bool retval = _gridSettings.Read(reader, log, o);

			ClearSubObjects();
			_eventsSettings = new SpreadsheetEventsSettings();
			AddSubObject( _eventsSettings );
            _eventsSettings.ViewSettings = ViewSettings;
			
			if (retval && thisVersion > 1)
			{
				retval = _eventsSettings.Read(reader, log, o);
			}
			return retval;
		}

		#endregion
	}
}
