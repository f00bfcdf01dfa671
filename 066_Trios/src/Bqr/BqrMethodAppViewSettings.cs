/*
 * Bqr method view settings that pass 81 to the base constructor and refuse binary persistence:
 * Read and Write both throw NotSupportedException, so callers must not serialize or deserialize
 * this type through these methods.
 */
using System;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace Trios.Bqr
{
	/// <summary>Describes the app view settings for the bqr method.</summary>
	public sealed class BqrMethodAppViewSettings : AppViewSettingsBase
	{
		public BqrMethodAppViewSettings()
			: base(81)
		{ }

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object context)
		{
			throw new NotSupportedException();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = default)
		{
			throw new NotSupportedException();
		}
	}
}
