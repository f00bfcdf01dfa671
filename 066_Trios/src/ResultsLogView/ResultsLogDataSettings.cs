/*
 * Declares a results log settings chunk that plugs into AppViewSettingsChunkBase. It exposes a
 * Version property and overrides the base's BinaryReader-based Read and IWriter-based Write
 * members, and it keeps no fields of its own.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Utils;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;


namespace Trios.ResultsLogView
{
	public class ResultsLogDataSettings: AppViewSettingsChunkBase
	{
	    #region Overrides

		public byte Version
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// When the caller leaves them out, entityIdToUse and elementKeyword both default to null.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?),
			Keyword elementKeyword = null)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion Overrides
	}
}
