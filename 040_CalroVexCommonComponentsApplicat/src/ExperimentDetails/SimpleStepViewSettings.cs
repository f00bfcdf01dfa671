using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails
{
	/// <summary>
	/// this view doesnt serialize anything right now(foolish reference to the graph xy). This is needed to make sure 
	/// simple steps write out the header that contains view id's during serialization
	/// </summary>
	public class SimpleStepViewSettings : AppViewSettingsBase
	{
		#region constructor

		/// <summary>
		/// 53 is passed to the base constructor; this class adds no data of its own.
		/// </summary>
		public SimpleStepViewSettings() : base(53)
		{
		}

		/// <summary>
		/// The source settings are ignored because there is no state to copy.
		/// </summary>
		public SimpleStepViewSettings(IAppViewSettings sourceSettings) : this()
		{
		}

		#endregion

		#region Private Properties

		private short ObjectTypeId => (short)ApplicationSupportObjectIds.SimpleStepViewSettings;

		private byte Version => 1;

		#endregion Private Properties

		#region Protected Instance Methods

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				// Reads and checks only the header for this type id and version; there is no body
				// between PreRead and PostRead.
				var result = helper.PreRead(out _, out _);
				if (result)
				{
					helper.PostRead();
				}
				return result;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			lock (Key)
			{
				// Writes the header and footer with no body, so Read must expect no content.
				return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
			}
		}

		#endregion Protected Instance Methods
	}
}
