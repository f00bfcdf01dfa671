using System;
using System.IO;
using System.Drawing;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Chart footer element. It takes no layout space of its own and stores only its base
	/// bordered-object state.
	/// </summary>
	public class Footer : BorderedGraphObject, IVersionable
	{
		#region Declarations
		private const int SerializationVersion = 1;
		#endregion Declarations

		#region Construction/Disposal

		public Footer(MainGraph mainGraph)
			: base(mainGraph, GraphObjectActions.Select)
		{
		}

		protected Footer()
            : base(GraphObjectActions.Select)
		{
		}

		#endregion Construction/Disposal
		#region Properties

		/// <summary>
		/// Type of object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override GraphObjectType ObjectType
		{
			get { return GraphObjectType.Footer; }
		}

		/// <summary>
		/// Drawing Part where the object is to be drawn.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override DrawingPart ObjectDrawingPart
		{
			get { return DrawingPart.Footer; }
		}
		#endregion Properties
		#region Public Methods

		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			// An empty size means layout reserves no room for the footer.
			return SizeF.Empty;
		}

		/// <summary>
		/// Get the textual description of the object. This is used for constructing description for undo and redo.
		/// </summary>
		/// <returns>The textual description of the object.</returns>
		public override string ToString()
		{
			return "Footer";
		}

		#endregion Public Methods

		#region FastSerialization

		public short ObjectTypeId
		{
			// The same type id as Annotations; readers and writers use the id and version
			// together.
			get { return 8730; }
		}

		/// <summary>
		/// Reads content of the object.
		/// </summary>
		/// <param name="log"><see cref="GraphVersionUpdates"/> log.</param>
		/// <param name="reader"> A BinaryReader to read from.</param>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
			bool ok = base.Read(reader, log, o);

			return ok;
		}

		/// <summary>
		/// Writes content of the object.
		/// </summary>
		/// <param name="writer">
		/// A BinaryWriter to write to. 
		/// </param>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId, null);
		}

		#endregion FastSerialization
		#region ILegacyFormatReadable Members
		[System.ComponentModel.Browsable(false)]
		public byte Version
		{
			get { return SerializationVersion; }
		}

		#endregion ILegacyFormatReadable Members

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			bool ok;

			byte storedVersion;
			int originalVersion;
			ok = helper.PreRead(out storedVersion, out originalVersion);

			if (ok)
			{
				// The base-class content is read between PreRead and PostRead, which matches the
				// framing that WriteObject adds around FastWriteContent.
				ok = FastReadContent(reader, log, o);
				helper.PostRead();
			}
			return ok;
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			return Functions.WriteObject(
				writer,
				context,
				entityIdToUse,
				ObjectTypeId,
				Version,
				FastWriteContent);
		}

		public override void ResetToDefaults()
		{
			GraphObjectResetEventArgs graphObjectResetEventArgs = new GraphObjectResetEventArgs(this);

            // The before-reset notification comes before the base reset, and the after-reset
            // notification comes only after the footer's own defaults are applied, so listeners
            // see the final state.
            OnBeforeResetToDefaults(graphObjectResetEventArgs, GraphAction.TextSettingsChanged, "Footer_Reset");
            base.ResetToDefaults();

            SetFooterDefaults();

            OnAfterResetToDefaults(graphObjectResetEventArgs);
        }

		private void SetFooterDefaults()
		{
		}
	}
}
